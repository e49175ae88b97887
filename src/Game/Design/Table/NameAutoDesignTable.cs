/*
 * Builds random or chosen nicknames from name parts in the name_auto sheet. Init sorts each row's
 * arg1 to arg3 into lists by type: type 2 rows give two-part names, type 3 rows give three-part
 * names, and rows of other types are dropped. GetRandomNickName and TakeAppointNickname then join
 * one entry from each list of a type, so Init must run first.
 */
using System;
using System.Collections.Generic;

using Game.Design.Row;

using UnityEngine;

namespace Game.Design.Table
{
    public class NameAutoDesignTable : DesignTable<NameAutoDesignData>
    {
        List<string> _type2arg1 = new List<string>();
        List<string> _type2arg2 = new List<string>();
        List<string> _type3arg1 = new List<string>();
        List<string> _type3arg2 = new List<string>();
        List<string> _type3arg3 = new List<string>();

        public NameAutoDesignTable()
        {
            this.fileName = "name_auto";
        }

        public void DebugShow()
        {
        }

        public void Init()
        {
            _type2arg1.Clear();
            _type2arg2.Clear();
            _type3arg1.Clear();
            _type3arg2.Clear();
            _type3arg3.Clear();

            int[] nameAutoIdList = GetAllID();
            foreach (int id in nameAutoIdList)
            {
                NameAutoDesignData nameAutoData = GetDesignData(id);
                int type = nameAutoData.type;
                string arg1 = nameAutoData.arg1;
                string arg2 = nameAutoData.arg2;
                string arg3 = nameAutoData.arg3;
                if (type == 2)
                {
                    _type2arg1.Add(arg1);
                    _type2arg2.Add(arg2);
                }
                else if (type == 3)
                {
                    _type3arg1.Add(arg1);
                    _type3arg2.Add(arg2);
                    _type3arg3.Add(arg3);
                }
            }
        }

        public string GetRandomNickName()
        {
            string nickName = string.Empty;

            // Random.Range with int arguments excludes the upper bound, so nameRule is 2 or 3 with
            // even odds.
            int nameRule = UnityEngine.Random.Range(2, 4);

            if (nameRule == 2)
            {
                nickName = nickName + ChooseRandomValueFormList(_type2arg1);
                nickName = nickName + ChooseRandomValueFormList(_type2arg2);
            }
            else if (nameRule == 3)
            {
                nickName = nickName + ChooseRandomValueFormList(_type3arg1);
                nickName = nickName + ChooseRandomValueFormList(_type3arg2);
                nickName = nickName + ChooseRandomValueFormList(_type3arg3);
            }

            return nickName;
        }

        private string ChooseRandomValueFormList(List<string> theList)
        {
            int listCount = theList.Count;
            // The index falls in 0 to listCount - 1. An empty list gives index 0 and the indexer
            // throws ArgumentOutOfRangeException, so each list needs at least one entry.
            int temp = UnityEngine.Random.Range(0, listCount);
            string randomValue = theList[temp];

            return randomValue;
        }

        /// <summary>
        /// Rebuilds a known nickname from list indices. For example, type 3 with 0, 2, 1 joins
        /// _type3arg1[0], _type3arg2[2] and _type3arg3[1]. arg3 is ignored for type 2, other types
        /// return an empty string, and indices follow the order in which Init added rows.
        /// </summary>
        public string TakeAppointNickname(int type, int arg1, int arg2, int arg3)
        {
            string nickname = string.Empty;

            if (type == 2)
            {
                nickname += _type2arg1[arg1];
                nickname += _type2arg2[arg2];
            }
            else if (type == 3)
            {
                nickname += _type3arg1[arg1];
                nickname += _type3arg2[arg2];
                nickname += _type3arg3[arg3];
            }

            return nickname;
        }
    }
}
