/*
 * Switches between the friend, world and daily world ranking pages under a row of title buttons.
 * Each enable shows the first page, and each title click first sends a rank switch action to
 * PlayerRank and then shows the matching page. The selected title is raised to posBtnOn.y and the
 * others lowered to posBtnOff.y. The third page and its title are hidden when daily rank is turned
 * off.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Play;
using Game.Play.Gamble;
using Game.Play.Friend;
using Game.Play.Rank;
using Game.Core.Gui.Panel;
using Game.Core.Extension;
using Game.Core.Scene;
using Game.Core.Util;

namespace Game.Gui.Panel
{
    public class PanelRanking : PanelBase
    {
        /// <summary>
        /// When false, index 2 of _pages and _btnTitle is hidden on each page change.
        /// </summary>
        [SerializeField]
        private bool _enableDailyRank;
		[SerializeField]
        private GameObject[] _btnTitle;
        [SerializeField]
        private GameObject[] _pages;
        [SerializeField]
        private GameObject _btnClose;

		[SerializeField]
		private UISprite[] _btnTitleBgs;
		private static System.Collections.Generic.Dictionary<string, int> rv;

		/// <summary>
		/// Only the y components are used, as the raised and lowered title heights.
		/// </summary>
		Vector3 posBtnOn = new Vector3 (0f,353f,0f);
		Vector3 posBtnOff = new Vector3(0,338f,0f);

        protected override void OnPanelAwake()
        {
            for (int i = 0; i < _btnTitle.Length; i++)
            {
                UIEventListener.Get(_btnTitle[i]).onClick = OnTopTitleBtnClick;
            }
            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
        }

        protected override void OnPanelStart()
        {

        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {
            // Shows page 0 without sending a switch action, unlike clicking the friend title.
            Change2Page(0);
        }

        protected override void OnPanelDisable()
        {
            // Clears PlayerRank's panel update callback when the panel is hidden.
            Player.Instance.PlayerRank.onUpdatePanel = null;
        }

        protected override void OnPanelDestroy()
        {
            
        }

        private void Change2Page(int page)
        {
            // _btnTitle must have at least as many entries as _pages, since both are indexed with
            // the same i.
            for (int i = 0; i < _pages.Length; i++)
            {
                if (i == page)
                {
                    _pages[i].SetActive(true);
					_btnTitle[i].transform.localPosition = new Vector3(  _btnTitle[i].transform.localPosition.x,  posBtnOn.y,0);
                }
                else if (i == 2 && !_enableDailyRank)
                {
                    // This branch is tested after the selected case, so Change2Page(2) still shows
                    // the daily page even when daily rank is off.
                    _pages[i].SetActive(false);
                    _btnTitle[i].SetActive(false);
                }
                else
                {
					_btnTitle[i].SetActive(true);
					_pages[i].SetActive(false);
					_btnTitle[i].transform.localPosition = new Vector3(  _btnTitle[i].transform.localPosition.x,  posBtnOff.y,0);
                }
            }
        }

        private void OnTopTitleBtnClick(GameObject btn)
        {
            // Dispatches on the clicked GameObject's name; a name outside these three does
            // nothing.
            switch (btn.name)
            {  
                case "Btn_FriendRank":
                    Player.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_SWITCH, PlayerRank.RANK_TYPE_FRIEND);
                    Change2Page(0);
                    break;
                case "Btn_WorldRank":
                    Player.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_SWITCH, PlayerRank.RANK_TYPE_WORLD);
                    Change2Page(1);
                    break;
                case "Btn_DailyRank":
                    Player.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_SWITCH, PlayerRank.RANK_TYPE_DAILY_WORLD);
                    Change2Page(2);
                    break;
            }
        }

        private void OnBtnCloseClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("ranking");
            // After the sub-scene switch, PlayerPayment checks whether to show its PLH panel.
            Game.Core.Common.SingletonBase<Player>.Instance.PlayerPayment.CheckShowPLHPanel();
        }

    }
}
