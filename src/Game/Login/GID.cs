/*
 * Turns a successful web login reply of type LOGIN_TYPE_GID into a TCP connection to the game
 * server. HandlerLoginProc dispatches on the ack string. OK goes to ParseDataAndLoginServer, which
 * stores account and web settings on the Player and push-notification singletons and extracts uid,
 * password, auth code, host and port. HandledLoginServer then builds the first validation packet,
 * saves the account as the most recent entry and connects through NetAgent, recording mode, host
 * and packet on AutoReconnect. Every other handled ack hides the loading indicator and calls the
 * matching WebManager handler.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using TcpNet;
using Game.Net;
using Game.Net.NetCmd;
using Game.Play;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Scene;
using Game.Device;
using Game.Core.PushNotification;
using Game.Core.Data;
using Game.Core.Web;
using Game.Web;
using Game.Account;
using Boomlagoon.JSON;
using Game.Scene;
using TitanUtil;

namespace Game.Login
{
    public sealed class GID : ILoginBehavior
    {
        private static Dictionary<string, int> sb = new Dictionary<string, int>()
						{ {"ok", (int)EnumWebLoginInterErr.ok},
							{"update", (int)EnumWebLoginInterErr.update},
							{"maintenance", (int)EnumWebLoginInterErr.maint},
							{"encrypt_err", (int)EnumWebLoginInterErr.encrypt_error},
							{"bind_error", (int)EnumWebLoginInterErr.bind_error} };

        public GID()
        {

        }

        /// <summary>
        /// Keeps the saved list most-recent-first. If the head already has this uid and password,
        /// it returns without saving. Otherwise it removes the first entry with the same uid,
        /// inserts the new one at index 0 and saves. Example: [A,B,C] with a login as C becomes
        /// [C,A,B]. A login as A with an unchanged password leaves [A,B,C] unsaved.
        /// </summary>
        private void SaveAccInfo(string loginWebUid, string loginWebPwd)
        {
            Game.Account.Define.AccInfoStruct accInfo;
            AccContainer datacontainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();
            accInfo.loginToken = string.Empty;
            accInfo.loginWebUid = loginWebUid;
            accInfo.loginWebPwd = loginWebPwd;
            // WebType and InGameAccount come from the Player singleton, so they must be set before
            // this runs; ParseDataAndLoginServer does that first.
            accInfo.loginWebType = SingletonBase<Player>.Instance.PlayerWeb.WebType;
            accInfo.inGameAccount = SingletonBase<Player>.Instance.PlayerAcc.InGameAccount;

            if (datacontainer.AccInfoList.Count != 0)
            {
                if (datacontainer.AccInfoList[0].loginWebUid == loginWebUid)
                {
                    if (datacontainer.AccInfoList[0].loginWebPwd == loginWebPwd)
                        return;
                }

                foreach (var element in datacontainer.AccInfoList)
                {
                    if (element.loginWebUid == accInfo.loginWebUid)
                    {
                        datacontainer.AccInfoList.Remove(element);
                        // The break ends the loop right after Remove, before the enumerator can
                        // advance over the modified list.
                        break;
                    }
                }
            }

            datacontainer.AccInfoList.Insert(0, accInfo);
            datacontainer.save();
        }

        private void HandledLoginServer(string loginWebUid, string loginWebPwd,
            string authcode, string ip, int port)
        {
            int NationID = -1;
            int AreaID = -1;
            int preCode = -1;
            int deviceType = GameDevice.GetLoginDeviceType();

            // The write order fixes the packet layout: a short, the uid, a version string, the
            // auth code, two zero bytes, three ints and the device type as a short. Reordering
            // these calls changes the bytes sent.
            FlashRequestWithStr firstPkt = new FlashRequestWithStr(NetSendCmd.CMD_VALIDLOGIN_GAMESVR);
            firstPkt.writeShort(2);
            firstPkt.writeString(loginWebUid);
            firstPkt.writeString("1.0.0.0");
            firstPkt.writeString(authcode);
            firstPkt.writeByte(0);
            firstPkt.writeByte(0);
            firstPkt.writeInt(NationID);
            firstPkt.writeInt(AreaID);
            firstPkt.writeInt(preCode);
            firstPkt.writeShort(deviceType);

            // The account is saved before the connection attempt, so it is stored even when
            // Connect returns false.
            SaveAccInfo(loginWebUid, loginWebPwd);

            // Only on success are the mode, host and first packet kept for reconnecting. Passing
            // true to RecordLoginMode also sets IsReconnectEnable to false.
            if (SingletonBase<NetAgent>.Instance.Connect(ip, port, firstPkt))
            {
                SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoginMode(SingletonBase<Player>.Instance.PlayerWeb.WebType, true);
                SingletonBase<NetAgent>.Instance.AutoReconnect.RecordLoignHost(ip, port);
                SingletonBase<NetAgent>.Instance.AutoReconnect.FirstPkt = firstPkt;
            }
        }

        private void ParseDataAndLoginServer(JSONObject jsonData)
        {
            string loginWebUid = jsonData.GetString("szWebLoginUID");
            string authcode = jsonData.GetString(ServerWebInfo.INFO_AUTHCODE);
            string ip = jsonData.GetString("data");
            // The host comes from "data" and the port from "data2", whose number is cast to int.
            int port = (int)jsonData.GetNumber("data2");
            string loginwebpwd = jsonData.GetString(ServerWebInfo.INFO_PWD);

            SingletonBase<PushNotificationManager>.Instance.GcmProjectID = jsonData.GetString(ServerWebInfo.INFO_GCM_PROJECT_ID);
            SingletonBase<Player>.Instance.PlayerAcc.InGameAccount = (int)jsonData.GetNumber("llAccount");
            SingletonBase<Player>.Instance.PlayerWeb.LanguageLocale = jsonData.GetString(ServerWebInfo.INFO_LANGUAGE_LOCALE);
            SingletonBase<Player>.Instance.PlayerWeb.WebType = DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC;

            HandledLoginServer(loginWebUid, loginwebpwd, authcode, ip, port);
        }

        public void SendLogin(string strToken = "")
        {
        }

        /// <summary>
        /// A protocol id other than LOGIN_TYPE_GID is logged as an error. An ack matching none of
        /// the five cases is ignored.
        /// </summary>
        public void HandlerLoginProc(string strData)
        {
            JSONObject json = JSONObject.Parse(strData);
            int realMsgID = (int)json.GetNumber(ReplyID.PROTOCOL);

            if (realMsgID == LoginDefineRecvd.LOGIN_TYPE_GID)
            {
                switch (json.GetString(WebAckDefine.ACK))
                {
                    case WebAckDefine.ACK_OK:
                        ParseDataAndLoginServer(json);
                        break;
                    case WebAckDefine.ACK_UPDATAE:
                        SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                        SingletonBase<WebManager>.Instance.OnOldVersion();

                        break;
                    case WebAckDefine.ACK_MAINTEN:
                        SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                        SingletonBase<WebManager>.Instance.OnSvrMaintenance();

                        break;
                    case WebAckDefine.ACK_ENCRYPT_ERR:
                        SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                        SingletonBase<WebManager>.Instance.OnGIDEncryptError();
                        break;
                    case WebAckDefine.ACK_BIND_ERR:
                        SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                        SingletonBase<WebManager>.Instance.OnBindError();
                        break;
                }
            }
            else
                Log.Error("system fail: received protocol({0}) failure ", realMsgID);
        }

        public void LoginServer(ArrayList parm)
        {
            // The argument list is passed through unchanged to GetLoginInfo, which runs as a
            // coroutine on the WebManager singleton.
            SingletonBase<WebManager>.Instance.StartCoroutine
                (SingletonBase<WebManager>.Instance.GetLoginInfo(parm));
        }
    }
}
