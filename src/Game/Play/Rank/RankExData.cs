/*
 * A read-only profile that PlayerRank keys by GID. It is filled from OnRankExData packets or, for
 * the local player, from PlayerInfo.
 */
using UnityEngine;

namespace Game.Play.Rank
{
	public class RankExData
	{
		public RankExData(string gid, string nickName, int level, ulong money, int iconID, string uid)
		{
			GID = gid;
			NickName = nickName;
			Level = level;
			Money = money;
			IconID = iconID;	
			UID = uid;
		}

	    public string GID { get; private set; }
		public string NickName { get; private set; }
		public int Level { get; private set; }
		public ulong Money { get; private set; }
		public int IconID { get; private set; }
		public string UID { get; private set; }
	}
}
