/*
 * A singleton that sends general action requests over NetAgent's connection. RequestAction packs a
 * CMD_ACTION packet as a short type followed by two ints.
 */
using UnityEngine;

using Game.Core;
using Game.Core.Common;
using Game.Core.PushNotification;
using Game.Core.Data;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Core.Web;
using Game.Play;
using Game.Play.Rank;
using Game.Device;
using Game.Net;
using Game.Scene;
using TcpNet;

namespace Game.Net
{
    public sealed class CommonSendAgent : SingletonBase<CommonSendAgent>
    {
        private void Awake()
        { }

        private void Start()
        { }

        private void Update()
        { }

        #region network interface

        public bool IsNetConnected()
        {
            return SingletonBase<NetAgent>.Instance.IsConnected();
        }

        //一些會不限遊戲，大通用的訊息要求
        public void RequestAction(ushort type, int valueA, int valueB)
        {
            // When not connected, the request is dropped without error or queueing, and every
            // helper that calls this method is dropped the same way.
            if (IsNetConnected())
            {
                FlashRequestWithStr packetZone = new FlashRequestWithStr(NetCmd.NetSendCmd.CMD_ACTION);
                packetZone.writeShort(type);
                packetZone.writeInt(valueA);
                packetZone.writeInt(valueB);
                SingletonBase<NetAgent>.Instance.Send(packetZone);
            }
        }

        #endregion network interface
    }
}
