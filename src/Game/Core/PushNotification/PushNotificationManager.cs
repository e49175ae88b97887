/*
 * Schedules and cancels local Android notifications through EtceteraAndroid, and registers the
 * device for Google Cloud Messaging push. Local notifications are keyed by requestCodeId, which
 * cancelNotification later uses to remove them. For push, GcmProjectID must be set before
 * InitServerPush. The registration events are subscribed in OnEnable, and on success the device
 * token is stored and sent to the game server through NetAgent together with the player's language
 * index.
 */
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Net.NetCmd;
using TcpNet;

namespace Game.Core.PushNotification
{
    public class PushNotificationManager : SingletonBase<PushNotificationManager>
    {

        public string GcmProjectID = string.Empty;
        private string _registrationId = string.Empty;

        /// <summary>
        /// Schedule a notification to be delivered some seconds from now.
        /// </summary>
        /// <param name="secondsFromNow">Seconds from now.</param>
        /// <param name="title">Title text.</param>
        /// <param name="message">Message.</param>
        /// <param name="tickerText">Ticker text.</param>

        public void ScheduleNotifyAfter(int requestCodeId, long secondsFromNow, string title, string message, string tickerText)
        {
            EtceteraAndroid.scheduleNotification(secondsFromNow, title, message, tickerText, string.Empty, requestCodeId);
        }

        /// <summary>
        /// Works from clock fields rather than DateTime arithmetic: the days ahead plus the hour,
        /// minute and second differences from now. Example: at 22:30:00, with dayFromNow 1 and a
        /// target of 08:00:00, 86400 − 50400 − 1800 + 0 gives 34200 seconds, nine and a half hours
        /// away.
        /// </summary>
        public void ScheduleNotifyAtTime(int requestCodeId, string title, string message, string tickerText, int dayFromNow ,int notifyHour, int notifyMinute, int notifySec)
        {
            long secondsFromNow = 0;
            int nowHour = System.DateTime.Now.Hour;
            int nowMinute = System.DateTime.Now.Minute;
            int nowSec = System.DateTime.Now.Second;

            secondsFromNow += dayFromNow * 24 * 60 * 60 + (notifyHour - nowHour) * 60 * 60 + (notifyMinute - nowMinute) * 60 + notifySec - nowSec;

            // A time already passed today with dayFromNow 0 comes out negative and is dropped
            // without scheduling. A result of zero is still scheduled.
            if (secondsFromNow < 0)
            {
                return;
            }
            EtceteraAndroid.scheduleNotification(secondsFromNow, title, message, tickerText, string.Empty, requestCodeId);
        }

        public void cancelNotification(int requestCodeId)
        {
            EtceteraAndroid.cancelNotification(requestCodeId);
        }

        /// <summary>
        /// Schedule a notification to be delivered at the specified DateTime. Do NOT pass in DateTime.Now!
        /// </summary>
        /// <param name="fireDate">Fire date.</param>
        /// <param name="title">Title text.</param>
        /// <param name="message">Message.</param>
        /// <param name="tickerText">Ticker text.</param>
        private void ScheduleNotifyAt(int requestCodeId, System.DateTime fireDate, string title, string message, string tickerText)
        {
            var diff = fireDate.Subtract(System.DateTime.Now);
            // The cast drops fractional seconds, and only a strictly positive result is scheduled,
            // so a time less than one second away is skipped.
            long totalSeconds = (long)diff.TotalSeconds;

            if (totalSeconds > 0)
            {
                ScheduleNotifyAfter(requestCodeId, totalSeconds, title, message, tickerText);
            }
        }

        void DoCleanAllNotify()
        {
        }

        public void InitServerPush()
        {
            GoogleCloudMessaging.register(GcmProjectID);
        }

        void SendCheckPushKey()
        {
            // Nothing is sent until registration has supplied a device token.
            if (_registrationId == string.Empty)
            {
                return;
            }

            // Two packets go out: first the push key carrying the token, then a CMD_ACTION of
            // subtype ACT_TYPE_CHECK_PUSH_LANGUAGE with the player's language index followed by an
            // int 0.
            var pkt = new FlashRequestWithStr(NetSendCmd.CMD_CHECK_PUSH_KEY);
            pkt.writeString(_registrationId);
            SingletonBase<NetAgent>.Instance.Send(pkt.getPacketData());

            var pkt1 = new FlashRequestWithStr(NetSendCmd.CMD_ACTION);
            pkt1.writeShort(NetSendSubCmd.ACT_TYPE_CHECK_PUSH_LANGUAGE);
            pkt1.writeInt(SingletonBase<Play.Player>.Instance.PlayerSetting.GetLanguageIndex());
            pkt1.writeInt(0);
            SingletonBase<NetAgent>.Instance.Send(pkt1.getPacketData());
        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps the static events from
            // reaching a disabled manager. Registration results that arrive while it is disabled
            // are not seen.
            GoogleCloudMessagingManager.registrationSucceededEvent += remoteRegistrationSucceeded;
            GoogleCloudMessagingManager.registrationFailedEvent += remoteRegistrationFailed;
        }

        void OnDisable()
        {
            GoogleCloudMessagingManager.registrationSucceededEvent -= remoteRegistrationSucceeded;
            GoogleCloudMessagingManager.registrationFailedEvent -= remoteRegistrationFailed;
        }

        private void remoteRegistrationSucceeded(string deviceToken)
        {
            _registrationId = deviceToken;
            SendCheckPushKey();
        }

        private void remoteRegistrationFailed(string error)
        {
            // A failed registration is only logged. _registrationId stays as it was, so no push
            // key is sent.
            TitanUtil.Log.Warn("remoteRegistrationFailed : {0}", error);
        }
    }
}
