/*
 * Shows the maintenance notice over a randomly chosen background and reports fans-website clicks
 * through its own event dispatcher. Each enable creates the dispatcher, adds the click delegate
 * when none is valid yet, sets the notice text from SceneManager and picks a new background.
 * Destroy drops the dispatcher.
 */
using System;

using Game.Gui.Component;
using Game.Play;
using Game.Core.Event;
using Game.Core.Gui.Panel;
using UnityEngine;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;

namespace Game.Gui.Panel
{
    public sealed class PanelMaintenanceEvent : Core.Event.EventBase
    {
        /// <summary>
        /// The only event code defined here; EventDispatchFansWebsite sends it.
        /// </summary>
        public const int CLICK_FANS_WEBSITE_BUTTON = 1;   //點了 粉絲專業 button   

        public PanelMaintenanceEvent()
            : base()
        {

        }

        public PanelMaintenanceEvent(object value)
            : base()
        {
            _value = value;
        }

        private object _value;

        public object Value
        {
            get { return _value; }
        }
    }

    public sealed class PanelMaintenance : PanelBase
    {
        [SerializeField]
        UILabel _labelNotie;

        [SerializeField]
        private UISprite _bg;
        [SerializeField]
        private UIAtlas _atlasAsia;
        [SerializeField]
        private UIAtlas _atlasEurope;

        /// <summary>
        /// Sprite names looked up in _atlasAsia and _atlasEurope respectively, four per region.
        /// </summary>
        readonly string[] asiaName = new string[] { "Asia_JP", "Asia_KR", "Asia_HK", "Asia_TW" };
        readonly string[] europeName = new string[] { "Europe_CA", "Europe_US", "Europe_FR", "Europe_UK" };

        [SerializeField]
        private UIButton _fansWebsiteBtn;

        #region Property

        public EventDispatcher<PanelMaintenanceEvent> Event
        {
            get;
            private set;
        }

        public UIButton FansWebsiteBtn
        {
            get { return _fansWebsiteBtn; }
            set { _fansWebsiteBtn = value; }
        }

        #endregion

        #region Method

        #region public

        public void RegisterFansBtnEventDelegate()
        {
            // Added only when onClick has no valid delegate, so repeated enables keep a single
            // handler; it is not one-shot, so it stays after clicks.
            if (!EventDelegate.IsValid(FansWebsiteBtn.onClick))
            {
                EventDelegate.Add(FansWebsiteBtn.onClick, EventDispatchFansWebsite);
            }
        }

        #endregion

        #region private

        private void Init()
        {
            Event = new EventDispatcher<PanelMaintenanceEvent>();
            RegisterFansBtnEventDelegate();
        }

        private void InitUI()
        {
            _labelNotie.text = SingletonBase<SceneManager>.Instance.GetMaintenanceMsg();

            // The integer Range excludes its upper bound, so Range(0, 2) returns 0 or 1 with even
            // odds, and 1 picks the Asia atlas. The inner Range(0, Length) yields 0 to 3; for
            // example, 2 selects Asia_HK.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                _bg.atlas = _atlasAsia;
                _bg.spriteName = asiaName[UnityEngine.Random.Range(0, asiaName.Length)];
            }
            else
            {
                _bg.atlas = _atlasEurope;
                _bg.spriteName = europeName[UnityEngine.Random.Range(0, europeName.Length)];
            }
        }

        private void UnInit()
        {
            Event = null;
        }

        private void EventDispatchFansWebsite()
        {
            // Reads Event at click time, so it reaches the dispatcher created by the latest
            // enable.
            Event.Dispatch(PanelMaintenanceEvent.CLICK_FANS_WEBSITE_BUTTON);
        }

        #endregion

        #region override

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

        #endregion
    }
}
