/*
 * Binds packet design rows to the packet sheet with no extra lookups.
 */
using Game.Design.Row;

using UnityEngine;

namespace Game.Design.Table
{
    public class PacketDesignTable : DesignTable<PacketDesignData>
    {
        public PacketDesignTable()
        {
            this.fileName = "packet";
        }
    }
}
