/*
 * Sends a token-based web login and applies the server's reply. SendLogin uses a supplied token,
 * or first fetches one with a GET_TOKEN_REQ request polled in a coroutine on WebManager. Both
 * paths meet in PrepareLoginInfo, which encodes the token, a language code, the device type and
 * the client version as flat JSON, formats them into WebManager.WebPath and starts
 * WebManager.GetLoginInfo. HandlerLoginProc parses the LOGIN_REP reply, copies account and web
 * settings into the Player and push-notification singletons, saves the account as the newest
 * stored entry and moves the login scene on.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;

using Boomlagoon.JSON;
using LitJson;
using Game.Core;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Core.Data;
using Game.Core.Web;
using Game.Web;
using Game.Conf;
using Game.Account;
using Game.Device;
using Game.Play;
using Game.Scene;
using TitanUtil;

namespace Game.Login
{
    public class Frontend : ILoginBehavior
    {
        public Frontend()
        {

        }

        /// <summary>
        /// WebPath is used as a format string: placeholder 0 receives the request id and
        /// placeholder 1 the JSON text. GetFrontendToken uses the same template for the token
        /// request.
        /// </summary>
        private void PrepareLoginInfo(WebManager webMgr, string strToken)
        {
            // ネストを使用しない、LitJsonを使用する
            JsonData jsonData = new JsonData();
            jsonData[EnumMobileLoginToken.token.ToString()] = strToken;
            string strLanguage = UnityEngine.Application.systemLanguage.ToString();
            // Any system language whose enum name starts with "Chinese" in any letter case, such
            // as ChineseTraditional or ChineseSimplified, is sent as zh_TW. Every other language,
            // Japanese included, is sent as en_US.
            if (strLanguage.StartsWith("Chinese", StringComparison.OrdinalIgnoreCase))
                strLanguage = "zh_TW";
            else
                strLanguage = "en_US";
            jsonData[EnumMobileLoginToken.languagelocale.ToString()] = strLanguage;
            jsonData[EnumMobileLoginToken.mobile.ToString()] = GameDevice.GetLoginDeviceType();
            jsonData[EnumMobileLoginToken.game_client_version.ToString()] = ConfigVersion.Version;

            string jsonParam = jsonData.ToJson();
            string strFrontEnd = string.Format(webMgr.WebPath, FrontendLoginDefine.LOGIN_REQ, jsonParam);
            // The list carries the full URL at index 0 and the request id at index 1, and
            // GetLoginInfo receives it in that order.
            ArrayList parm = new ArrayList();
            parm.Add(strFrontEnd);
            parm.Add(FrontendLoginDefine.LOGIN_REQ);
            webMgr.StartCoroutine(webMgr.GetLoginInfo(parm));
        }

        private IEnumerator GetFrontendToken(WebManager webMgr)
        {
            // The token request puts the literal "0" in the second placeholder instead of JSON.
            string strWebPath = string.Format(webMgr.WebPath, FrontendLoginDefine.GET_TOKEN_REQ, "0");

            WWW www = new WWW(strWebPath);
            while (!www.isDone)
                yield return null;
            // A transport error and an unparsable body end the same way: the loading indicator is
            // hidden and WebManager is told the connection timed out.
            if (!string.IsNullOrEmpty(www.error))
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);

                webMgr.OnConnectWebTimeOut();
            }
            else
            {
                JSONObject json = JSONObject.Parse(www.text);
                if (json == null)
                {
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
                    webMgr.OnConnectWebTimeOut();
                    yield break;
                }
                // The protocol number is read as a number and cast to int. Only GET_TOKEN_REP goes
                // on to the login request; any other id is only logged.
                int protocol = (int)json.GetNumber(ReplyID.PROTOCOL);
                switch (protocol)
                {
                    case FrontendLoginDefine.GET_TOKEN_REP:
                        PrepareLoginInfo(webMgr, json.GetString("qpKey"));
                        break;
                    default:
                        Log.Error("unknown reply ID({0})", protocol);
                        break;
                }
            }
            yield return null;
        }

        public void LoginServer(ArrayList parm)
        {

        }

        /// <summary>
        /// A null or empty token, including the default, makes the client fetch a token from the
        /// server first. Otherwise the login request is sent at once.
        /// </summary>
        public void SendLogin(string strToken = "")
        {
            if (string.IsNullOrEmpty(strToken))
                SingletonBase<WebManager>.Instance.StartCoroutine(GetFrontendToken(SingletonBase<WebManager>.Instance));
            else
                PrepareLoginInfo(SingletonBase<WebManager>.Instance, strToken);
        }

        /// <summary>
        /// Acts only on LOGIN_REP with an OK ack; any other protocol id or ack changes no state.
        /// </summary>
        public void HandlerLoginProc(string strData)
        {
            JSONObject json = JSONObject.Parse(strData);
            var realMsgID = (int)json.GetNumber(ReplyID.PROTOCOL);

            switch (realMsgID)
            {
                case FrontendLoginDefine.LOGIN_REP:
                    var ack = json.GetString(WebAckDefine.ACK);
                    if (ack.Equals(WebAckDefine.ACK_OK))
                    {
                        SingletonBase<Player>.Instance.PlayerAcc.InGameAccount = (int)json.GetNumber("nAccount");
                        SingletonBase<Game.Core.PushNotification.PushNotificationManager>.Instance.GcmProjectID = json.GetString(ServerWebInfo.INFO_GCM_PROJECT_ID);
                        SingletonBase<Player>.Instance.PlayerWeb.LanguageLocale = json.GetString(ServerWebInfo.INFO_LANGUAGE_LOCALE);
                        SingletonBase<Player>.Instance.PlayerWeb.PatchURL = json.GetString(ServerWebInfo.INFO_PATCH_URL);
                        SingletonBase<Player>.Instance.PlayerWeb.WebType = DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC;

                        // The new record has an empty token and is inserted at index 0 without
                        // checking for an existing entry with the same uid. It is then saved.
                        Game.Account.Define.AccInfoStruct accInfo = new Game.Account.Define.AccInfoStruct();
                        accInfo.loginToken = string.Empty;
                        accInfo.loginWebUid = json.GetString("szGID");
                        accInfo.loginWebPwd = json.GetString(ServerWebInfo.INFO_PWD);
                        accInfo.loginWebType = DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC;
                        accInfo.inGameAccount = (int)json.GetNumber("nAccount");

                        AccContainer datacontainer = SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>();

                        datacontainer.AccInfoList.Insert(0, accInfo);
                        datacontainer.save();

                        // The scene switches only when the current scene is a SceneLogin that is
                        // active and enabled.
                        SceneLogin login = SingletonBase<SceneManager>.Instance.CurScene as SceneLogin;
                        if (login.isActiveAndEnabled)
                            login.Switch2AccountRecordSubScene();
                    }
                    break;
            }
        }
    }
}
