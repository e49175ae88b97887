/*
 * Friend panel with three tabs. Tab buttons are routed by name to Change2Page, and enabling the
 * panel always opens the first tab. Closing switches the scene's "friend" sub-scene and then asks
 * the player's payment object whether to show its panel.
 */
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;

namespace Game.Gui.Panel
{
    using UnityEngine;

    public class PanelFriend : PanelBase
    {
        [SerializeField]
        private GameObject btn_title_1;

        [SerializeField]
        private GameObject btn_title_2;

        [SerializeField]
        private GameObject btn_title_3;

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UISprite[] btn_title_bgs;

        /// <summary>
        /// Parallel to btn_title_bgs: index i is both the page and its tab background, so
        /// btn_title_bgs needs at least as many entries as Pages.
        /// </summary>
        public GameObject[] Pages;

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(btn_title_1).onClick = OnTopTitleBtnClick;
            UIEventListener.Get(btn_title_2).onClick = OnTopTitleBtnClick;
            UIEventListener.Get(btn_title_3).onClick = OnTopTitleBtnClick;
            UIEventListener.Get(btn_close).onClick = OnBtnCloseClick;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            Change2Page(0);
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        private void Change2Page(int page)
        {
            // Leaves at most one page active: the chosen tab gets sprite "btnbg_tab1" and the
            // others get "btnbg_tab2". A page number outside the range deactivates every page.
            for (int i = 0; i < Pages.Length; i++)
            {
                if (i == page)
                {
                    Pages[i].SetActive(true);
                    btn_title_bgs[i].spriteName = "btnbg_tab1";
                }
                else
                {
                    Pages[i].SetActive(false);
                    btn_title_bgs[i].spriteName = "btnbg_tab2";
                }
            }
        }

        private void OnTopTitleBtnClick(GameObject btn)
        {
            // Button names not listed here are ignored without a warning.
            switch (btn.name)
            {
                case "Btn_Left_MyFriends":
                    Change2Page(0);
                    break;

                case "Btn_Left_Gift":
                    Change2Page(1);
                    break;

                case "Btn_Left_Friendadd":
                    Change2Page(2);
                    break;
            }
        }

        private void OnBtnCloseClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("friend");
            // Runs after the sub-scene switch has been requested.
            SingletonBase<Play.Player>.Instance.PlayerPayment.CheckShowPLHPanel();
        }
    }
}
