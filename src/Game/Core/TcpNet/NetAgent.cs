/*
 * NetAgent keeps a single TCP socket to the game server as a singleton component and passes socket
 * events to one registered receiver. Connect builds the socket with its encrypt and decrypt
 * objects and stores the first packet, which onFirstPacket sends once the server's first packet
 * arrives; until then Send drops every other request. Update pumps the socket after onConnected,
 * and a null socket or a failed Run sends control into onClose. FixedUpdate drives a heartbeat
 * that sends request 30 and drops the link when RecLifePacket stops resetting its counter. The
 * reconnect coroutines wait three seconds and then either reconnect with the stored first packet
 * or repeat the last web login.
 */
namespace Game.Core.TcpNet
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using global::TcpNet;
    using TitanUtil;
    using Game.Core.Common;
    using Game.Core.Conf;
    using Game.Core.Web;
    using Game.Core.Data;
    using Game.Account;
	using Game.Core.Scene;
	using Game.Common;
	using Game.Core.Net;
	using Game.Net.AutoReconnect;

    public class NetAgent : SingletonBase<NetAgent>, INetEvent
    {
		/// <summary>
		/// Both limits count FixedUpdate calls, not seconds; the timeout is six send periods, so
		/// about six heartbeats can go unanswered before the link is dropped.
		/// </summary>
		private const int LIFE_PACKET_SEND_TIME = 250;
		private const int LIFE_PACKET_TIMEOUT = 250 * 6;
		
		/// <summary>
		/// Only read through GetNetVersion.
		/// </summary>
		private static int _netVersion = 4;
		private AutoReconnect _autoReconnect = null;
		public AutoReconnect AutoReconnect
		{
			get { return _autoReconnect; }
			// The setter discards any value, so the field is set only in Awake.
			private set { }
		}
		
		private bool _isClientDriveDisconnect = false;             //true : 主动断开      false : 服务器驱动的断开
		/// <summary>
		/// Sent by onFirstPacket, and it is the only request Send lets through before
		/// _firstPktRecvd is true.
		/// </summary>
		private FlashRequestWithStr _firstPkt = null;
		private FlashSocket _flashSocket = null;
		private bool _firstPktRecvd = false;
		private NetReceiverBase _callbackNetReceiver = null;
		
		/// <summary>
		/// Ticks since the last heartbeat reply; RecLifePacket resets it and the heartbeat handler
		/// compares it with LIFE_PACKET_TIMEOUT.
		/// </summary>
		private int _lifeTimeCount = 0;
		private int _lifeSendTime = 0;
		/// <summary>
		/// Set by onConnected and cleared in onClose; it gates both socket pumping in Update and
		/// the heartbeat.
		/// </summary>
		private bool _startRevcdPkt = false;
		
		/// <summary>
		/// Public flags that onClose reads to choose between the server-close, GM-kick and normal
		/// close paths.
		/// </summary>
		public bool isServerCloseKick = false;
		public bool kickToLogin = false;
		public bool isGMKick = false;
        public NetAgent()
        {
        }

		/// <summary>
		/// Forcing the counter to the limit makes the next FixedUpdate take the timeout branch.
		/// </summary>
		public void TestSetLiftPktOverflow()
		{
			this._lifeTimeCount = LIFE_PACKET_TIMEOUT;
		}
		
		private void HandledSendLifePacketHandler()
		{
			if(false == _startRevcdPkt)
			{
				return;
			}
			// The send counter resets to 0 when it reaches the limit, so this test holds on every
			// tick: ticks 1 to 249 only count, and tick 250 sends request 30 and restarts the
			// count.
			if(_lifeSendTime < LIFE_PACKET_SEND_TIME)
			{
				_lifeSendTime++;
				if (_lifeSendTime >= LIFE_PACKET_SEND_TIME)
				{
					FlashRequestWithStr msg = new FlashRequestWithStr(30U);
					this.Send(msg);
					_lifeSendTime = 0;
				}
			}
			
			// After 1500 ticks without RecLifePacket the next tick enables reconnect and closes
			// the socket as server-driven; the next Update then finds no socket and runs onClose.
			if (_lifeTimeCount < LIFE_PACKET_TIMEOUT)
			{
				_lifeTimeCount++;
			}
			else
			{			
				// 重连开关
				if (false == this.AutoReconnect.IsReconnectEnable)
				{
					this.AutoReconnect.ReconnectEnable();
				}
				this.Disconnect(false);
				_lifeTimeCount = 0;
			}	
		}

        private IEnumerator CheckNetWorkEnumerator()
        {
			// Probes the patch host over HTTP to tell a lost network apart from a lost server.
			string url = ConfigManager.Instance.GetConfigPatchInstance().PatchHost;
			
            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.NoNetWork, 0, delegate() { SwitchSceneLogin(); });
                yield break;
            }

            // If the host answers, a reconnect with tries left shows a countdown message and
            // starts the reconnect coroutine; when reconnect is disabled, the player is sent to
            // login instead.
            if (NetAgent.Instance.AutoReconnect != null && NetAgent.Instance.AutoReconnect.IsNeedReconnect())
            {
                int reConnectNum = NetAgent.Instance.AutoReconnect.RetryReconnectTimes;
                SceneManager.Instance.ShowInfoMsgWithoutBtn(SysMsgID.ConnectFailReConnecting, 2, null, reConnectNum);
                NetAgent.Instance.StartReconnectServerProc();
            }
            else if (NetAgent.Instance.AutoReconnect != null && NetAgent.Instance.AutoReconnect.IsReconnectEnable == false)
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.SvrConnectedInterrupt, 0, delegate() { SwitchSceneLogin(); });
            }

            yield break;
        }

        public void DetectNetWorkBehavior()
        {
            StartCoroutine(CheckNetWorkEnumerator());
        }

        public void StartReconnectServerProc()
        {
            StartCoroutine(ReconnectCoroutine());
        }

        private IEnumerator ReconnectCoroutine()
        {
            // IsReconnecting stays true during the three-second wait, which counts down by frame
            // time.
            AutoReconnect.IsReconnecting = true;
            AutoReconnect.RetryReconnectSec = 3;

            while (AutoReconnect.RetryReconnectSec > 0)
            {
                yield return null;
                AutoReconnect.RetryReconnectSec -= Time.deltaTime;
            }

            AutoReconnect.IsReconnecting = false;

            // Rechecked after the wait, and one try is used up before the attempt is made.
            if (AutoReconnect.IsNeedReconnect())
            {
                AutoReconnect.DecreaseReconnectTimes();
                ReconnectServer();
            }

            yield break;

        }

        private void SwitchSceneLogin()
        {
            SceneManager.Instance.SwitchScene("login", true);
        }

        // 重连登陆失败
        private void HandledReconnectFailedProc()
        {
            AutoReconnect.ReconnectDisable();
        }
        // 重连服务器
        private void ReconnectServer()
        {
            //失败进行重连       
            if (AutoReconnect.UseFirstPktReconnect)
            {
                if (false == Connect(AutoReconnect.RecordHostIP, AutoReconnect.RecordHostPort, AutoReconnect.FirstPkt))
                {
                    Log.Error("reconnect server connect failure!!!!");
                    HandledReconnectFailedProc();
                }
            }
            else
            {
                // Otherwise the last web login is repeated with the stored credentials; an unknown
                // login mode disables reconnect.
                AccContainer accContainer = DataContainerManager.Instance.GetDataContainer<AccContainer>();
                switch (AutoReconnect.LastLoginMode)
                {
                    //登陆账号
                    case DefLoginType.LOGIN_WEB_TYPE_CONSOLE:
                        WebManager.Instance.LoginFromAcc(accContainer.LoginAccParam);
                        break;
                    //facebook登陆
                    case DefLoginType.LOGIN_WEB_TYPE_FACEBOOK:
                        WebManager.Instance.LoginFromFB(accContainer.LoginFBToken);
                        break;
                    //游客登陆
                    case DefLoginType.LOGIN_WEB_TYPE_EXTERNAL_ACC:
                        WebManager.Instance.LoginFromGID(accContainer.LoginGIDParam);
                        break;
                    default:
                        HandledReconnectFailedProc();
                        break;
                }
            }
        }

        #region INetEvent 实现 --------------------

        public virtual void onConnected()
        {
            // From here on Update pumps the socket and FixedUpdate counts heartbeats.
            _startRevcdPkt = true;
        }
        public virtual void onFirstPacket()
        {
            // Set before sending so that every later Send is let through.
            _firstPktRecvd = true;

            if (null != _firstPkt)
            {
                Send(_firstPkt);
                if (null != _callbackNetReceiver)
                {
                    _callbackNetReceiver.OnSvrConnectSuccess();
                }
            }
            else
            {
                Log.Error("[NetAgent] : firt pkt data is null.");

                // Without a stored first packet the session cannot log in, so the link is dropped.
                Disconnect(false);
            }
        }

        public virtual void onClose()
        {
            // kickToLogin is cleared once it is used, so the switch to the maintenance scene
            // happens only once.
            if (isServerCloseKick == true)
            {
                //停服踢回维护界面
                if (kickToLogin == true)
                {  
                    kickToLogin = false;
                    SceneManager.Instance.SwitchScene("maintenance", true);
                    SceneManager.Instance.ShowInfoMsg(SysMsgID.ServerClose, 0, null);
                }

                return;
            }

            if (isGMKick == true)
            {
                if (kickToLogin == false)
                {
                    kickToLogin = false;
                }

                // The socket goes, so that the log-in after the kick can connect again.
                _startRevcdPkt = false;
                Disconnect(false);
                return;
            }

            // On a normal close, pumping stops and the receiver learns whether the client caused
            // the close; a server-driven close also closes the socket.
            _startRevcdPkt = false;
            if (null != _callbackNetReceiver)
            {
                _callbackNetReceiver.OnSvrConnectClose(_isClientDriveDisconnect);
            }

            if (!_isClientDriveDisconnect)
            {
                //服务器驱动的断开，需要交由上层确认是否服务器意愿断开
                Disconnect(_isClientDriveDisconnect);
            }

            // Reset so that the next close counts as server-driven unless Disconnect(true) says
            // otherwise.
            _isClientDriveDisconnect = false;
            _flashSocket = null;
        }
        public virtual void onError(string errMsg)
        {
            if (null != _callbackNetReceiver)
            {
                _callbackNetReceiver.OnSvrConnectError(errMsg);
            }
        }
        public virtual void onData(FlashResponseBase r)
        {
            if (null != _callbackNetReceiver)
            {
				// Routed by the response's prt field.
				_callbackNetReceiver.OnSvrNetEvent(r.prt, r);
            }
        }
        #endregion

        void Awake()
        {
            // Created here, before any coroutine or heartbeat timeout can use it.
            _autoReconnect = new AutoReconnect();
        }




        void Update()
        {
			if (false == _startRevcdPkt)
            {
                return;
            }
            UpdateSocket();
        }
        void FixedUpdate()
        {	
			HandledSendLifePacketHandler();
		}
		
		/// <summary>
		/// If this isn't called within LIFE_PACKET_TIMEOUT ticks, the heartbeat handler drops the
		/// link.
		/// </summary>
		public void RecLifePacket()
		{
			_lifeTimeCount = 0;
		}
		
		public void Destory()
		{
			// Removes this component, not its GameObject.
			Destroy(this);
		}
        void UpdateSocket()
        {
            // Any Disconnect sets the socket to null, so it is reported through onClose on the
            // next frame.
            if (null == _flashSocket || false == _flashSocket.Run())
            {
                onClose();
            }
        }

        public static int GetNetVersion()
        {
            return _netVersion;
        }

        /// <summary>
        /// 设置回调事件监听
        /// </summary>
        /// <param name="receiver"></param>
        public void SetCbNetReceiver(NetReceiverBase receiver)
        {
            // Only one receiver is held, and setting a new one replaces the old.
            _callbackNetReceiver = receiver;
        }
        /// <summary>
        /// 清理事件监听
        /// </summary>
        /// <param name="receiver"></param>
        public void ClearNetReceiver(NetReceiverBase receiver)
        {
            // The receiver is cleared even when it doesn't match, with only a warning.
            if (null != _callbackNetReceiver)
            {
                if (receiver != _callbackNetReceiver)
                {
                    Log.Warn("[ClearNetReceiver] Receiver Not Match");
                }

                _callbackNetReceiver = null;
            }

        }

        /// <summary>
        /// 连接服务器
        /// </summary>
        public bool Connect(string host, int port, FlashRequestWithStr firstPkt)
        {
            // Only one socket can exist at a time, so a new Connect fails until Disconnect or
            // onClose has cleared it.
            if (null != _flashSocket)
            {
                _firstPktRecvd = false;
                return false;
            }

            _flashSocket = new FlashSocket(this);
            // A new connection waits for its own key packet, whatever the last one received.
            _firstPktRecvd = false;

            if (null == _flashSocket)
            {
                string outErrMsg = string.Format("[NetAgent] : create flash socket failure");
                Debug.LogError(outErrMsg);
                if (null != _callbackNetReceiver)
                {
                    _callbackNetReceiver.OnSvrConnectError(outErrMsg);
                }
                return false;
            }

            _flashSocket.enCrypt = new Crypt2();
            _flashSocket.deCrypt = new Crypt1();


            // On failure the socket is discarded so that a later Connect can try again.
            if (false == _flashSocket.Connect(host, port))
            {
                NetAgentException outexp = new NetAgentException((int)NETAGENT_EXCEPTION_DEFINE.NETAGENT_EXCEPTION_CONNECT_FAILURE, host, port);
                if (null != _callbackNetReceiver)
                {
                    _callbackNetReceiver.OnSvrConnectError(outexp.Message);
                }
                _flashSocket = null;
                return false;
            }

            // Stored only after a successful connect; onFirstPacket sends it.
            _firstPkt = firstPkt;

            return true;
        }

        /// <summary>
        /// 断开服务器连接
        /// </summary>
        public void Disconnect(bool isClientDrive = false)
        {
            // Does nothing without a socket; otherwise it records who caused the close for onClose
            // to read.
            if (null != _flashSocket)
            {
                _isClientDriveDisconnect = isClientDrive;
                _flashSocket.Close();
                _flashSocket = null;
            }
        }

        public bool IsConnected()
        {
            return null != _flashSocket && _flashSocket.IsConnected();
        }

        /// <summary>
        /// 发送登陆请求
        /// </summary>
        public void Login()
        {
            // Request id 4, and Relogin below uses id 5; each goes through Send's first-packet
            // gate.
            FlashRequestWithStr msg = new FlashRequestWithStr(4U);
            Send(msg);
        }

        /// <summary>
        /// 发送重新登陆请求
        /// </summary>
        public void Relogin()
        {
            FlashRequestWithStr msg = new FlashRequestWithStr(5U);
            Send(msg);
        }

        public void Send(FlashRequestWithStr request)
        {
            // Requests made while disconnected are dropped silently.
            if (null == _flashSocket || false == _flashSocket.IsConnected())
            {
                return;
            }

            if (false == request.isRefactorString)
            {
                request.getPacketData();
            }
            byte[] dat = request.getPacketData().getSendBytesArray();
            // The first two bytes hold the payload length in host byte order; for a 10-byte
            // payload, dat is 12 bytes long and the header reads 10.
            UInt16 send_len = BitConverter.ToUInt16(dat, 0);

            // firt packet must be loggin or reloggin packte
            if (_firstPktRecvd || (request == _firstPkt))
            {
                // A header that disagrees with the buffer length is logged, and the packet is not
                // written.
                if (send_len + 2 == dat.Length)
                {
                    _flashSocket.Write(dat);
                }
                else
                {
                    Log.Error("[NetAgent] : size header({0}) and data length(h:2,data:{1}) not match", send_len, dat.Length);
                    return;
                }
            }

        }
    }
}
