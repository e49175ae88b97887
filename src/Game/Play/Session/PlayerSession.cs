/*
 * Sends a heartbeat request to the server every 3.1 seconds once a SESSION_LOGGED_IN event is
 * dispatched on Event. The constructor registers the listener, and the handler starts a single
 * coroutine on the Player singleton. StopHeartbeatCoroutine stops that coroutine, removes the
 * listener and sets Event to null.
 */
using System.Collections;
using Game.Common;
using Game.Core.Common;
using Game.Core.Event;
using Game.Core.TcpNet;
using Game.Net.NetCmd;
using TcpNet;
using UnityEngine;

namespace Game.Play.Session
{
    public sealed class PlayerSession
    {
        public uint ServerTime { get; set; }
        public EventDispatcher<SessionEvent> Event { get; private set; }
        
        private IEnumerator _heartbeatCoroutine;

        public PlayerSession()
        {
            ServerTime = 0;

            _heartbeatCoroutine = null;

            Event = new EventDispatcher<SessionEvent>();
            Event.AddListener(SessionEventType.SESSION_LOGGED_IN, HandlerSessionHeartbeatProc);
        }

        private IEnumerator HeartbeatCoroutine()
        {
            // The first request goes out at once, and each later one goes out after a 3.1 second
            // wait. The loop ends only when the coroutine is stopped.
            while (true)
            {
                SendHeartbeatReq();
                yield return new WaitForSeconds(3.1f);
            }
        }
        
        private void SendHeartbeatReq()
        {
            FlashRequestWithStr frws = new FlashRequestWithStr((uint)NetSendCmd.CMD_HEARTBEAT_REQ);
            SingletonBase<NetAgent>.Instance.Send(frws);
        }
        
        private void StartHeartbeatCoroutine()
        {
            // Started once: a later SESSION_LOGGED_IN finds it running and leaves it.
            if (null == _heartbeatCoroutine)
            {
                _heartbeatCoroutine = HeartbeatCoroutine();
                SingletonBase<Player>.Instance.StartCoroutine(_heartbeatCoroutine);
            }
        }
        
        private void StopHeartbeatCoroutine()
        {
            if (null != _heartbeatCoroutine)
            {
                SingletonBase<Player>.Instance.StopCoroutine(_heartbeatCoroutine);
                _heartbeatCoroutine = null;
            }
            
            // Event is null once this has run, so no login event can restart the heartbeat
            // afterwards.
            if (null != Event)
            {
                Event.RemoveListener(SessionEventType.SESSION_LOGGED_IN, HandlerSessionHeartbeatProc);
                Event = null;
            }
        }
        
        private void HandlerSessionHeartbeatProc(SessionEvent e)
        {
            StartHeartbeatCoroutine();
        }
    }
    
    /// <summary>
    /// Carries no data beyond what EventBase provides.
    /// </summary>
    public sealed class SessionEvent : EventBase
    {
        public SessionEvent()
        {
        }
    }
}
