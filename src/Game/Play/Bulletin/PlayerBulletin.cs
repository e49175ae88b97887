/*
 * Keeps bulletin IDs without duplicates. OnBulletin removes an ID when the second value is zero
 * and adds it otherwise. GetBulletins returns the live list, not a copy.
 */
using System;
using System.Collections.Generic;

using Game.Play;

namespace Game.Play.Bulletin
{
	public sealed class PlayerBulletin
	{
		private const int TypeString = 1;
		private const int TypeSprite = 2;

		private List<int> _bulletinIDs;

		public PlayerBulletin ()
		{
			_bulletinIDs = new List<int> ();
		}

		public void AddBulletin (int _id)
		{
			if (_bulletinIDs.Contains (_id))
				return;

			_bulletinIDs.Add (_id);
		}

		public void ResetBulletin ()
		{
			_bulletinIDs.Clear ();
		}

		public void CloseBulletin (int id)
		{
			_bulletinIDs.Remove (id);
		}

		public List<int> GetBulletins ()
		{
			return _bulletinIDs;
		}

		public void OnBulletin (int valueA, int valueB)
		{
			if (valueB == 0) {
				CloseBulletin (valueA);
			} else {
				AddBulletin (valueA);
			}
		}
	}
}
