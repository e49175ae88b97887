/*
 * Drives the login screen. Each enable builds a fresh EventDispatcher<PanelLoginEvent>, attaches
 * NGUI click delegates that turn button presses into PanelLoginEventType codes, and fills the
 * version, agreement and clear-data labels. Listeners outside the panel subscribe to Event and
 * decide what each code means. A few public handlers act directly: they start a frontend or
 * Facebook login, or ask before wiping the stored account list and saved preferences. Language
 * buttons are wired once in OnPanelAwake, and they reload the prelogin scene after changing the
 * player's language.
 */
using System;
using System.Collections.Generic;

using Game.Gui.Component;
using Game.Account;
using Game.Core.Data;
using Game.Core.Event;
using Game.Core.Scene;
using Game.Core.Web;
using Game.Conf;
using Game.Core.Gui.Panel;
using UnityEngine;
using Game.Core.Common;
using Game.Play.Define;
using Game.Core.Conf;
using Game.Core.Design;
using Game.Design.Table;

namespace Game.Gui.Panel
{
    #region Panel

    public sealed class PanelLogin : PanelBase
    {
	    #region Field

        [SerializeField]
        private GameObject _groupMajorLgoin;
        [SerializeField]
        private GameObject _internalAccLoginGo;
        [SerializeField]
        private GameObject _clearGameDataGo;
        [SerializeField]
        private GameObject _btnOpenLanguageList;
        [SerializeField]
        private GameObject _btnTW;
        [SerializeField]
        private GameObject _btnEN;
        [SerializeField]
        private GameObject _groupLanguageList;
        [SerializeField]
        private UIButton _frontendBtn;
        [SerializeField]
        private UIButton _interanlAccBtn;
        [SerializeField]
        private UIButton _facebookBtn;
        [SerializeField]
        private UIButton _accLoginBtn;
        [SerializeField]
        private UIButton _fansWebsiteBtn;
        [SerializeField]
        private UIButton _gameRuleBtn;
        [SerializeField]
        private UIButton _clearGameDataBtn;
        [SerializeField]
        private UILabel _labelVer;
        [SerializeField]
        private UILabel _clearGameDataTitle;
        [SerializeField]
        private UILabel _gameRule;
	    #endregion

        #region Property

        /// <summary>
        /// Recreated in Init on every enable and set to null on destroy, so subscribers must attach
        /// after OnPanelEnable; handlers held on an earlier instance receive nothing.
        /// </summary>
        public EventDispatcher<PanelLoginEvent> Event
        {
            get;
            private set;
        }

        public GameObject GroupMajorLgoin
        {
            get { return _groupMajorLgoin; }
            // Assignments are discarded; the value only ever comes from the serialized field.
            private set { }
        }

        public UIButton FrontendRegiserBtn
        {
            get { return _frontendBtn; }
            set { _frontendBtn = value; }
        }

        public UIButton InternlAccBtn
        {
            get { return _interanlAccBtn; }
            set { _interanlAccBtn = value; }
        }

        public UIButton FacebookBtn
        {
            get { return _facebookBtn; }
            set { _facebookBtn = value; }
        }

        public UIButton InputAccountBtn
        {
            get { return _accLoginBtn; }
            set { _accLoginBtn = value; }
        }

        public UIButton ClearGameDataBtn
        {
            get { return _clearGameDataBtn; }
            set { _clearGameDataBtn = value; }
        }

        public UIButton FansWebsiteBtn
        {
            get { return _fansWebsiteBtn; }
            set { _fansWebsiteBtn = value; }
        }

        #endregion

	    #region Method

        #region public

        /// <summary>
        /// Starts a frontend login only when no stored account is an external-account entry with a
        /// non-empty uid. The first such entry makes the method return without showing the loading
        /// screen or calling the web manager. With an empty account list the login always starts.
        /// </summary>
        public void HandledMajorFrontendBtnProc()
        {
            AccContainer accContainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();

            foreach (Account.Define.AccInfoStruct item in accContainer.AccInfoList)
            {
                if (item.loginWebType == DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC &&
                    !String.IsNullOrEmpty(item.loginWebUid))
                {
                    return;
                }
            }
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
            SingletonBase<WebManager>.Instance.LoginFromFrontend(String.Empty);
        }

        public void HandledMajorFacebookBtnProc()
        {
            SingletonBase<WebManager>.Instance.LoginFromFB(String.Empty);
        }

        /// <summary>
        /// Runs when the player confirms the clear notice. It empties the account container, blanks
        /// every listed PlayerPrefs key, then re-adds the clear button's delegate, which is
        /// registered one-shot and so is gone after the click that fired it.
        /// </summary>
        private void ConfirmClearGameData()
        {
            SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>().Clear();
            ClearPlayerPrefs();
            RegisterClearGameDataBtnEventDelegate();
        }

        /// <summary>
        /// Cancelling touches no data but still re-adds the one-shot clear button delegate so the
        /// button responds again.
        /// </summary>
        private void CancelClearGameData()
        {
            RegisterClearGameDataBtnEventDelegate();
        }

        /// <summary>
        /// Opens the ClearGameData notice with two callbacks; only the confirm callback deletes
        /// anything, and both end by restoring the clear button delegate.
        /// </summary>
        public void HandledClearGameData()
        {
            SingletonBase<SceneManager>.Instance.ShowNoticeMsg(Common.SysMsgID.ClearGameData, 0, () => { ConfirmClearGameData(); }, () => { CancelClearGameData(); });
        }


        /// <summary>
        /// Each Register method adds its delegate only when the button's onClick list holds no
        /// valid delegate, so calling this on every enable does not stack duplicates. The FB,
        /// input, frontend, internal and clear buttons are added with true, which makes them
        /// one-shot in NGUI, so they are removed after one click. The fans and game rule delegates
        /// stay.
        /// </summary>
        public void RegisterEventDelegate()
        {
            RegisterFBLoginBtnEventDelegate();
            RegisterInputAccountEventDelegate();
            RegiserFrontendRegisterEventDelegate();
            RegiserInternalLoginEventDelegate();
            RegisterClearGameDataBtnEventDelegate();
            RegisterFansBtnEventDelegate();
            RegisterGameRuleBtnEventDelegate();
        }

        public void RegisterFansBtnEventDelegate()
        {
            if (!EventDelegate.IsValid(FansWebsiteBtn.onClick))
            {
                EventDelegate.Add(FansWebsiteBtn.onClick, EventDispatchFansWebsite);
            }
        }

        public void RegisterGameRuleBtnEventDelegate()
        {
            if (!EventDelegate.IsValid(_gameRuleBtn.onClick))
            {
                EventDelegate.Add(_gameRuleBtn.onClick, EventDispatchGameRuleWebsite);
            }
        }

        #endregion

        #region private

        /// <summary>
        /// The dispatch methods read Event at click time, so delegates left from an earlier enable
        /// also reach the dispatcher created here.
        /// </summary>
        private void Init()
        {
            Event = new EventDispatcher<PanelLoginEvent>();
            RegisterEventDelegate();
        }

        private void InitUI()
        {
            // The LobbyVersion message is used as a format template and receives the patch
            // config's BundleVersion as its first argument.
            _labelVer.text = string.Format(SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)Common.SysMsgID.LobbyVersion), SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().BundleVersion);
            _gameRule.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)Common.SysMsgID.GameAgreement);
            _clearGameDataTitle.text = "清除遊戲資料";

            // The game rule button keeps its click handling but loses the NGUI press-scaling
            // effect.
            _gameRuleBtn.GetComponent<UIButtonScale>().enabled = false;

            // In Release mode the clear-data and internal-account controls are hidden; other modes
            // leave them as they are set in the scene.
            if (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == APK_DEV_MODE.Release)
            {
                _clearGameDataGo.SetActive(false);
                _internalAccLoginGo.SetActive(false);
            }
        }

        private void UnInit()
        {
            Event = null;
        }
        private void EventDispatchFBLogin()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_FB_LOGIN_BUTTON);
        }

        private void RegisterFBLoginBtnEventDelegate()
        {
            if (!EventDelegate.IsValid(FacebookBtn.onClick))
            {
                EventDelegate.Add(FacebookBtn.onClick, EventDispatchFBLogin, true);
            }
        }

        private void EventDispatchFrontendRegiser()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_FRONTEND_REGISTER_BUTTON);
        }

        private void RegiserFrontendRegisterEventDelegate()
        {
            if (!EventDelegate.IsValid(FrontendRegiserBtn.onClick))
            {
                EventDelegate.Add(FrontendRegiserBtn.onClick, EventDispatchFrontendRegiser, true);
            }
        }

        private void EventDispatchInputAccount()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_INPUT_LOGIN_BUTTON);
        }

        private void RegisterInputAccountEventDelegate()
        {
            if (!EventDelegate.IsValid(InputAccountBtn.onClick))
            {
                EventDelegate.Add(InputAccountBtn.onClick, EventDispatchInputAccount, true);
            }
        }

        private void EventDispatchInternalLogin()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_INTERNAL_LOGIN_BUTTON);
        }

        private void RegiserInternalLoginEventDelegate()
        {
            if (!EventDelegate.IsValid(InternlAccBtn.onClick))
            {
                EventDelegate.Add(InternlAccBtn.onClick, EventDispatchInternalLogin, true);
            }
        }

        private void EventDispatchClearGameData()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_CLEAR_BUTTON);
        }

        /// <summary>
        /// ConfirmClearGameData and CancelClearGameData call this after the notice closes, so the
        /// one-shot delegate is back without waiting for the next enable.
        /// </summary>
        private void RegisterClearGameDataBtnEventDelegate()
        {
            if (!EventDelegate.IsValid(ClearGameDataBtn.onClick))
            {
                EventDelegate.Add(ClearGameDataBtn.onClick, EventDispatchClearGameData, true);
            }
        }

        private void EventDispatchFansWebsite()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_FANS_WEBSITE_BUTTON);
        }

        private void EventDispatchGameRuleWebsite()
        {
            Event.Dispatch((int)PanelLoginEventType.CLICK_GAME_RULE_BUTTON);
        }

        /// <summary>
        /// Each key in PlayerPrefsDefine.PlayerPrefsKey is overwritten with an empty string rather
        /// than deleted, so HasKey still reports it afterwards. Save writes the change to disk at
        /// once.
        /// </summary>
        private void ClearPlayerPrefs()
        {
            string[] keyList = PlayerPrefsDefine.PlayerPrefsKey;

            foreach (var key in keyList)
            {
                PlayerPrefs.SetString(key, string.Empty);
            }

            PlayerPrefs.Save();
        }
        #endregion

        #region override

        protected override void OnPanelAwake()
        {
            // These buttons use UIEventListener instead of EventDelegate lists, so they are bound
            // once at awake and Init does not touch them.
            UIEventListener.Get(_btnOpenLanguageList).onClick = OnOpenLanguageList;
            UIEventListener.Get(_btnTW).onClick = OnChangeLanguageToTW;
            UIEventListener.Get(_btnEN).onClick = OnChangeLanguageToEN;
        }

        protected override void OnPanelStart()
        {
            _groupLanguageList.SetActive(false);
        }

        protected override void OnPanelUpdate()
        {
        
        }

        /// <summary>
        /// Init runs before InitUI on every enable, so each showing gets a new dispatcher as well
        /// as refreshed labels.
        /// </summary>
        protected override void OnPanelEnable()
        {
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

        #endregion


        /// <summary>
        /// Toggles by activeInHierarchy, so when a parent is inactive the list reads as hidden and
        /// is set active.
        /// </summary>
        public void OnOpenLanguageList(GameObject buttonObj)
        {
            if (_groupLanguageList.activeInHierarchy)
                _groupLanguageList.SetActive(false);
            else
                _groupLanguageList.SetActive(true);

        }

        /// <summary>
        /// Stores the language choice, then reloads the prelogin scene so the new language takes
        /// effect; the EN handler differs only in the language value.
        /// </summary>
        public void OnChangeLanguageToTW(GameObject buttonObj)
        {
            SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language = Common.BuildLanguage.Taiwan;
            
            SingletonBase<SceneManager>.Instance.SwitchScene("prelogin", true);
        }

        public void OnChangeLanguageToEN(GameObject buttonObj)
        {
            SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language = Common.BuildLanguage.English;

            SingletonBase<SceneManager>.Instance.SwitchScene("prelogin", true);
        }

	    #endregion
    }

    #endregion
}
