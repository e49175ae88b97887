/*
 * Stores integer Z offsets (diffZ) per horse for a race: one table per order step, a final table
 * for placing, and the last offset read for each horse. SetDiffZData fills the step tables.
 * GetDiffZ reads them and records each read in lastNomalDiffZ. InitDiffDatas clears the step and
 * final tables but leaves the recorded last values in place.
 */
using System.Collections.Generic;

using Game.Core.Common;

namespace Game.Racing
{
    using Game.Gamble;

    using UnityEngine;
    public class RacingData : MonoBehaviour
    {
        private Dictionary<int , Dictionary<int , int >> diffZDatas = new Dictionary<int , Dictionary<int , int >>();

        private Dictionary<int , int > lastNomalDiffZ = new Dictionary<int , int>();

        //最後決定名次的 diffz
        private Dictionary<int, int> finalDiffZData = new Dictionary<int , int>();

        public void InitDiffDatas()
        {
            this.diffZDatas.Clear();
            this.finalDiffZData.Clear();
        }

        public void SetDiffZData(int order , Dictionary<int , int > horsediffZData)
        {
            // In GodHorse races, horse 7 is added with 50 to the caller's own dictionary. Add
            // throws if that table already holds key 7 or if the same order is set twice.
            if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse)
            {
                horsediffZData.Add(7, 50);
            }
            
            this.diffZDatas.Add( order , horsediffZData );
        }

        public int GetDiffZ(int order ,int horseNumber )
        {
           
            // A missing order or horse number throws KeyNotFoundException before anything is
            // recorded.
            int diffZ = this.diffZDatas[order][horseNumber];

            this.SaveLastNomalDiffZ(horseNumber, diffZ);

            return diffZ;
        }

        public int GetDiffZDataSize()
        {
            int size = this.diffZDatas.Count;
            return size;
        }

        public void SetFinalDiffZData(Dictionary<int, int> diffZData)
        {
            if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse)
            {
                // GodHorse races add horse 7 with 70 here. The passed dictionary is stored by
                // reference and replaces the previous table.
                diffZData.Add(7, 70);
            }
            this.finalDiffZData = diffZData;
        }

        public int GetFinalDiffZ(int horseNumber)
        {
            int diffZ = this.finalDiffZData[horseNumber];
            return diffZ;
        }

        private void SaveLastNomalDiffZ(int horseNumber,int diffZValue )
        {
            bool isok = this.lastNomalDiffZ.ContainsKey(horseNumber);
            if (isok)
            {
                this.lastNomalDiffZ[horseNumber] = diffZValue;
            }
            else
            {
                this.lastNomalDiffZ.Add(horseNumber, diffZValue);
            }
        }

        public int GetLastNomalDiffZ(int horseNumber)
        {
            int diffZValue = this.lastNomalDiffZ[horseNumber];
            return diffZValue;
        }
    }
}
