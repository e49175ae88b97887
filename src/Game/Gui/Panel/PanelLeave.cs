/*
 * Asks the player to confirm leaving, and chooses what "yes" does from the scene that is current
 * when the panel is enabled. In the "gamble" or "happy_horse_racing_gamble" scene, "yes" sends a
 * try-leave-game action to the server and the text comes from the LeaveBetMsg entry. In any other
 * scene, "yes" quits the application and the text comes from LeaveMsg. "No" goes through the
 * scene's sub-scene switch with the key "leave".
 */
#region

using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Net;
using Game.Net.NetCmd;
using Game.Play;
using UnityEngine;

#endregion

namespace Game.Gui.Panel
{
    public class PanelLeave : PanelBase
    {
        //退出確認訊息

        [SerializeField]
        private GameObject _btnYes;

        [SerializeField]
        private GameObject _btnNo;

        [SerializeField]
        private UILabel _detailLabel;
        #region 生命週期方法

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
            // Init runs on every enable, not once in Awake, so the handler and text follow the
            // scene at the moment the panel opens.
            Init();
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelDestroy()
        {
        }
        #endregion

        #region 初始化

        private void Init()
        {
            // Assigning onClick replaces the delegate instead of adding to it, so running Init on
            // each enable never stacks handlers.
            UIEventListener.Get(_btnNo).onClick = OnBtnNoClick;
            // Only these two exact scene names take the bet branch; any other name, including a
            // differently cased one, falls to the quit branch.
            if (SingletonBase<SceneManager>.Instance.CurScene.SceneName == "gamble" ||
                SingletonBase<SceneManager>.Instance.CurScene.SceneName == "happy_horse_racing_gamble")
            {
                UIEventListener.Get(_btnYes).onClick = OnBtnYesClickToBack;
                var csvDetail =
                    SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LeaveBetMsg);
                _detailLabel.text = csvDetail;
            }
            else
            {
                UIEventListener.Get(_btnYes).onClick = OnBtnYesClickToQuit;
                var csvDetail =
                    SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.LeaveMsg);
                _detailLabel.text = csvDetail;}
        }

        private void OnBtnYesClickToQuit(GameObject btn)
        {
            Application.Quit();
        }

        private void OnBtnYesClickToBack(GameObject btn)
        {
            // Only sends the request with arguments 0 and 1; this handler does not close the panel
            // or change scene itself.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
        }

        private void OnBtnNoClick(GameObject btn)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("leave");
        }
        #endregion
    }
}
