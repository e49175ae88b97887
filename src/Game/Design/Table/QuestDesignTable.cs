/*
 * Binds quest design rows to the quest sheet without any extra lookups.
 */
using Game.Design.Row;

using UnityEngine;

namespace Game.Design.Table
{
    public class QuestDesignTable : DesignTable<QuestDesignData>
    {
        public QuestDesignTable()
        {
            this.fileName = "quest";
        }
    }
}
