/*
 * Popup about the WHR opening. Each enable starts a coroutine that only waits for all child sprite
 * atlases, and every update rewrites the status label from the nearest WHR data: a go-now message
 * when the state is Open, a wait message when it is Prepare, and otherwise a countdown to
 * whrStartTime. The go button acts only while the state is Open, and what it does depends on the
 * current scene and the auto-bet state. The close button switches the subscene named after this
 * popup.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Net.NetCmd;
using Game.Play;
using System;
using System.Collections;
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelWHROpenMsg : PanelBase
    {
		[SerializeField]
		private GameObject _btnClosePanel;
		[SerializeField]
		private GameObject _btnGoWHR;

        [SerializeField]
        private UILabel _labelGoMsg;

        /// <summary>
        /// Waits one frame at a time until every child UISprite has an atlas, and does nothing else
        /// once they are ready.
        /// </summary>
        private IEnumerator InitPanel()
        {
            //一次初始化
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }
        }

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
			UIEventListener.Get(_btnGoWHR).onClick = OnTryToGoWHR;
            
        }

        protected override void OnPanelStart()
        {

            
        }

        protected override void OnPanelEnable()
        {
            StartCoroutine(InitPanel());
            ShowWHROpenMsg();
        }

        protected override void OnPanelDisable()
        {

        }

        /// <summary>
        /// Runs every frame, so the countdown updates live.
        /// </summary>
        protected override void OnPanelUpdate()
        {
            ShowGoMsg();
        }

        protected override void OnPanelDestroy()
        {

        }

        private void ClosePanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("whr_open_msg");
        }

		private void OnTryToGoWHR(GameObject btnObj)
		{
			// Clicks have no effect unless the nearest WHR state is Open.
			if (SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == Play.Gamble.WHRState.Open)
			{
                if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "gamble")
                {
                    // In the gamble scene isNeedGoWHRNow is set unless offline auto-bet is
                    // running. The leave-game request is sent in either case.
                    if (SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState != Play.AutoBet.AutoBetState.OfflineAutoBet)
                    {                      
                        SingletonBase<Player>.Instance.PlayerGamble.isNeedGoWHRNow = true;
                    }
                    SingletonBase<Net.CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);     
                }
                else
                {
                    // Outside the gamble scene, offline auto-bet opens the offline_bet subscene,
                    // and otherwise a table entry request is sent.
                    if (SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState == Play.AutoBet.AutoBetState.OfflineAutoBet)
                    {
                        SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");                       
                    }
                    else
                    {
                        SingletonBase<Player>.Instance.PlayerLobby.SendEnterGameTableReq(1, 0);
                    }                    
                }
			}			
		}

        private void ShowWHROpenMsg()
        {

        }

        /// <summary>
        /// Rounds the target time to the nearest hour of the day. Now 10:20:00 with the target 3000
        /// s away: whole minutes ahead 50, hours ahead (50+20)/60 = 1, hour 11, minute remainder 10
        /// (not over 30), so the result is 11.
        /// </summary>
        private int GetHour(long ticksTime)
        {
            long nowTicks = DateTime.Now.Ticks;
            long subTimeSec = (ticksTime - nowTicks) / TimeSpan.TicksPerSecond;
            int subTime = (int)subTimeSec;

            int nowSec = DateTime.Now.Second;
            int nowMin = DateTime.Now.Minute;
            int nowHour = DateTime.Now.Hour;

            int subSec = (nowSec + subTime) / 60;
            int subMin = (subSec + nowMin) / 60;
            int subHour = subMin + nowHour;

            if ((subSec + nowMin) % 60 > 30)
                subHour += 1;

            // A single subtraction of 24 brings the hour back into 0..23 for targets less than 48
            // hours ahead.
            if (subHour >= 24)
                subHour -= 24;     
            return subHour;
        }

        /// <summary>
        /// Snaps the target's minute to 30 when it falls in 15..45 and to 0 otherwise. In the same
        /// example, minute 10 gives 0.
        /// </summary>
        private int GetMin(long ticksTime)
        {
            long nowTicks = DateTime.Now.Ticks;
            long subTimeSec = (ticksTime - nowTicks) / TimeSpan.TicksPerSecond;
            int subTime = (int)subTimeSec;

            int nowSec = DateTime.Now.Second;
            int nowMin = DateTime.Now.Minute;

            int subSec = (nowSec + subTime) / 60;
            int subMin = (subSec + nowMin) % 60;
            if (subMin >= 15 && subMin <= 45)
            {
                subMin = 30;
            }
            else
            {
                subMin = 0;
            }

            return subMin;
        }

        private void ShowGoMsg()
        {
            long ticksTime = SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().whrStartTime;
            
            long nowTicks = DateTime.Now.Ticks;
            if (SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == Play.Gamble.WHRState.Open)
            {
                _labelGoMsg.text = SysMsg.GetMsgText(SysMsgID.GoNow);
            }
            else if (SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == Play.Gamble.WHRState.Prepare)
            {
                _labelGoMsg.text = SysMsg.GetMsgText(SysMsgID.PLSWait);
            }
            else
            {

                // Whole seconds left split into hours, minutes and seconds, e.g. 3725 s gives 1 h
                // 2 min 5 s.
                long subTimeSec = (ticksTime - nowTicks) / TimeSpan.TicksPerSecond;
                int subTime = (int)subTimeSec;
                int senTime = subTime % 60;
                int minTime = ((subTime % 3600) / 60);
                int hourTime = subTime / 3600;

                _labelGoMsg.text = string.Format(SysMsg.GetMsgText(SysMsgID.LastTime), hourTime, minTime, senTime);
            }          
        }
    }
}
