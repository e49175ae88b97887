/*
 * Base Unity component for the betting panel. Init binds a PanelBetUICtrl, hides its last-time
 * label and resets the per-panel flags. It then calls the virtual hooks InitGambleEnable and
 * ShowRankingWhenWHRClose, so overrides can rely on _panelBet being set. CheckCanBet tests each
 * bet against the shared GambleData and Player singletons before SendBetData forwards it through
 * GambleSendAgent. CheckGambleStateTooLong is a polled timer that asks the server to leave the
 * game after a limit.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Gui.Panel;
using Game.Common;
using Game.Net;
using Game.Net.NetCmd;
using Game.Net.Gamble;
using Game.Play;
using Game.Design.Table;
using Game.Core.Design;

namespace Game.Gamble
{
    public class GambleBase : MonoBehaviour
    {
        protected bool isGambleEnable = true;

        protected PanelBetUICtrl _panelBet;
        /// <summary>
        /// Set once the bet-full message has been shown. Only Init clears it, so that message
        /// appears at most once per Init.
        /// </summary>
        private bool _hasBeenShowBetFullMsg;

        protected bool isStartCheckGambelState = false;
        protected long _checkGambleStateStartTime = 0L;
        
        public void Init(PanelBetUICtrl panelBet)
        {
            _panelBet = panelBet;
            _panelBet._labelWHRLastTime.gameObject.SetActive(false);
            _hasBeenShowBetFullMsg = false;
            isStartCheckGambelState = false;
            InitGambleEnable();
            ShowRankingWhenWHRClose();
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that fails shows its message and
        /// returns false. For example, a closed gamble never reaches the bet-full or money
        /// messages.
        /// </summary>
        public virtual bool CheckCanBet()
        {
            if(!isGambleEnable)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.WHR_IS_CLOSE_CAN_NOT_BET);
                return false;
            }
            
            // The literal 10 equals GambleDefine.MAX_BET_QUNATITY, so once ten bets are placed no
            // further bet passes.
            if (SingletonBase<GambleData>.Instance.betQuantity >= 10)
            {
                if (!_hasBeenShowBetFullMsg)
                {
                    SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.BetIsFull);
                    _hasBeenShowBetFullMsg = true;
                }
                return false;
            }
            if (SingletonBase<Player>.Instance.PlayerInfo.playerState != 1)
            {   //Ｐｌａｙｅｒ　是否退出 有跑馬的狀態
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ShowCanNotBetWhenRed);
                return false;
            }
            // Compares a single stake (the current per-bet value) with the player's money. The
            // message receives the payment sub-scene delegate and that stake.
            if (SingletonBase<GambleData>.Instance.GetBetValue() > SingletonBase<Player>.Instance.PlayerInfo.money)
            {   //想總共下注的金額是否超過Ｐｌａｙｅｒ自己的持有金額
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.Bet_Money_Not_enought, 0, GetShowPaymentDelegate(), SingletonBase<GambleData>.Instance.GetBetValue());
                return false;
            }
            return true;
        }

        protected virtual void InitGambleEnable()
        {
            isGambleEnable = true;
        }

        protected System.Action GetShowPaymentDelegate()
        {
            System.Action _shopDelegate = () =>
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment");
            };
            return _shopDelegate;
        }

        public virtual void SendBetData(int betNum)
        {
            SingletonBase<GambleSendAgent>.Instance.SendBRALENOBetData(betNum);
        }

        public virtual void ShowLastGambleTime()
        {
            _panelBet._labelWHRLastTime.gameObject.SetActive(false);
        }

        public virtual void CheckShowRankMilestone()
        {

        }

        /// <summary>
        /// Must be called repeatedly. The first call after Init records the start time. Each call
        /// turns the elapsed ticks (10,000,000 per second) into whole seconds, so 53,000,000 ticks
        /// gives 5 s, which meets the 5-second limit.
        /// </summary>
        public void CheckGambleStateTooLong()
        {
            if (!isStartCheckGambelState)
            {
                isStartCheckGambelState = true;
                _checkGambleStateStartTime = System.DateTime.Now.Ticks;
            }

            long timeTicks = System.DateTime.Now.Ticks - _checkGambleStateStartTime;
            long timeSec = timeTicks / 10000000;

            // Nothing here resets the start time, so every call past the limit repeats these steps
            // until Init clears the flag.
            if (timeSec >= GambleDefine.WHR_GAMBLE_STATE_KICK_TIME_MIN)
            {
                SingletonBase<Player>.Instance.PlayerInfo.playerState = 0;
                SingletonBase<Player>.Instance.PlayerLobby.isNeedShowNoRankMsg = true;
                SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
            }
        }

        public virtual bool IsRankingActive()
        {
            return false;
        }

        public virtual void CheckOpenRankingShow()
        {

        }

        public virtual void ShowRankingWhenWHRClose()
        {

        }

        public virtual void ChooseHorseInfoTab()
        {
            _panelBet._horseInfoTabToggleCtrlObj.GetComponent<HorseInfoTabToggle>().ChooseThisTab(GambleDefine.HORSE_INFO_INDEX);
        }

        public virtual void CheckStopTooLongKick(bool pause)
        {

        }
    }
}
