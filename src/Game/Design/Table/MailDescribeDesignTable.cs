/*
 * Maps mail description types to Chinese and English text from the mail_describe sheet. InitData
 * builds two lookups keyed by destype and must run before GetDesStringByDesType, which picks the
 * text by the player's language.
 */
using System.Collections.Generic;

using Game.Core.Common;
using Game.Design.Row;
using Game.Play;

using UnityEngine;


namespace Game.Design.Table
{
    public class MailDescribeDesignTable : DesignTable<MailDescribeDesignData>
    {
        private Dictionary<int, string> _destype2string;
        private Dictionary<int, string> _destype2string_EN;

        public MailDescribeDesignTable()
        {
            this.fileName = "mail_describe";
        }

        public void InitData()
        {
            _destype2string = new Dictionary<int, string>();
            _destype2string_EN = new Dictionary<int, string>();
            int[] designIdList = GetAllID();
            foreach (int id in designIdList)
            {
                int desType = GetDesignData(id).destype;
                string desNode = GetDesignData(id).describe;
                // Dictionary.Add throws ArgumentException if two rows share a destype. InitData
                // replaces both dictionaries, so calling it again starts fresh.
                _destype2string.Add(desType, desNode);

                string desNodeEN = GetDesignData(id).describe_EN;
                _destype2string_EN.Add(desType, desNodeEN);
            }
        }

        public string GetDesStringByDesType(int desType)
        {
            if (_destype2string.ContainsKey(desType))
            {
                if (SingletonBase<Player>.Instance.PlayerSetting.Language == global::Game.Common.BuildLanguage.Taiwan)
                {
                    return _destype2string[desType];
                }
                else
                {
                    // Both maps get the same keys, so the key check on the Chinese map also covers
                    // this lookup. An unknown type returns an empty string.
                    return _destype2string_EN[desType];
                }
            }
            return string.Empty;
        }
    }
}
