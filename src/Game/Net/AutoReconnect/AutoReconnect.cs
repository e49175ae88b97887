/*
 * Holds reconnect state for the network layer. It tracks whether reconnecting is enabled or under
 * way, how many retries remain and the delay to use between them. It also keeps what is needed to
 * log in again: login mode, host, port, first packet, last table and game type. IsNeedReconnect
 * gates an attempt, DecreaseReconnectTimes counts one off, and IsRetryReconnectWhenLoginFail
 * decides from a login status code whether trying continues.
 */
using UnityEngine;

using TitanUtil;
using Game.Core;
using Game.Core.Common;
using Game.Core.PushNotification;
using Game.Core.Data;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Play;
using Game.Play.Rank;
using Game.Device;
using Game.Net;
using Game.Scene;
using Game.Table.Define;
using TcpNet;

namespace Game.Net.AutoReconnect
{
    public class AutoReconnect
    {
        /// <summary>
        /// These defaults are 3 seconds between attempts and 20 attempts; ReconnectEnable restores
        /// both.
        /// </summary>
        public const float DEFAULT_RECONNECT_PERIOD = 3.0f;
        public const int DEFAULT_RECONNECT_TIMES = 20;

        private bool _isReconnect = false;
        private bool _isReconnecting = false;
        private int _retryReconnectTimes = DEFAULT_RECONNECT_TIMES;
        private float _retryReconnectSec = DEFAULT_RECONNECT_PERIOD;
        private int _lastLoginMode = DefLoginType.LOGIN_WEB_TYPE_NONE;
        private bool _useFirstPktReconnect = true;

        private int _lastEnterGameType = 0;
        private string _recordHostIP = string.Empty;
        private int _recordHostPort = 0;
        private int _lastGameTableID = 0;
        private string _loginToken = string.Empty;
        private FlashRequestWithStr _firstPkt;

        public bool IsReconnectEnable
        {
            get { return _isReconnect; }
            set { _isReconnect = value; }
        }

        public bool IsReconnecting
        {
            get { return _isReconnecting; }
            set { _isReconnecting = value; }
        }

        public int RetryReconnectTimes
        {
            get { return _retryReconnectTimes; }
            set { _retryReconnectTimes = value; }
        }

        public float RetryReconnectSec
        {
            get { return _retryReconnectSec; }
            set { _retryReconnectSec = value; }
        }

        public int LastLoginMode
        {
            get { return _lastLoginMode; }
            set { _lastLoginMode = value; }
        }

        public bool UseFirstPktReconnect
        {
            get { return _useFirstPktReconnect; }
            set { _useFirstPktReconnect = value; }
        }

        public int LastGameTableID
        {
            get { return _lastGameTableID; }
            set { _lastGameTableID = value; }
        }

        public int LastEnterGameType
        {
            get { return _lastEnterGameType; }
            set { _lastEnterGameType = value; }
        }

        public string RecordHostIP
        {
            get { return _recordHostIP; }
            set { _recordHostIP = value; }
        }

        public int RecordHostPort
        {
            get { return _recordHostPort; }
            set { _recordHostPort = value; }
        }

        /// <summary>
        /// Restores the full retry budget, so a counter worn down to 15 goes back to 20. It also
        /// turns first-packet reconnecting back on after IsRetryReconnectWhenLoginFail turned it
        /// off.
        /// </summary>
        public void ReconnectEnable()
        {
            IsReconnectEnable = true;
            UseFirstPktReconnect = true;
            RetryReconnectSec = AutoReconnect.DEFAULT_RECONNECT_PERIOD;
            RetryReconnectTimes = DEFAULT_RECONNECT_TIMES;
        }

        /// <summary>
        /// Also resets LastEnterGameType to the lobby, but leaves host, port, first packet and
        /// retry count as they are.
        /// </summary>
        public void ReconnectDisable()
        {
            IsReconnectEnable = false;
            LastEnterGameType = TableTypeDefine.LOBBY;
        }

        public FlashRequestWithStr FirstPkt
        {
            get { return _firstPkt; }
            set { _firstPkt = value; }
        }

        /// <summary>
        /// When the count reaches 0, this call also switches reconnecting off, so ReconnectEnable
        /// is needed before any later retry. Starting from 20, after 20 DecreaseReconnectTimes
        /// calls the count is 0 and the next check returns false. An attempt already in progress
        /// returns false but stays enabled.
        /// </summary>
        public bool IsNeedReconnect()
        {
            if (!IsReconnectEnable)
                return false;

            if (RetryReconnectTimes == 0)
            {
                IsReconnectEnable = false;
                return false;
            }

            if (IsReconnecting)
                return false;

            return true;
        }

        public void DecreaseReconnectTimes()
        {
            if (RetryReconnectTimes > 0)
                RetryReconnectTimes--;
        }

        /// <summary>
        /// ok and bad_atitude keep retrying unchanged. pwd_err, acc_dismatch and version_old keep
        /// retrying but stop reuse of the first packet. Any other code disables reconnecting and
        /// returns false.
        /// </summary>
        public bool IsRetryReconnectWhenLoginFail(int ack)
        {
            switch (ack)
            {
                case (int)EnumLoginChkStatus.ok:
                case (int)EnumLoginChkStatus.bad_atitude:
                    return true;
                case (int)EnumLoginChkStatus.pwd_err:
                case (int)EnumLoginChkStatus.acc_dismatch:
                case (int)EnumLoginChkStatus.version_old:
                    UseFirstPktReconnect = false;
                    return true;
                default:
                    IsReconnectEnable = false;
                    return false;
            }
        }

        /// <summary>
        /// Passing false leaves the enable flag as it was; this method never turns reconnecting on.
        /// </summary>
        public void RecordLoginMode(int loginMode, bool isReconnectDisable)
        {
            LastLoginMode = loginMode;

            if (isReconnectDisable)
                IsReconnectEnable = false;
        }

        public void RecordLoignHost(string ip, int port)
        {
            _recordHostIP = ip;
            _recordHostPort = port;
        }

        /// <summary>
        /// Only the game type, host and port are reset; FirstPkt, login mode and retry count are
        /// kept.
        /// </summary>
        public void ClearData()
        {
            LastEnterGameType = TableTypeDefine.LOBBY;
            RecordHostIP = string.Empty;
            RecordHostPort = 0;
        }
    }
}
