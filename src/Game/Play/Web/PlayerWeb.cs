/*
 * Keeps the player's web login settings and Facebook permission flags, and sends a free-coin claim
 * when the app was launched through a custom URL. CheckPermission asks Facebook for the session's
 * permissions and sets a flag only when its name appears in the list. An error or a null list
 * leaves the flags as they were. TryGetFreeCoin initializes the URL helper and reads its p1
 * parameter. If that parameter is present, it sends the value as a number to the server through
 * the NetAgent singleton.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Net.NetCmd;
using TcpNet;

namespace Game.Play.Web
{
    public sealed class PlayerWeb
    {
        public PlayerWeb()
        {
            PatchURL = String.Empty;
            LanguageLocale = String.Empty;
            WebUid = String.Empty;
            WebType = 0;
            HasPublishActionPermission = false;
            HasPublishStreamPermission = false;
        }

        MHRAppCustomUrl _urlscheme;

        public delegate void FacebookEventDelegate();

        public string PatchURL { set; get; }
        public string LanguageLocale { set; get; }
        public int WebType { set; get; }
        public string WebUid { set; get; }

        public bool HasPublishActionPermission { private set; get; }
        public bool HasPublishStreamPermission { private set; get; }

        /// <summary>
        /// The URL helper is created on first access and reused afterwards, so each caller gets the
        /// same instance.
        /// </summary>
        public MHRAppCustomUrl AppUrl
        {
            get
            {
                if (_urlscheme == null)
                {
                    _urlscheme = new MHRAppCustomUrl();
                }
                return _urlscheme;
            }
        }

        public void CheckPermission()
        {
            // The callback runs when the reply arrives, so both flags read false until then. Code
            // in this class never sets them back to false.
            Facebook.instance.getSessionPermissionsOnServer((string error, List<string> result) =>
	        {
		        if (error != null)
		        {
		            return;
		        }

                if (result == null)
                {
                    return;
                }

                if (result.Contains("publish_actions"))
                {
                    HasPublishActionPermission = true;
                }
                    
                if (result.Contains("publish_stream"))
                {
                    HasPublishStreamPermission = true;
                }
                    
                Debug.Log("CheckPermission");
                Utils.logObject(result );
	        });
        }

        public FacebookEventDelegate onReauthorizationSucceededEvent;
        public void OnReauthorizationSucceededEvent()
        {
            if (onReauthorizationSucceededEvent != null)
            {
                onReauthorizationSucceededEvent();
            }
        }

        public void TryGetFreeCoin()
        {
            AppUrl.initialize();
            if (!AppUrl.isLaunchedByURL)
            {
                return;
            }

            string gift_id = AppUrl.GetParamByID("p1");
            if (gift_id == string.Empty)
            {
                return;
            }

            // A p1 that is not a decimal number within UInt32 range makes Convert.ToUInt32 throw.
            // The method then ends before anything is sent.
            UInt32 id = Convert.ToUInt32(gift_id);
            //请求领取
            var prt = new FlashRequestWithStr(NetSendCmd.CMD_FREECOIN);
            prt.writeDword(id);
            Core.Common.SingletonBase<NetAgent>.Instance.Send(prt.getPacketData());

            Debug.LogWarning("TryGetFreeCoin");
        }
    }
}
