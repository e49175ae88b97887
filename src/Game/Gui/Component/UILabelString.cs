/*
 * NGUI helper that fills a sibling UILabel from the sys_msg design table. It looks text up by a
 * numeric string ID, formatted with arguments, or shows a literal string when the ID is zero or
 * less. In play mode it reads the table from DesignTableManager, queuing a preload and waiting on
 * a coroutine when the table is absent. In edit mode a static table is loaded from an asset path
 * and the text is refreshed on Update, choosing the column by the editor resource config's
 * language.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Core.Design;
using Game.Core.Asset;
using Game.Core.Extension;
using Game.Core.Common;
using UnityEngine;
using System;
using Game.Gui.Panel;
using System.Security.Cryptography;
using Game.Core.Gui;
using Game.Core.Scene;

namespace Game.Gui.Component
{
    [AddComponentMenu("UJComponent/interaction/UILabelString"), RequireComponent(typeof(UILabel)), ExecuteInEditMode]
    public class UILabelString : MonoBehaviour
    {

        [SerializeField]
        private int _stringID = 0;

        private object[] _strArgs;

        private UILabel _label;

        private string _contentString;

        /// <summary>
        /// Static, so one editor-loaded table is shared by all instances. Awake clears it, which
        /// makes the next edit-mode Start reload it.
        /// </summary>
        private static Game.Design.Table.SysMsgDesignTable stringTable = null;

        public int StringID
        {
            get
            {
                return _stringID;
            }
        }

        /// <summary>
        /// The label is rewritten only when the ID changes or the arguments differ element by
        /// element; isNewArgs is true when they match. Setting ID 5 with args {1} twice rewrites
        /// once.
        /// </summary>
        public void SetNewIdAndChangeText(int id, params object[] args)
        {
            bool isNewArgs = ArraysEqual(_strArgs, args);

            if (_stringID != id || !isNewArgs)
            {
                _stringID = id;
                _strArgs = args;
                _contentString = string.Empty;

                if (!Application.isPlaying)
                {
                    SetTextNotInPlaying();
                }
                else
                {
                    SetTextInPlaying();
                }
            }
        }

        //重置文字 直接顯示文字
        public void SetNewConTentString(string content)
        {
            _stringID = 0;
            _strArgs = new object[0];
            _contentString = content;
            SetTextInPlaying();
        }

        //清空文字
        public void ClearText()
        {
            // The fields are reset only when a UILabel was found, so without a label the stored ID
            // and arguments stay as they were.
            GetUILabel();
            if (_label != null)
            {
                _label.text = string.Empty;
                _stringID = 0;
                _strArgs = new object[0];
                _contentString = string.Empty;
            }
        }

        private void Awake()
        {
            if (stringTable != null)
                stringTable = null;

            if (_strArgs == null)
                _strArgs = new object[0];
        }

        private void Start()
        {
            GetUILabel();

            // 如果在編輯器狀態則直接顯示字串
            if (!Application.isPlaying)
            {
                // The table is loaded from the asset path only while the static field is null, so
                // the first instance to start after an Awake reloads it for all.
                if (stringTable == null)
                {
                        const string path = "Assets/Game/design/xml_pack/sys_msg.asset";
                        stringTable = Resources.LoadAssetAtPath(path, typeof(Game.Design.Table.SysMsgDesignTable)) as Game.Design.Table.SysMsgDesignTable;
                        SetTextNotInPlaying();
                }
            }
            else
            {
                var localTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>();
                if (localTable != null)
                {
                    SetTextInPlaying();
                    return;
                }

                // When the table is not available yet, it is queued for preload and WaitDesign
                // applies the text once DesignTableManager reports Ready.
                SingletonBase<DesignTableManager>.Instance.AddPreloadDesignTable("sys_msg");
                StartCoroutine(WaitDesign());
            }
        }

        private void Update()
        {
            if (!Application.isPlaying)
            {
                SetTextNotInPlaying();
            }
        }

        /// <summary>
        /// Does nothing until both the label and the editor table exist. An ID of zero or less
        /// shows _contentString. Otherwise the row's text is chosen by the editor config's
        /// language, with Taiwan and unknown languages using msg and English using msg_english.
        /// </summary>
        private void SetTextNotInPlaying()
        {
            if (_label != null && stringTable != null) //確認是否真的載入SYS_MSG.XML的table檔
            {
                if (_stringID <= 0)
                {
                    _label.text = _contentString;
                    return;
                }

                Game.Design.Row.SysMsgDesignData tabelData = stringTable.GetDesignDataInEditor(_stringID);
                string path = "{0}{1}/{2}{3}";
                string resourcesPath = string.Format(path, AssetBundlePath.LocalHost, FilePath.ConfPath, "editor_resource_config", ".asset");

                Game.Conf.ConfigResource resourceConf = Resources.LoadAssetAtPath(resourcesPath,typeof(ScriptableObject)) as Game.Conf.ConfigResource;

                // 確認文字讀取到
                if (tabelData != null)
                {
                    string msgString = string.Empty;
                    switch (resourceConf.Language)
                    {
                        case Game.Common.BuildLanguage.Taiwan:
                            {
                                msgString = tabelData.msg;
                                break;
                            }
                        case Game.Common.BuildLanguage.English:
                            {
                                msgString = tabelData.msg_english;
                                break;
                            }
                        default:
                            msgString = tabelData.msg;
                            break;
                    }

                    // After this replacement a message such as "Got {0} coins" reads "Got (0)
                    // coins", and string.Format then leaves it without inserting _strArgs.
                    if(msgString.Contains("{"))
                    {
                        //微軟系統的roman字形不知為什麼，遇到大括號會直接往後尋找下個大括號，
                        //當中的文字就不會被顯示
                        //為防止這種情況，將大括號替換成小括號
                        msgString = msgString.Replace("{", "(");
                        msgString = msgString.Replace("}", ")");
                    }

                    _label.text = string.Format(msgString, _strArgs);
                }
                else
                {
                    _label.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// With no table available the label keeps its current text, and a later call, such as from
        /// WaitDesign, fills it.
        /// </summary>
        private void SetTextInPlaying()
        {
            if (_label != null)
            {
                if(_stringID <= 0)
                {
                    _label.text = _contentString;
                    return;
                }

                var table = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>();
                if (table == null)
                {
                    return;
                }

                _label.text = string.Format(table.GetMsg(_stringID), _strArgs);
            }
        }

        private void GetUILabel()
        {
            if (_label == null)
            {
                _label = gameObject.GetComponent<UILabel>();

                if (_label == null)
                {
                    TitanUtil.Log.Error("UILabel is null, uilabel string need UILabel.");
                }
            }
        }
        private IEnumerator WaitDesign()
        {
            if (!Application.isPlaying)
                yield break;

            // Polls once per frame until DesignTableManager is ready, then fills the label only if
            // the sys_msg table was actually loaded.
            while (!SingletonBase<DesignTableManager>.Instance.Ready)
            {
                yield return null;
            }
            var table = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>();
            if (table != null)
            {
                SetTextInPlaying();
            }
        }

        /// <summary>
        /// Two null references count as equal, as do arrays with the same length and Equals-equal
        /// elements. For example, boxed 1 and boxed 1 compare equal, while {1} and {1,2} do not.
        /// </summary>
        private bool ArraysEqual<T>(T[] a1, T[] a2)
        {
            if (ReferenceEquals(a1, a2))
                return true;

            if (a1 == null || a2 == null)
                return false;

            if (a1.Length != a2.Length)
                return false;

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a1.Length; i++)
            {
                if (!comparer.Equals(a1[i], a2[i])) return false;
            }
            return true;
        }
    }
}
