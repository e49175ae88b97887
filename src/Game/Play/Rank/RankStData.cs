/*
 * Mutable ladder state for one rank type and one ID. Each time myRank is set below the best
 * non-zero rank seen, the setter raises shouldShowRankUp.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Play.Rank
{
    public class RankStData
    {
        public ulong myScore;
        public ulong begin;
        public ulong end;
        public string rankName;
        public List<RankData> ladderData;
        public bool shouldShowRankUp;

        public float showRankmilestoneTime;

        private uint _myRank = 0;
        /// <summary>
        /// Starts at ushort.MaxValue, which is 65535, so the first non-zero rank below that counts
        /// as an improvement.
        /// </summary>
        private uint _myTopRank = ushort.MaxValue;

        public RankStData(int id)
        {
            ID = id;

            ladderData = new List<RankData>();
            shouldShowRankUp = false;
            _myRank = 0;
            _myTopRank = ushort.MaxValue;
            showRankmilestoneTime = 0;
        }

        public int ID { get; private set; }
        public uint myRank
        {
            get { return _myRank; }
            // Traced: setting 0 does nothing; 12 sets the flag and the best to 12; 15 changes
            // nothing; 9 sets the flag and the best to 9. The setter only sets the flag and does
            // not clear it.
            set
            {
                _myRank = value;
                if (_myRank > 0 && _myRank < _myTopRank)
                {
                    shouldShowRankUp = true;
                    _myTopRank = _myRank;
                }
            }
        }
    }
}
