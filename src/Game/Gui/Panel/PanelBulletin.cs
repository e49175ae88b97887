/*
 * Bulletin panel with tabbed pages. Each sub-title button is routed by its name to SwitchPage, and
 * enabling the panel picks a page from HasNewEvent. The close button hands control back to the
 * current scene's sub-scene switch.
 */
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;

namespace Game.Gui.Panel
{
    using UnityEngine;

    public class PanelBulletin : PanelBase
    {
        [SerializeField]
        public bool HasNewEvent { get; set; }

        [SerializeField]
        private GameObject[] BtnSubTitle;

        [SerializeField]
        private GameObject BtnClose;

        [SerializeField]
        private GameObject[] Page;


        protected override void OnPanelAwake()
        {
            // Handlers are attached once on awake. All sub-title buttons share OnPageBtnClick and
            // are told apart by name.
            UIEventListener.Get(BtnClose).onClick = OnCloseBtnClick;

            for (int i = 0; i < BtnSubTitle.Length; i++)
            {
                UIEventListener.Get(BtnSubTitle[i]).onClick = OnPageBtnClick;
            }

            // Reset on awake; a value set before the panel is enabled decides which page
            // OnPanelEnable requests.
            HasNewEvent = false;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            if (HasNewEvent)
            {
                SwitchPage(2);
            }
            else
            {
                SwitchPage(1);
            }
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        //---------------------------------------------

        private void SwitchPage(int _page)
        {
            // Only page 1 is mapped, and it activates Page[0] without deactivating other pages.
            // Any other number, including the 2 requested for new events, logs a warning and
            // changes nothing.
            switch (_page)
            {
                case 1:
                    Page[0].SetActive(true);
                    break;

                default:
                    TitanUtil.Log.Warn("Page({0}) is not exists.", _page);
                    break;
            }
        }

        //---------------------------------------------

        private void OnPageBtnClick(GameObject btn)
        {
            switch (btn.name)
            {
                case "Btn_PostGame":
                    SwitchPage(1);
                    break;

                case "Btn_PostEvent":
                    SwitchPage(2);
                    break;

                default:
                    TitanUtil.Log.Warn("btn({0}) is not available.", btn.name);
                    break;
            }
        }

        private void OnCloseBtnClick(GameObject btn)
        {
            // Closing goes through the scene with the key "bulletin" rather than hiding the panel
            // here.
            SceneManager.Instance.CurScene.Switch2SubScene("bulletin");
        }
    }
}
