/*
 * Holds the saved login accounts and stores them in PlayerPrefs under "acc_info" as one
 * comma-joined string, five fields per account. parse appends the entries decoded from such a
 * string to AccInfoList, and save writes the whole list back. Clear, which Awake also runs,
 * empties the list and the last-login token and uid, but leaves the two ArrayList properties as
 * they are.
 */
using Game.Account.Define;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Core.Common;

namespace Game.Account
{
    public sealed class AccContainer : MonoBehaviour
    {
        private ArrayList _loginGIDParam;
        private ArrayList _loginAccParam;
        private List<AccInfoStruct> _accInfoList = new List<AccInfoStruct>();
        private string _lastLoginFBToken;
        private string _lastLoginUid;

        public ArrayList LoginGIDParam
        {
            get
            {
                return _loginGIDParam;
            }
            set 
            {
                _loginGIDParam = value;
            }
        }

        public ArrayList LoginAccParam
        {
            get
            {
                return _loginAccParam;
            }
            set
            {
                _loginAccParam = value;
            }
        }

        public List<AccInfoStruct> AccInfoList
        {
            get
            {
                return _accInfoList;
            }
            set
            {
                _accInfoList = value;
            }
        }

        public string LoginFBToken
        {
            get
            {
                return _lastLoginFBToken;
            }
            set
            {
                _lastLoginFBToken = value;
            }
        }

        public string LoginWebUid
        {
            get
            {
                return _lastLoginUid;
            }
            set
            {
                _lastLoginUid = value;
            }
        }

        public void parse(string strData)
        {
            if (string.IsNullOrEmpty(strData))
                return;


            List<string> _ssplit = new List<string>(strData.Split(','));

            // A field count that isn't a multiple of five can't form whole records, so the stored
            // string is erased and the list is left unchanged. A string with no commas, for
            // example, splits into one field and is erased.
            if (_ssplit.Count % 5 != 0)
            {
                PlayerPrefs.SetString("acc_info", string.Empty);
                PlayerPrefs.Save();
                return;
            }


            // Entries are appended to what the list already holds. Example: "t,u,p,2,1" yields one
            // entry with web type 2 and in-game account 1. Convert.ToInt32 throws FormatException
            // if either of the last two fields is not an integer.
            for (int i = 0; i < _ssplit.Count; )
            {

                AccInfoStruct _tail;
                _tail.loginToken = _ssplit[i];
                _tail.loginWebUid = _ssplit[i + 1];
                _tail.loginWebPwd = _ssplit[i + 2];
                _tail.loginWebType = System.Convert.ToInt32(_ssplit[i + 3]);
                _tail.inGameAccount = System.Convert.ToInt32(_ssplit[i + 4]);
                i += 5;
                AccInfoList.Add(_tail);
            }

        }

        public void save()
        {
            // With an empty list the stored value is blanked here, and the join below also
            // produces an empty string, so the key ends up empty either way.
            if (_accInfoList.Count == 0)
            {
                if (!string.IsNullOrEmpty(PlayerPrefs.GetString("acc_info")))
                {
                    PlayerPrefs.SetString("acc_info", string.Empty);
                    PlayerPrefs.Save();
                }
            }

            List<string> _strlist = new List<string>();
            foreach (AccInfoStruct item in _accInfoList)
            {
                _strlist.Add(item.loginToken);
                _strlist.Add(item.loginWebUid);
                _strlist.Add(item.loginWebPwd);
                _strlist.Add(item.loginWebType.ToString());
                _strlist.Add(item.inGameAccount.ToString());
            }
            // The field order must match the order parse reads: token, web uid, web password, web
            // type, in-game account.
            PlayerPrefs.SetString("acc_info", string.Join(",", _strlist.ToArray()));
            PlayerPrefs.Save();
        }

        public void Clear()
        {
            AccInfoList.Clear();
            LoginFBToken = string.Empty;
            LoginWebUid = string.Empty;
        }

        /// <summary>
        /// Starts each instance with an empty list and empty last-login strings. Nothing is loaded
        /// from PlayerPrefs here.
        /// </summary>
        void Awake()
        {
            Clear();
        }

    }
}
