/*
 * Collects a new account name and password through two NGUI inputs and reports button clicks to
 * listeners through its Event dispatcher. Each enable builds a fresh dispatcher, wires the buttons
 * and inputs, fills the title labels from the system message table and preloads the inputs from a
 * stored external-login account. The start-button handler is added as one-shot, so it fires once
 * per registration. RegisterGameStartBtnEventListener is public and re-arms it, for example after
 * HandledGameStartProc rejects the input.
 */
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
using System.Text;
using UnityEngine;

namespace Game.Gui.Panel
{
    public sealed class PanelAccountNaming : PanelBase
    {
        /// <summary>
        /// Replaced by a new dispatcher on every enable and set to null on destroy, so listeners
        /// subscribed to an earlier instance stop receiving events once the panel is re-enabled.
        /// </summary>
        public EventDispatcher<PanelAccountNamingEvent> Event { get; private set; }

        //<summary>
        //遊戲開始按鈕
        //<summary>
        [SerializeField]
        private UIButton _gameStartBtn;


        //<summary>
        //回上一頁按鈕 (登入頁)
        //<summary>
        [SerializeField]
        private UIButton _returnMajorLoginBtn;


        [SerializeField]
        private UILabel _labelTitleAcc;
        [SerializeField]
        private UILabel _labelTitlePwd;


        //<summary>
        //帳號輸入匡 (登入頁)
        //<summary>
        [SerializeField]
        private UIInput _inputAcc;

        //<summary>
        //密碼輸入匡 (登入頁)
        //<summary>
        [SerializeField]
        private UIInput _inputPwd;

        //帳密字串容器
        [SerializeField]
        private string _acc;
        [SerializeField]
        private string _pwd;
        /// <summary>
        /// The getter reads the cached field that OnChangeAccInput fills, but the setter writes
        /// straight into the input box. A value set here comes back from the getter only after the
        /// input's onChange handler has copied it into _acc.
        /// </summary>
        public string NamingAcc
        {
            get { return _acc; }
            set
            {
                _inputAcc.value = value;
            }
        }

        /// <summary>
        /// Same split as NamingAcc: the getter reads _pwd, while the setter writes the password
        /// input.
        /// </summary>
        public string NamingPwd
        {
            get { return _pwd; }
            set
            {
                _inputPwd.value = value;
            }
        }

        public enum VerificationStatus
        {
            Success = 0,
            AccOrPassNull = 1,
            NameUsed = 2,
        }

        /// <summary>
        /// Returns Success when valid, AccOrPassNull when either field is empty, NameUsed when the
        /// name is not 11 bytes long.
        /// </summary>
        public VerificationStatus HandledGameStartProc()
        {
            // The empty check runs first, so an empty account returns AccOrPassNull rather than
            // NameUsed, even though its byte length is not 11 either.
            if (!IsRightAccOrPwdFormat())
            {
                return VerificationStatus.AccOrPassNull;
            }
           
            // Only the account is measured; the password length is never checked. The byte count
            // comes from Encoding.Default, so 11 ASCII characters pass, while a name with
            // multi-byte characters can give a different count for the same visible length.
            if (!IsRightAccOrPwdFormatLength())
            {
                return VerificationStatus.NameUsed;
            }

            return VerificationStatus.Success;
        }

        public void RegisterGameStartBtnEventListener()
        {
            // EventDelegate.Add with true adds a one-shot delegate that NGUI removes after it
            // fires. The IsValid check keeps repeated calls from stacking a second copy while one
            // is still waiting.
            if (!EventDelegate.IsValid(_gameStartBtn.onClick))
            {
                EventDelegate.Add(_gameStartBtn.onClick, EventDispatchGameStart, true);
            }
        }

        private void Init()
        {
            Event = new EventDispatcher<PanelAccountNamingEvent>();

            // Registration comes before InitUI in OnPanelEnable, so the input onChange handlers
            // are already attached when InitUI writes the inputs.
            RegisterEventListener();

        }

        private void InitUI()
        {
            //名前を決めてください。
            _labelTitleAcc.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LabelAccTitle);

            //パスワードを決めてください。
            _labelTitlePwd.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LabelPwdTitle);

            // These setters only write the input boxes; _acc and _pwd keep whatever the onChange
            // handlers last stored.
            NamingAcc = string.Empty;
            NamingPwd = string.Empty;

            _inputAcc.value = string.Empty;
            _inputPwd.value = string.Empty;

            //備份搶先體驗帳號
            AccContainer accContainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
            // There is no break, so when several entries are external accounts with a uid, the
            // last one wins. For example, qualifying entries A then B leave B's uid and password
            // in the inputs.
            foreach (AccInfoStruct m in accContainer.AccInfoList)
            {
                if (m.loginWebType == DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC && !String.IsNullOrEmpty(m.loginWebUid))
                {
                    _inputAcc.value = m.loginWebUid;
                    _inputPwd.value = m.loginWebPwd;
                }
            }
        }

        private void UnInit()
        {
            Event = null;
        }

        private void EventDispatchGameStart()
        {
            Event.Dispatch(PanelAccountNamingEventType.CLICK_GAME_START);
        }

        private void EventDispatchReturnMajorLogin()
        {
            Event.Dispatch(PanelAccountNamingEventType.CLICK_RETURN_MAJOR_LOGIN);
        }

        private void RegisterReturnMajorLoginBtnEventListener()
        {
            if (!EventDelegate.IsValid(_returnMajorLoginBtn.onClick))
            {
                EventDelegate.Add(_returnMajorLoginBtn.onClick, EventDispatchReturnMajorLogin, true);
            }
        }



        private void OnChangeAccInput()
        {
            if (_inputAcc.value == null)
            {
                return;
            }
            // UIInput.current is the input NGUI is raising onChange for, which is the account box
            // because this handler is attached only to it.
            _acc = UIInput.current.value;
        }


        private void OnChangePwdInput()
        {
            if (_inputPwd.value == null)
            {
                return;
            }
            _pwd = UIInput.current.value;
        }

        private void RegisterUIInputEventListener()
        {
            // Unlike the buttons, these are added without an IsValid guard and are not one-shot,
            // so they fire on every edit, and each enable adds another copy.
            EventDelegate.Add(_inputAcc.onChange, OnChangeAccInput);
            EventDelegate.Add(_inputPwd.onChange, OnChangePwdInput);
        }

        private void RegisterEventListener()
        {
            RegisterGameStartBtnEventListener();
            RegisterReturnMajorLoginBtnEventListener();

            RegisterUIInputEventListener();
        }

        

        private bool IsRightAccOrPwdFormat()
        {
            if (_inputAcc.value == String.Empty)
            {
                return false;
            }

            if (_inputPwd.value == String.Empty)
            {
                return false;
            }

            return true;
        }

        private bool IsRightAccOrPwdFormatLength()
        {
            if (Encoding.Default.GetBytes(_inputAcc.value).Length != 11)
            {
                return false;
                
            }
            return true;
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
            // Init must run before InitUI so that Event and the listeners exist first. Nothing is
            // undone in OnPanelDisable, so re-enabling repeats both steps.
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
