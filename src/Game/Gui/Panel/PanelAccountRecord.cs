/*
 * Shows the stored account name and password in labels and can save the current screen as a PNG
 * file. Each enable creates a new Event dispatcher and wires the three buttons as one-shot
 * handlers. It then fills the labels from the system message table and the first stored
 * external-login account, hides the photo button group and moves the start button. LoginAccGID and
 * LoginPwdGID read and write the label text itself, and the screenshot file name is built from
 * LoginAccGID, so that label must hold the account before a screenshot is saved.
 */
using System.Collections;
using Game.Common;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Design;
using Game.Core.Event;
using Game.Core.Gui.Panel;
using Game.Account;
using Game.Account.Define;
using Game.Design.Table;
using System;
using System.IO;
using UnityEngine;

namespace Game.Gui.Panel
{
    public sealed class PanelAccountRecord : PanelBase
    {
        public EventDispatcher<PanelAccountRecordEvent> Event { get; private set; }


        //<summary>
        //遊戲開始按鈕(沒有拍照)
        //<summary>
        [SerializeField]
        private GameObject _gameStartGo;

        //<summary>
        //拍照按鈕父物件
        //<summary>
        [SerializeField]
        private GameObject _takePhotoGo;


        //<summary>
        //遊戲開始按鈕
        //<summary>
        [SerializeField]
        private UIButton _gameStartBtn;


        //<summary>
        //拍照按鈕
        //<summary>
        [SerializeField]
        private UIButton _takePhotoBtn;

        //<summary>
        //回上一頁按鈕 (搶先體驗)
        //<summary>
        [SerializeField]
        private UIButton _returnMajorLoginBtn;

        [SerializeField]
        private UILabel _noteLabel;
        [SerializeField]
        private UILabel _loginAccTitleLabel;
        [SerializeField]
        private UILabel _loginPwdTitleLabel;
        [SerializeField]
        private UILabel _loginAccLabel;
        [SerializeField]
        private UILabel _loginPwdLabel;


        /// <summary>
        /// There is no backing field: the label text is the only store, so whatever InitUI or a
        /// caller writes here is what the screenshot file name uses.
        /// </summary>
        public string LoginAccGID
        {
            get
            {
                return _loginAccLabel.text;
            }
            set
            {
                _loginAccLabel.text = value;
            }
        }

        public string LoginPwdGID
        {
            get
            {
                return _loginPwdLabel.text;
            }
            set
            {
                _loginPwdLabel.text = value;
            }
        }

        
        private string _screenshotPath;

        /// <summary>
        /// Returns at once; the handler is called later, after the end of the current frame, with
        /// the full path of the written file.
        /// </summary>
        public void OnScreenshotBtnOnClick(Action<string> completionHandler)
        {
            StartCoroutine(SaveScreenshotToSDCard(completionHandler));
        }

        public void RegisterScreenshotBtnEventListener()
        {
            // One-shot registration, as with the other buttons. Calling this again after a click
            // re-arms the photo button, and the IsValid check keeps a second copy from stacking
            // while one is pending.
            if (!EventDelegate.IsValid(_takePhotoBtn.onClick))
            {
                EventDelegate.Add(_takePhotoBtn.onClick, EventDispathTakePhoto, true);
            }
        }


        private void Init()
        {
            Event = new EventDispatcher<PanelAccountRecordEvent>();

            RegisterEventListener();
        }

        private void InitUI()
        {
            //名前とパスワードは忘れづに記録しましょう。
            _noteLabel.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.AccRecordNote);

            //名前：
            _loginAccTitleLabel.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LoginAccLabelTitle);

            //パスワード：
            _loginPwdTitleLabel.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LoginPwdLabelTitle);

            AccContainer accContainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
            // Stops at the first external account with a non-empty uid. If none matches, the
            // labels keep whatever text they already had.
            foreach (AccInfoStruct m in accContainer.AccInfoList)
            {
                if (m.loginWebType == DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC && !String.IsNullOrEmpty(m.loginWebUid))
                {
                    _loginAccLabel.text = m.loginWebUid;
                    _loginPwdLabel.text = m.loginWebPwd;
                    break;
                }
            }

            // Hides the photo button group and puts the start button at a fixed local position of
            // (0, -199, 0) in its parent's space.
            _takePhotoGo.SetActive(false);

            _gameStartGo.transform.localPosition = new Vector3(0, -199f, 0f);

        }

        private void UnInit()
        {
            Event = null;
        }

        private void EventDispatchGameStart()
        {
            Event.Dispatch(PanelAccountRecordEventType.CLICK_GAME_START);
        }

        private void EventDispathTakePhoto()
        {
            Event.Dispatch(PanelAccountRecordEventType.CLICK_TAKE_PHOTO);
        }

        private void EventDispatchReturnMajorLogin()
        {
            Event.Dispatch(PanelAccountRecordEventType.CLICK_RETURN_MAJOR_LOGIN);
        }

        private void RegisterGameStartBtnEventListener()
        {
            if (!EventDelegate.IsValid(_gameStartBtn.onClick))
            {
                EventDelegate.Add(_gameStartBtn.onClick, EventDispatchGameStart, true);
            }
        }

        private void RegisterReturnMajorLoginBtnEventListener()
        {
            if (!EventDelegate.IsValid(_returnMajorLoginBtn.onClick))
            {
                EventDelegate.Add(_returnMajorLoginBtn.onClick, EventDispatchReturnMajorLogin, true);
            }
        }

        //<summary>
        //存取擷取影像至SD卡
        //</summary>
        private IEnumerator SaveScreenshotToSDCard(Action<string> completionHandler)
        {
            //等一禎
            yield return new WaitForEndOfFrame();

            //綁規格
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            //截圖
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            // ReadPixels copies the rendered frame, which is why the coroutine first waits for
            // WaitForEndOfFrame. The RGB24 texture matches the full screen size and has no alpha,
            // so the PNG carries no transparency, and the texture is destroyed right after
            // encoding.
            tex.Apply();

            //佩位元
            byte[] bytes = tex.EncodeToPNG();

            //刪圖
            Destroy(tex);

            //檔名
            string fileName = string.Format("MHR_{0}", LoginAccGID);

            // For example, the label abc123 gives persistentDataPath/MHR_abc123.png.
            // File.WriteAllBytes replaces an earlier file with the same name.
            string path = Path.Combine(Application.persistentDataPath, fileName + ".png");
            File.WriteAllBytes(path, bytes);


            // The handler is invoked directly, so it must be non-null, and an exception thrown
            // while writing ends the coroutine before this call.
            completionHandler(path);

        }

        private void RegisterEventListener()
        {
            RegisterGameStartBtnEventListener();
            RegisterReturnMajorLoginBtnEventListener();

            RegisterScreenshotBtnEventListener();
        }


        protected override void OnPanelAwake()
        {
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            // Nothing runs on disable, so every enable builds a new dispatcher and re-adds any
            // button handler whose one-shot delegate has already fired.
            Init();

            InitUI();
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelDestroy()
        {
            UnInit();
        }
    }
}
