/*
 * Drives the loading screen's text according to LoadType. Assigning LoadType while the panel is
 * active starts a coroutine by name, and each coroutine fills the labels. The normal coroutine
 * types its message out one character at a time and then restarts. The waiting coroutine shows,
 * every frame, the seconds until the race starts from GambleData. When GambleData reports that the
 * race can start, it calls the scene manager's ShowHorseLoading with the waiting type and false.
 * Awake clears both labels and sets the horse animation speed.
 */
#region

using System.Collections;
using Game.Common;
using Game.Core.Common;
using Game.Core.Event;
using Game.Core.Extension;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Gamble;
using Game.Net;
using Game.Play;
using UnityEngine;

#endregion

namespace Game.Gui.Panel
{
    public class PanelLoading : PanelBase
    {
        public const string LOADING_DESCRIBE_NORMAL = "遊戲載入中，請稍候‧‧‧";
        public const string LOADING_DESCRIBE_DOWNLOAD = "遊戲元件下載中，請耐心等候 {0} KB/ {1} KB";
        public const string LOADING_DESCRIBE_WAITING = "本場賽事正在進行中，請稍候‧‧‧ 還剩              秒";
        public const string LOADING_DESCRIBE_OFFLINE = "維修中，以後server送訊息";
        public const string LOADING_DESCRIBE_NORMAL_EN = "Now Loading...";
        public const string LOADING_DESCRIBE_WAITING_EN = "Now Racing, Please Wait For                     sec";

        [SerializeField]
        private UISprite horse;

        [SerializeField]
        private UILabel describe;

        [SerializeField]
        private UILabel waitingTimeLabel;

        private float timer;

        private LoadingType _loadingType;

        public LoadingType LoadType
        {
            get { return _loadingType; }
            // When the panel is inactive the value is only stored, and no coroutine starts;
            // nothing in this class starts one later on enable.
            set
            {
                _loadingType = value;
                if (IsActive)
                {
                    Switch2LoadingType(_loadingType);
                }
            }
        }

        public bool isReady { get; set; }

        #region 生命週期方法

        protected override void OnPanelAwake()
        {
            isReady = false;
            // Sets the horse sprite's animation on this object to 12 frames per second.
            horse.gameObject.GetAddComponent<UISpriteAnimation>().framesPerSecond = 12f;
            timer = Time.time;
            describe.text = string.Empty;
            waitingTimeLabel.text = string.Empty;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
        }

        protected override void OnPanelDisable()
        {
            // Coroutines started with a name string can only be stopped by StopCoroutine with the
            // same string, which is why names are used here and in Switch2LoadingType.
            StopCoroutine("initTypeNormal");
            StopCoroutine("initTypeDownload");
            StopCoroutine("initTypeOffline");
            StopCoroutine("initTypeOffline");
        }

        protected override void OnPanelDestroy()
        {
        }
        #endregion

        /// <summary>
        ///     根據loading type執行動作
        /// </summary>
        /// <param name="_type"></param>
        private void Switch2LoadingType(LoadingType _type)
        {
            _loadingType = _type;
            switch (_type)
            {
                case LoadingType.normal:
                    StartCoroutine("initTypeNormal");
                    break;
                case LoadingType.download:
                    StartCoroutine("initTypeDownload");
                    break;
                case LoadingType.offline:
                    StartCoroutine("initTypeOffline");
                    break;
                case LoadingType.waiting:
                    StartCoroutine("initTypeWaiting");
                    break;
                // Any other loading type starts no coroutine and leaves the labels unchanged.
                default:;
                    break;
            }
        }

        /// <summary>
        ///     一般
        /// </summary>
        private IEnumerator initTypeNormal()
        {
            describe.text = string.Empty;
            waitingTimeLabel.text = string.Empty;
            var describeText = string.Empty;
            // For a language other than these two, describeText stays empty. The loop then keeps
            // finding the label equal to it and clearing it, so Substring is never reached.
            switch (SingletonBase<Player>.Instance.PlayerSetting.Language)
            {
                    case BuildLanguage.Taiwan:
                    describeText = LOADING_DESCRIBE_NORMAL;
                    break;
                    case BuildLanguage.English:
                    describeText = LOADING_DESCRIBE_NORMAL_EN;
                    break;
            }
            while (IsActive)
            {
                yield return new WaitForSeconds(0.3f);
                // Once the whole message is shown, the next tick clears it and typing starts
                // again.
                if (describe.text.Equals(describeText))
                {
                    describe.text = string.Empty;
                    continue;
                }
                // Appends the character at the index equal to the current length. With "Now
                // Loading..." (14 characters), the text is complete after 14 ticks, about 4.2
                // seconds, and clears on the 15th.
                describe.text = describe.text.Insert(describe.text.Length, describeText.Substring(describe.text.Length, 1));
                
            }
        }

        /// <summary>
        ///     更新下載
        /// </summary>
        private IEnumerator initTypeDownload()
        {
            describe.text = LOADING_DESCRIBE_DOWNLOAD;
            yield break;
        }

        /// <summary>
        ///     系統維修
        /// </summary>
        private IEnumerator initTypeOffline()
        {
            describe.text = LOADING_DESCRIBE_OFFLINE;
            yield break;
        }
        /// <summary>
        ///     等待賽事結束
        /// </summary>
        private IEnumerator initTypeWaiting()
        {
            var describeText = string.Empty;
            switch (SingletonBase<Player>.Instance.PlayerSetting.Language)
            {
                case BuildLanguage.Taiwan:
                    describeText = LOADING_DESCRIBE_WAITING;
                    break;
                case BuildLanguage.English:
                    describeText = LOADING_DESCRIBE_WAITING_EN;
                    break;
            }
            // Yields once per frame, so both labels and the start check refresh every frame while
            // the panel is active.
            while (IsActive)
            {
                describe.text = describeText;
                waitingTimeLabel.text = SingletonBase<GambleData>.Instance.GetWaitToStartTime().ToString();
                if (SingletonBase<GambleData>.Instance.IsTimeToStartGamble())
                {
                    // Repeats each frame while the start condition holds and the panel stays
                    // active.
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.waiting,false);
                }
                yield return null;
            }
        }
    }
}
