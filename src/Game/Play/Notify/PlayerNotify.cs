/*
 * Stores friend and mail notification counts; each setter saves the value and reports it at once,
 * with mail counts going to two listeners.
 */
namespace Game.Play.Notify {
	//通知玩家，收到新的郵件數量
	public class PlayerNotify {
		public delegate void NotifyDelegate (int sum);

		private int _friendNotifySum;
		private int _mailNotifySum;

		public NotifyDelegate onNotifyFriend;
		public NotifyDelegate onNotifyMail;
		public NotifyDelegate onNotifyMailAtSetting;

		private void OnNotifyFriend (int sum) {
			if (onNotifyFriend != null)
				onNotifyFriend (sum);
		}

		private void OnNotifyMail (int sum) {
			if (onNotifyMail != null)
				onNotifyMail (sum);
			if (onNotifyMailAtSetting != null)
				onNotifyMailAtSetting (sum);
		}

		public int FriendNotifySum {
			get { return _friendNotifySum; }
			set {
				_friendNotifySum = value;
				OnNotifyFriend (_friendNotifySum);
			}
		}

		public int MailNotifySum {
			get { return _mailNotifySum; }
			// Fires on every assignment, even when the value is unchanged.
			set {
				_mailNotifySum = value;
				OnNotifyMail (_mailNotifySum);
			}
		}
	}
}
