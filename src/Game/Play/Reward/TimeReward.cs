/*
 * Runs the timed reward button: a countdown to the next reward, the reward amount, and claiming.
 * On enable it registers three PlayerReward callbacks and waits until every child sprite has an
 * atlas. It then requests time and money from the server and starts a once-per-second countdown on
 * GambleData.rewardTime, which is resynced against GambleData's reward end time. When the
 * countdown reaches 0 the button switches to its claim look, and a click asks the server for the
 * money. Through the callbacks, PlayerReward can trigger the reward popup, a money refresh or the
 * closed state, after which clicks only show a reset-time message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Common;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Core.Design;
using Game.Core.Data;
using Game.Play;
using Game.Net.Gamble;
using Game.Gamble;

namespace Game.Play.Reward
{
    /// <summary>
    /// 限時獎勵
    /// </summary>
    public class TimeReward : MonoBehaviour 
	{
        #region class member

        #region member variable

        [SerializeField]
        private GameObject _rewardLightObj = null;           
        [SerializeField]
        private GameObject _rewardPanelObj = null;       
        [SerializeField]
        private GameObject _rewardEffectObj = null;      
        [SerializeField]
        private UISprite _rewardState = null;   
        [SerializeField]
        private UILabel _rewardMoney = null;      
        [SerializeField]
        private UILabel _rewardTime = null;
        [SerializeField]
        private GameObject _closeRewardMsgObj = null;

        /// <summary>
        /// Set by ShowCloseTimeRewardEffect and reset on each InitTimeReward. While true, clicks
        /// only show the reset-time message, and a finished countdown keeps the timing sprite
        /// without the light.
        /// </summary>
        private bool isCloseReward = false;
        /// <summary>
        /// When false, this instance neither sets nor clears the PlayerReward callbacks, leaving
        /// any that another instance registered.
        /// </summary>
        public bool enableDelegate = true;

        /// <summary>
        /// Holds the running countdown enumerator so StopShowRewardTime can stop that exact
        /// instance; it is null when no countdown runs.
        /// </summary>
        private IEnumerator _reciprocalRewardTime = null;

        #endregion


        #region unity function

        void Awake()
        {
            UIEventListener.Get(this.gameObject).onClick = this.GetReward;    
        }         

        void OnEnable()
        {
            this.InitDelegate();
            StartCoroutine(this.InitTimeReward());
            _closeRewardMsgObj.GetComponent<UILabel>().text = Game.Common.SysMsg.GetMsgText(SysMsgID.TextTimeRewardToDayIsMax);//每日獎勵金已得到上限喔！
        }

        void OnDisable()
        {
            if (GameRuntime.IsShuttingDown)
            {
                return;
            }
            this.UninitDelegate();
            this.StopShowRewardTime();
        }
	
        private void InitDelegate()
        {
            if (!enableDelegate)
            {
                return;
            }
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.closeTimeReward = this.ShowCloseTimeRewardEffect;
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.onGetRewardfun = this.ShowRewardEffect;
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.updateRewardMoney = this.UpdateRewardMoney;
        }

        private void UninitDelegate()
        {
            if (!enableDelegate)
            {
                return;
            }
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.closeTimeReward = null;
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.onGetRewardfun = null;
            SingletonBase<Game.Play.Player>.Instance.PlayerReward.updateRewardMoney = null;
        }

        private void FirstPlayFastShowEffect()
        {
            if (SingletonBase<Game.Play.Player>.Instance.PlayerTeaching.isTeachingDone)
            {
                return;
            }
            _rewardEffectObj.SetActive(true);
            _rewardEffectObj.SetActive(false);
        }

        public IEnumerator InitTimeReward()
        {
            UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();

            for (int i = 0; i < _sprites.Length; ++i)
            {
                // Waits frame by frame until each child sprite has an atlas, then one more frame,
                // before touching the UI.
                while (_sprites[i].atlas == null) { yield return null; }
            }
            yield return null;
            
            this._closeRewardMsgObj.SetActive(false);

            this.isCloseReward = false;          
            this._rewardPanelObj.SetActive(false);

            SingletonBase<GambleSendAgent>.Instance.GetRewardTimeAndMoneyFormSvr();
            // Stops any earlier countdown before starting a new one, so re-enabling never runs two
            // at once.
            this.StopShowRewardTime();
            this._reciprocalRewardTime = this.ReciprocalRewardTime();
            StartCoroutine(this._reciprocalRewardTime);
            this.UpdateRewardMoney();
        }

        public void StopShowRewardTime()
        {
            if (this._reciprocalRewardTime != null)
            {
                StopCoroutine(this._reciprocalRewardTime);
                this._reciprocalRewardTime = null;
            }
        }

        IEnumerator ReciprocalRewardTime()
        {
            while (true)
            {
                // At 0 or below the claim state is shown instead. The label is drawn before the
                // decrement, so it shows the value before one second is subtracted.
                if (SingletonBase<GambleData>.Instance.rewardTime <= 0)
                {
                    this.ClearRewardTimeShow();
                }
                else
                {
                    this.ShowRewardTime();
                    --SingletonBase<GambleData>.Instance.rewardTime;
                }
                yield return new WaitForSeconds(1.0f); 
                // Runs after every wait, so drift from the one-second yields is corrected on each
                // tick.
                this.CorrectRewardTime();
            }
        }

        public void ShowRewardTime()
        {
            this._rewardMoney.text = SingletonBase<GambleData>.Instance.rewardMoney.ToString();
            
            
            // For example, rewardTime 3725 gives hour 1, minute 2 and second 5, shown as 1:02:05;
            // hours are not padded.
            int hour = SingletonBase<GambleData>.Instance.rewardTime / 3600;
            int minute = (SingletonBase<GambleData>.Instance.rewardTime % 3600) / 60;
            int second = (SingletonBase<GambleData>.Instance.rewardTime % 3600) % 60;

            string strMinute = this.TimeNumToSrting(minute);
            string strSecond = this.TimeNumToSrting(second);

            _rewardState.spriteName = "btnT_timingreward";
            
            _rewardLightObj.SetActive(false);
            _rewardTime.text = string.Format("{0}:{1}:{2}", hour, strMinute, strSecond);

        }

        private void CorrectRewardTime()
        {
            int oldRewardTime = SingletonBase<GambleData>.Instance.rewardTime;
            long nowTime = DateTime.Now.Ticks;
            long rewardEndTime = SingletonBase<GambleData>.Instance.GetRewardEndTime();
            // Dividing ticks by 10,000,000 (ticks per second) gives the whole seconds left,
            // clamped to 0 after the end.
            long nowSubRewardEndTime = (rewardEndTime - nowTime) / 10000000;
            if (nowSubRewardEndTime < 0)
            {
                nowSubRewardEndTime = 0;
            }

            int diffValue = oldRewardTime - (int)nowSubRewardEndTime;
            // Corrects only when the local count is 3 or more seconds ahead. For example, a local
            // 100 with 95 left gives 5, so rewardTime becomes 95. A local count that is behind (a
            // negative difference) is kept.
            if (diffValue >= 3)
            {
                SingletonBase<GambleData>.Instance.rewardTime = (int)nowSubRewardEndTime;
            }
        }

        private void ShowCloseTimeRewardEffect()
        {
            _rewardMoney.text = string.Empty;
            this.isCloseReward = true;
            this._rewardState.spriteName = "btnT_timingreward";
            this._closeRewardMsgObj.SetActive(true);
        }
	
        public void GetReward(GameObject btnObj)
        {
            if (this.isCloseReward)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.MsgTimeRewardResetTime);
                return;
            }

            // While the countdown is still running, a click does nothing.
            if (SingletonBase<Game.Gamble.GambleData>.Instance.rewardTime <= 0)
            {
                SingletonBase<GambleSendAgent>.Instance.TryToGetRewardMoney();
				SingletonBase<Player>.Instance.PlayerPayment.CheckShowPLHPanel();
            }
        }

        private void TestScheme()
        {
            MHRAppCustomUrl testStruct = new MHRAppCustomUrl();
            testStruct.initialize();
            string testPa = testStruct.GetParamByID("p1");
            string testPb = testStruct.GetParamByID("p2");           
        }

        private void Test()
        {
        }

        public void ShowRewardEffect()
        {
            // Shows the coin effect and the amount popup, then hides the popup after 3 seconds;
            // each call starts its own coroutine.
            StartCoroutine(this.closeReward());
        }

        IEnumerator closeReward()
        {
            SingletonBase<SceneManager>.Instance.ShowCoinEffectWithoutWind(this.transform.position);
            _rewardPanelObj.SetActive(true);          
            string textString = string.Format("得到 {0} 元!!", SingletonBase<GambleData>.Instance.rewardMoney);         
            
            _rewardPanelObj.transform.FindChild("Label_Money").GetComponent<UILabel>().text = textString;
            yield return new WaitForSeconds(3.0f);
            _rewardPanelObj.SetActive(false);
        }

        public void UpdateRewardMoney()
        {
            this._rewardMoney.text = SingletonBase<GambleData>.Instance.rewardMoney.ToString();
        }

        private string TimeNumToSrting(int timeNum)
        {
            string resultString;
            // Pads single digits with a leading zero, so 5 becomes 05 while 12 stays 12.
            if (timeNum >= 10)
            {
                resultString = timeNum.ToString();
            }
            else
            {
                resultString = string.Format("0{0}", timeNum);
            }
            return resultString;
        }

        private void ClearRewardTimeShow()
        {
            this._rewardTime.text = string.Empty;

            // In the closed state the icon stays on the timing sprite with no light; otherwise the
            // claim sprite and the light show that the reward is ready.
            if (this.isCloseReward)
            {
                this._rewardState.spriteName = "btnT_timingreward";
                this._rewardLightObj.SetActive(false);
            }
            else
            {
                this._rewardState.spriteName = "btnT_get";
                this._rewardLightObj.SetActive(true);
            }
        }

        #endregion

        #endregion
    }
}
