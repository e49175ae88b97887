/*
 * Exposes the test sheet's stability, speed, potential and group per row id; each getter requires
 * that the id exists.
 */
using Game.Design.Row;
using UnityEngine;

namespace Game.Design.Table
{
    public class HorseTestDesignTable : DesignTable<HorseTestDesignData>
    {
        public HorseTestDesignTable()
        {
            this.fileName = "test";
        }

        public int GetId(int id)
        {
            // Returns the id stored in the row, which equals the id passed in because the map is
            // keyed by it.
            return GetDesignData(id).id;
        }

        public int GetStability(int id)
        {
            return GetDesignData(id).stability;
        }

        public int GetSpeed(int id)
        {
            return GetDesignData(id).speed;
        }

        public int GetPotential(int id)
        {
            return GetDesignData(id).potential;
        }

        public int GetGroup(int id)
        {
            return GetDesignData(id).group;
        }
    }
}
