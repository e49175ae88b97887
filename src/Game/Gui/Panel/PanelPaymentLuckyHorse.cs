/*
 * Runs the lucky-horse turntable: an arrow spins to a reward rate, then the payment value
 * multiplied by that rate is shown. Awake builds a rate-to-angle table once and wires the close
 * and table buttons. Each enable starts a coroutine that waits until every child UISprite has an
 * atlas. It then resets object visibility, registers five callbacks on PlayerPayment and starts
 * the countdown. It also sets the button sprite and arrow angle and checks for a pending reward.
 * Table clicks act on PlayerPayment's current button type. Results come back through the
 * registered callbacks, which spin the arrow, show the rate after the spin ends and show the final
 * reward screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Net.Gamble;
using Game.Play.Payment;
using Game.Play;

namespace Game.Gui.Panel
{
    public class PanelPaymentLuckyHorse : PanelBase
    {

        #region Variables

        [SerializeField]
        GameObject _arrowObj;
        [SerializeField]
        GameObject _PLHMsgObj;
        [SerializeField]
        GameObject _PLHShowPaymetRewardRateObj;
        [SerializeField]
        GameObject _PLHShowGetRewardMsgObj;
        [SerializeField]
        GameObject _tableObj;

        [SerializeField]
        GameObject _closePanelBtn;
        [SerializeField]
        GameObject _tableBtn;

        /// <summary>
        /// Found on the arrow object in PLHInit rather than serialized; its enabled state doubles
        /// as a "spinning" flag.
        /// </summary>
        TweenRotation _tweenRotation;
        [SerializeField]
        UILabel _labelLastTime;

        /// <summary>
        /// Filled once from two parallel arrays; Dictionary.Add throws if a rate appears twice.
        /// </summary>
        private Dictionary<int, float> _rewardRateAngle = new Dictionary<int, float>();

        #endregion

        #region PanelBase Callback

        protected override void OnPanelAwake()
        {
            // Runs once per panel instance, so the table is never filled twice.
            PLHInit(); 
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelEnable()
        {
            // Deferred to a coroutine because setup must wait until sprite atlases are assigned.
            StartCoroutine(InitPanel());
        }

        protected override void OnPanelDisable()
        {
            // Clears the callbacks so PlayerPayment no longer calls into this panel while it is
            // hidden.
            UninitDelegate();

            StopCoroutine(WaitTimeShowLastTime());
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        IEnumerator InitPanel()
        {
            UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();

            for (int i = 0; i < _sprites.Length; i++)
            {
                // The index only advances once the current sprite has an atlas, so setup starts
                // only after all of them do.
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }


            // Visibility is reset first because CheckPaymentDoneAndShowMsg may then hide parts of
            // it again.
            ObjShowInit();
            InitDelegate();            
            ShowPLHLastTime();
            ShowButtonType();
            ShowArrowWhanPanelEnable();
            CheckPaymentDoneAndShowMsg();
        }
      
        #endregion

        #region Object callbacks

        private void InitDelegate()
        {
            // Each assignment replaces whatever delegate the field held.
            SingletonBase<Player>.Instance.PlayerPayment.UpdateButtonType = ShowButtonType;
            SingletonBase<Player>.Instance.PlayerPayment.DelegateShowTrunEffect = ShowTurnEffect;
            SingletonBase<Player>.Instance.PlayerPayment.ShowArrow = ShowArrowWhanPanelEnable;
            SingletonBase<Player>.Instance.PlayerPayment.UpdatePaymentDone = CheckPaymentDoneAndShowMsg;
            SingletonBase<Player>.Instance.PlayerPayment.DelegateShowGetRewardEffect = ShowGetRewardEffect;
        }

        private void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerPayment.UpdateButtonType = null;
            SingletonBase<Player>.Instance.PlayerPayment.DelegateShowTrunEffect = null;
            SingletonBase<Player>.Instance.PlayerPayment.ShowArrow = null;
            SingletonBase<Player>.Instance.PlayerPayment.UpdatePaymentDone = null;
            SingletonBase<Player>.Instance.PlayerPayment.DelegateShowGetRewardEffect = null;
        }

        /// <summary>
        /// 幸運轉盤初始化
        /// </summary>
        private void  PLHInit()
        {
            //set dictionary val
            for (int i = 0; i < PlayerPaymentDefine.REWARD_RATE.Length; i++)
            { 
                int rewardRate = PlayerPaymentDefine.REWARD_RATE[i];
                float angle = PlayerPaymentDefine.REWARD_RATE_ANGLE[i];
                _rewardRateAngle.Add(rewardRate,angle);
            }


            //箭頭
            _tweenRotation = _arrowObj.transform.GetComponent<TweenRotation>();            
            // Kept disabled until ShowTurnEffect enables it to play a spin.
            _tweenRotation.enabled = false;

            
            UIEventListener.Get(_closePanelBtn).onClick = OnClosePanel;
            UIEventListener.Get(_tableBtn).onClick = OnTableButton;
        }

        /// <summary>
        /// obj顯示初始化
        /// </summary>
        private void ObjShowInit()
        {
            _PLHMsgObj.SetActive(true);
            _tableObj.SetActive(true);
            _PLHShowPaymetRewardRateObj.SetActive(false);
            _PLHShowGetRewardMsgObj.SetActive(false);
            _closePanelBtn.SetActive(true);
            _labelLastTime.gameObject.SetActive(true);
        }



        /// <summary>
        /// 關閉此panel
        /// </summary>
        private void OnClosePanel(GameObject btnObj)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");
        }


        private void OnTableButton(GameObject btnObj)
        {
            // The action depends on the button type at click time; the payment action is ignored
            // while the arrow is spinning, and any other type does nothing.
            int buttonType = SingletonBase<Player>.Instance.PlayerPayment.GetButtonType();
            switch (buttonType)
            {
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_START_TURN:
                    SingletonBase<GambleSendAgent>.Instance.TryToTrunTable();
                    break;
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_PAYMENT:
                    if (!_tweenRotation.isActiveAndEnabled)
                    {
                        SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment");
                    }
                    break;
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD:
                    SingletonBase<GambleSendAgent>.Instance.TryToGetReward();
                    break;
            }
        }

        private void ShowPLHLastTime()
        {
            StartCoroutine(WaitTimeShowLastTime());
        }

        private IEnumerator WaitTimeShowLastTime()
        {
            
            long _clientNowTime = DateTime.Now.Ticks;           
            long _endTime = SingletonBase<Player>.Instance.PlayerPayment.PLHEndTime;
            // Ticks are 100 ns units; e.g. a gap of 1,250,000,000 ticks is 125 s, shown as
            // "02:05". An end time in the past is clamped to 0.
            int _lastTimeSec = (int)((_endTime - _clientNowTime) / TimeSpan.TicksPerSecond);
            if (_lastTimeSec < 0)
            {
                _lastTimeSec = 0;
            }
            string _min = GetMinuteTimeString(_lastTimeSec);
            string _sec = GetSecTimeString(_lastTimeSec);
            _labelLastTime.text = string.Format("剩餘時間:{0}:{1}", _min, _sec);
            
            // The value is computed before the one-second wait, so the label goes 00:01, then
            // 00:00, and only on the check after 00:00 does the sub-scene switch.
            yield return new WaitForSeconds(1);

            // Each run starts the next run from CheckTimeUp, so the countdown is a chain of
            // coroutines, one per second.
            CheckTimeUp(_lastTimeSec);

        }

        private void CheckTimeUp(int lastTime)
        {
            if (lastTime > 0)
            {
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
            {
                SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");
            }
        }

        /// <summary>
        /// 顯示按鈕圖樣
        /// </summary>
        public void ShowButtonType()
        {
            // Requires a child named "Sprite_Bg_Text" under the table button.
            UISprite buttonSprite = _tableBtn.transform.FindChild("Sprite_Bg_Text").GetComponent<UISprite>();
            int buttonType = SingletonBase<Player>.Instance.PlayerPayment.GetButtonType();
            switch (buttonType)
            {
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_START_TURN:
                    buttonSprite.spriteName = "btn_start";
                    //箭頭圖樣
                    _arrowObj.gameObject.transform.rotation = Quaternion.Euler(0, 0,0);
                    break;
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_PAYMENT:
                    buttonSprite.spriteName = "btn_StoredValue";
                    break;
                case PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD:
                    buttonSprite.spriteName = "btn_get";
                    break;
            }
        }

        /// <summary>
        /// 顯示箭頭旋轉效果
        /// </summary>
        public void ShowTurnEffect()
        {
            // A rate with no entry in the table leaves the arrow untouched.
            int rewardRate = SingletonBase<Player>.Instance.PlayerPayment.GetRewardRate();
            if (!_rewardRateAngle.ContainsKey(rewardRate))
            { 
                return;
            }
            float rewardAngle = _rewardRateAngle[rewardRate];

            // 2520 is seven full turns, so the target has the same orientation as the rate's
            // angle; e.g. angle 45 gives to.z = -2475, assuming the tween starts from 0.
            _tweenRotation.to.z = rewardAngle - (2520f);
            _tweenRotation.ResetToBeginning();
            _tweenRotation.enabled = true;
        }

        /// <summary>
        /// 於_plhpanel 顯示時,箭頭要旋轉效果 
        /// </summary>
        private void ShowArrowWhanPanelEnable()
        {
            int rewardRate = SingletonBase<Player>.Instance.PlayerPayment.GetRewardRate();
            if (!_rewardRateAngle.ContainsKey(rewardRate))
            {
                return;
            }
            float rewardAngle = _rewardRateAngle[rewardRate];
            // Sets the angle instantly with no spin, so a reopened panel shows where the last spin
            // landed.
            _arrowObj.gameObject.transform.rotation = Quaternion.Euler(0, 0, rewardAngle);
        }

        /// <summary>
        /// 抽獎或轉盤結束開始等待結算秀出訊息
        /// </summary>
        private void CheckPaymentDoneAndShowMsg()
        {
            int buttonType = SingletonBase<Player>.Instance.PlayerPayment.GetButtonType();
            // Only the get-reward state shows the result message; other states return without
            // changes.
            if (buttonType != PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD)
            {
                return;
            }
            StartCoroutine(WaitTimeToShowResult());
        }

        /// <summary>
        /// 等待抽獎動畫消失
        /// </summary>
        private IEnumerator WaitTimeToShowResult()
        {

            // Values are read before waiting, so the message reflects the state at the moment the
            // callback fired.
            int rewardRate = SingletonBase<Player>.Instance.PlayerPayment.GetRewardRate();          
            int paymentValue = SingletonBase<Player>.Instance.PlayerPayment.GetPaymentValue();

            // Waits frame by frame until the spin tween is no longer active and enabled.
            while (_tweenRotation.isActiveAndEnabled)
            {
                yield return null;
            }

            _PLHMsgObj.SetActive(false);
            _PLHShowPaymetRewardRateObj.SetActive(true);
            _PLHShowGetRewardMsgObj.SetActive(false);
            _labelLastTime.gameObject.SetActive(false);

            UILabel _paymentAndRewardRateLabel = _PLHShowPaymetRewardRateObj.transform.FindChild("Lable_Msg_PaymentAndReward").GetComponent<UILabel>();
            

            // Below 100,000,000 the value is shown in units of 10,000 (萬), otherwise in units of
            // 100,000,000 (億); e.g. 50,000,000 shows 5000 and 300,000,000 shows 3. Integer
            // division drops any remainder.
            if (paymentValue < 100000000)
            {
                _paymentAndRewardRateLabel.text = string.Format("{0}萬加乘{1}%倍率", paymentValue / 10000, rewardRate);
            }
            else
            {
                _paymentAndRewardRateLabel.text = string.Format("{0}億加乘{1}%倍率", paymentValue / 100000000, rewardRate);
            }
        }

        /// <summary>
        /// 顯示結算訊息
        /// </summary>
        private void ShowGetRewardEffect()
        {

            int rewardRate = SingletonBase<Player>.Instance.PlayerPayment.GetRewardRate();
            int paymentValue = SingletonBase<Player>.Instance.PlayerPayment.GetPaymentValue();

            _PLHMsgObj.SetActive(false);
            _PLHShowPaymetRewardRateObj.SetActive(false);
            _PLHShowGetRewardMsgObj.SetActive(true);
            _labelLastTime.gameObject.SetActive(false);

            _tableObj.SetActive(false);


            UILabel _paymentAndRewardRateLabel = _PLHShowGetRewardMsgObj.transform.FindChild("Lable_Msg_PaymentAndReward").GetComponent<UILabel>();

           

            UILabel _rewardTotalMoneyLabel = _PLHShowGetRewardMsgObj.transform.FindChild("Lable_RewardTotalMoney").GetComponent<UILabel>();

            // Shows the raw payment value and the rate, e.g. "150000x120%".
            _paymentAndRewardRateLabel.text = string.Format("{0}x{1}%", paymentValue, rewardRate);

            // Divides before multiplying, so a remainder below 100 is dropped; e.g. 150,050 at
            // rate 120 gives 1500 × 120 = 180,000.
            int rewardValue = (paymentValue / 100) * rewardRate;

            _rewardTotalMoneyLabel.text = rewardValue.ToString();

            // Hides the normal close button and wires the reward screen's own close button to the
            // same handler; it is reassigned on each call.
            _closePanelBtn.SetActive(false);
            GameObject closeLuckyHorsePanelBtn = _PLHShowGetRewardMsgObj.transform.FindChild("Btn_ClosePanel_ShowReward").gameObject;
            UIEventListener.Get(closeLuckyHorsePanelBtn).onClick = OnClosePanel;
        }


        private string GetMinuteTimeString(int timeSec)
        {
            // Zero-pads to two digits; e.g. 605 s gives "10" here and "05" from GetSecTimeString,
            // and 100 minutes or more gives three digits.
            int _min = timeSec / 60;
            string _minString;

            if (_min < 10)
            {
                _minString = string.Format("0{0}", _min);
            }
            else
            {
                _minString = _min.ToString();
            }
            return _minString;
        }

        private string GetSecTimeString(int timeSec)
        {
            // Only the seconds within the current minute, padded the same way.
            int _sec = timeSec % 60;
            string _secString;

            if (_sec < 10)
            {
                _secString = string.Format("0{0}", _sec);               
            }
            else
            {
                _secString = _sec.ToString();               
            }
            return _secString;
        }
        #endregion
    }
}
