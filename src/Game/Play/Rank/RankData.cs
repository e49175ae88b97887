/*
 * A read-only leaderboard entry holding GID, rank, score and a reward. The reward defaults to 0
 * for callers that do not pass one, such as OnRankData.
 */
using UnityEngine;

namespace Game.Play.Rank
{
	public class RankData
	{
		public RankData(string gid, uint rank, ulong score, int reward = 0)
		{
			GID = gid;
			Rank = rank;
			Score = score;
			Reward = reward;
		}

		public string GID { get; private set; }
		public uint Rank { get; private set; }
		public ulong Score { get; private set; }
		public int Reward { get; private set; }
	}
}
