/*
 * A read-only rank-up result: the new rank and at most three GIDs, as built by OnMyRankOvertake.
 */
using UnityEngine;

namespace Game.Play.Rank
{
	public class RankUpData 
	{
		public RankUpData(uint myRank, string[] firendsGid) 
		{
			MyRank = myRank;
			FirendsGid = firendsGid;
		}

		public uint MyRank {get; private set;}
		public string[] FirendsGid {get; private set;}
	}
}
