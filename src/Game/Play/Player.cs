/*
 * Gathers every per-player subsystem into one singleton built on SingletonBase<Player>, so other
 * code reaches mail, payment, notifications and the rest through one shared instance. Each
 * subsystem is a property with a private setter, so only this class can replace it. All of them
 * are created together in Awake. Before Awake runs every property is null, and each Awake call
 * builds fresh objects, dropping any state and callbacks held by the previous ones.
 */
using Game.Core.Common;
using Game.Play.Acc;
using Game.Play.AutoBet;
using Game.Play.Bulletin;
using Game.Play.Friend;
using Game.Play.Gamble;
using Game.Play.Info;
using Game.Play.Lobby;
using Game.Play.Mail;
using Game.Play.Notify;
using Game.Play.OfflineBet;
using Game.Play.Payment;
using Game.Play.Quest;
using Game.Play.Rank;
using Game.Play.Reward;
using Game.Play.Session;
using Game.Play.Setting;
using Game.Play.Teaching;
using Game.Play.Web;
using Game.Play.activity;
using Game.Play.Award;
using Game.Play.PushNotification;

namespace Game.Play {
	public sealed class Player : SingletonBase<Player> {
		//屬性
		public PlayerAcc PlayerAcc { get; private set; }

		public PlayerInfo PlayerInfo { get; private set; }

		public PlayerGamble PlayerGamble { get; private set; }

		public PlayerWeb PlayerWeb { get; private set; }

		public PlayerReward PlayerReward { get; private set; }

		public PlayerSession PlayerSession { get; private set; }

		public PlayerSetting PlayerSetting { get; private set; }

		public PlayerLobby PlayerLobby { get; private set; }

		public PlayerVip PlayerVip { get; private set; }

		public PlayerNotify PlayerNotify { get; private set; }

		public PlayerRank PlayerRank { get; private set; }

		public PlayerPayment PlayerPayment { get; private set; }

		public PlayerQuest PlayerQuest { get; private set; }

		public PlayerMail PlayerMail { get; private set; }

		public PlayerAward PlayerAward {  get;  private set ; }

		public PlayerBulletin PlayerBulletin { get; private set; }

		public PlayerTeaching PlayerTeaching { get; private set; }

		public PlayerAutoBet PlayerAutoBet { get; private set; }

		public PlayerActivity PlayerActivity { get; private set; }

		public PlayerFriend PlayerFriend { get; private set; }

		public PlayerPushNotification PlayerPushNotification { get; private set; }

		public PlayerOfflineBet PlayerOfflineBet { get; private set; }

		/// <summary>
		/// Creates all 22 subsystems with parameterless constructors; none is given another
		/// subsystem here.
		/// </summary>
		private void Awake () {
			//Play
			PlayerAcc = new PlayerAcc ();
			PlayerInfo = new PlayerInfo ();
			PlayerGamble = new PlayerGamble ();
			PlayerWeb = new PlayerWeb ();
			PlayerReward = new PlayerReward ();
			PlayerSession = new PlayerSession ();
			PlayerSetting = new PlayerSetting ();
			PlayerLobby = new PlayerLobby ();
			PlayerVip = new PlayerVip ();
			// PlayerNotify, PlayerMail, PlayerPayment and PlayerOfflineBet start with no callbacks
			// assigned, so their notifications go nowhere until something sets them.
			PlayerNotify = new PlayerNotify ();
			PlayerRank = new PlayerRank ();
			PlayerPayment = new PlayerPayment ();
			PlayerQuest = new PlayerQuest ();
			PlayerMail = new PlayerMail ();
			PlayerAward = new PlayerAward ();
			PlayerBulletin = new PlayerBulletin ();
			PlayerTeaching = new PlayerTeaching ();
			PlayerAutoBet = new PlayerAutoBet ();
			PlayerActivity = new PlayerActivity ();
			PlayerFriend = new PlayerFriend ();
			PlayerPushNotification = new PlayerPushNotification();
			PlayerOfflineBet = new PlayerOfflineBet();
		}
	}
}
