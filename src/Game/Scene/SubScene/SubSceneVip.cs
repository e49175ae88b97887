/*
 * Sub scene vip requests VIP info from the server and shows panel_vip once it arrives. Enabling
 * sends the request and starts WaitDataFromServer, which polls every 0.2 seconds while VipLevel is
 * -1. It then starts OnWaitDataFinish by name, which shows loading, calls LoadPanel each frame
 * until the panel exists, activates it and hides loading. Disabling stops both coroutines by name
 * and hides the panel.
 */
using UnityEngine;
using System.Collections;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Scene;
using Game.Core.Conf;
using Game.Core.Gui.Panel;
using Game.Play;
using Game.Net.NetCmd;

namespace Game.Scene.SubScene
{
    public class SubSceneVip : SceneBase
    {
        [SerializeField]
        Transform _anchor;


        protected override void OnSceneAwake()
        {
            SceneName = "vip";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            SendGetVipInfoCmd();
            // Started by name, so the
            // StopCoroutine("WaitDataFromServer") in OnSceneDisabled stops it.
            StartCoroutine("WaitDataFromServer");
        }

        protected override void OnSceneDisabled()
        {
            StopCoroutine("WaitDataFromServer");
            StopCoroutine("OnWaitDataFinish");

            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_vip"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_vip", false);
            }
        }

        protected override void OnSceneDestroy()
        {
            
        }

        protected override void OnScenePreload()
        {
        }

        protected override void OnSceneSwitched()
        {
        }

        #region Coroutine
        IEnumerator WaitDataFromServer()
        {
            // -1 means no data yet. The loop has no timeout, and no loading screen shows during
            // it.
            while (SingletonBase<Player>.Instance.PlayerVip.VipLevel == -1)
            {
                yield return new WaitForSeconds(0.2f);
            }

            StartCoroutine("OnWaitDataFinish");
        }

        IEnumerator OnWaitDataFinish()
        {
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);

            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_vip"))
            {
                // LoadPanel, unlike the LoadPanelAndActive used by the other sub scenes, is
                // followed by an explicit SetPanelActive once the panel exists.
                SingletonBase<PanelManager>.Instance.LoadPanel("panel_vip", _anchor);
                yield return null;
            }

            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_vip", true);
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
        }
        #endregion

        #region server
        private void SendGetVipInfoCmd()
        {
            // The packet carries the CMD_ACTION command, then ACT_TYPE_GET_VIP_INFO written as a
            // short, then two ints that are both 0.
            int param = 0;
            TcpNet.FlashRequestWithStr req = new
                TcpNet.FlashRequestWithStr(NetSendCmd.CMD_ACTION);
            req.writeShort(NetSendSubCmd.ACT_TYPE_GET_VIP_INFO);
            req.writeInt(param);
            req.writeInt(param);
            SingletonBase<NetAgent>.Instance.Send(req.getPacketData());
        }

        #endregion




    }
}
