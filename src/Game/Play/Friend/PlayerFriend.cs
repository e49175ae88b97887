/*
 * Keeps the local player's friend state, builds the friend requests sent through NetAgent, and
 * parses the server's replies. GetFriendRoster asks for the roster. OnFriendRoster reads the GID
 * list and hands it to OnOpenFriendRoster, which stores it and asks for every friend's details in
 * one packet. Each OnFriendShare reply then becomes a FriendData in the GID-keyed dictionary. Most
 * handlers write through the Player singleton's PlayerFriend rather than through this instance, so
 * they assume that instance is the one in use. Setting RecmdFriend fires onUpdateRecmdFriend, and
 * so does a share reply for that GID.
 */
using System;
using System.Collections.Generic;
using Game.Common;
using Game.Core.TcpNet;
using Game.Core.Common;
using Game.Net.NetCmd;
using TcpNet;

namespace Game.Play.Friend {

	/// <summary>
	/// 玩家自己的好友數據類別 
	/// </summary>
	[Serializable]
	public class PlayerFriend
	{
        /// <summary>
        /// Callback shape used by onUpdateRecmdFriend.
        /// </summary>
        public delegate void onDirty();

        /// <summary>
        /// The daily gift sub-actions of packet 46 that SendDoDaily sends.
        /// </summary>
        public enum GiftActType
        {
            DailySend = Option.Friend.friendAction.FRIEND_ACTION_DAILYSEND,
            DailyAsk = Option.Friend.friendAction.FRIEND_ACTION_DAILYASK
        }
		
		/// <summary>
		/// Sent as the count prefix in DoGetAllFriendShareData and set from the roster reply's
		/// count. Nothing in this class keeps it equal to _FriendGIDs.Count.
		/// </summary>
		private uint _FriendNum;
		/// <summary>
		/// Null until FriendGIDs is assigned, normally by OnOpenFriendRoster. GetFriendGIDs and
		/// DoGetAllFriendShareData index it, so calling them before then throws
		/// NullReferenceException.
		/// </summary>
		private List<string> _FriendGIDs;
		/// <summary>
		/// Keyed by GID. The constructor seeds a "0" entry, so checkFriendDataExists("0") is true
		/// from the start.
		/// </summary>
		private Dictionary<string, FriendData>	_FriendData;
		/// <summary>
		/// The value "0" means no recommendation, and the RecmdFriend setter skips both the lookup
		/// and the callback for it.
		/// </summary>
		private string recmdFriend;
		
		public bool	IshadTeacher	= false;
		public string	teacherGID;
		// 徒弟數量
		public int	apprenticeQuantity	= 0;

        /// <summary>
        /// Fired by the RecmdFriend setter for any value other than "0", and again from
        /// OnFriendShare when the recommended GID's details arrive, so listeners may run twice for
        /// one recommendation.
        /// </summary>
        public onDirty onUpdateRecmdFriend;
		
		public PlayerFriend()
		{
			_FriendData	= new Dictionary<string, FriendData>();
			// Placeholder entry whose GID "0" matches the "no recommendation" value used by
			// RecmdFriend.
			_FriendData["0"]	= new FriendData("0", "0", 0, 0.0f, "0", 0.0f, 0, 0, 0,0,false);
			
			// DAILY_GIFT_AMOUNT is static, so constructing any PlayerFriend resets the limit
			// shared by all instances to 0 until OnDailyGiftAmount sets it again.
			DAILY_GIFT_AMOUNT	= 0;
		}

		/// <summary>
		/// Set true by AddFriendData and never cleared in this class, so whoever consumes the
		/// change has to reset it.
		/// </summary>
		public bool IsFriendDatasDirty	{get;set;}
		
		public bool checkFriendDataExists(string gid)
		{
			return _FriendData.ContainsKey(gid);
		}
		
		public uint FriendNum{
			get{
				return this._FriendNum;
			}
			set{
				this._FriendNum    =    value;
			}
		}
		
		public string	GetFriendGIDs(int idx)
		{
			// An index at or past the end returns the string "-1" instead of throwing; e.g. with 3
			// GIDs, idx 3 gives "-1". Negative indexes are not checked here.
			if(idx >= _FriendGIDs.Count)
			{
				return "-1";
			}
			else
			{
				return _FriendGIDs[idx];
			}
		}
		
		public List<string> FriendGIDs{
			get{
				return this._FriendGIDs;
			}
			set{
				this._FriendGIDs = value;
			}
		}
		
		public Dictionary<string, FriendData> GetFriendData()
		{
			// Returns the live dictionary, not a copy. Changes made through it do not set
			// IsFriendDatasDirty the way AddFriendData does.
			return _FriendData;
		}
		
		public void AddFriendData(string gid, FriendData friendData)
		{
			// A later share reply for the same GID replaces the earlier FriendData entirely.
			if(_FriendData.ContainsKey(gid))
				_FriendData.Remove(gid);
			
			this._FriendData[gid]		= friendData;

            IsFriendDatasDirty = true;
		}
		
		public string RecmdFriend
		{
			get {
				return recmdFriend;
			}
			
			set
			{
				recmdFriend	= value;
				// An unknown GID asks the server for its details, which arrive through
				// OnFriendShare. Listeners are told at once, possibly before those details exist.
				if(recmdFriend != "0")
				{
					if (!checkFriendDataExists (value))
					{
						DoGetFriendShareData(value);
					}

                    if (onUpdateRecmdFriend != null)
                    {
                        onUpdateRecmdFriend();
                    }
				}
			}
		}
		
		public bool IsRecmdFriendInvited
		{
			get;set;
		}
		
		/// <summary>
		/// 所有好友詳細訊息請求
		/// </summary>
		public void DoGetAllFriendShareData()
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_SHARE_GID);
			// The count comes from FriendNum while the strings come from the list.
			// OnOpenFriendRoster sets both from the same reply.
			prt.writeShort((int)Player.Instance.PlayerFriend.FriendNum);
			
			// This local shadows the field and reads the Player singleton's list, not necessarily
			// this instance's.
			List<string> _FriendGIDs	= Player.Instance.PlayerFriend.FriendGIDs;
			
			for(int i=0; i<_FriendGIDs.Count; ++i)
			{
				prt.writeString(_FriendGIDs[i]);
			}
			
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		public void DoGetFriendShareData(string GID)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_SHARE_GID);
			
			// Same packet as DoGetAllFriendShareData with a count of one, so replies come back
			// through OnFriendShare either way.
			short _size	= 1;
			prt.writeShort(_size);
			prt.writeString(GID);
			
			NetAgent.Instance.Send(prt.getPacketData());
		}

		/// <summary>
		/// 添加好友 請求
		/// </summary>
		public void SendAddFriend(string _gid)
		{
			// The CMD_FRIEND_ACTION packets in this class share one layout: a sub-action short, a
			// dword, a dword count of strings, then the strings. The first dword is 0 except in
			// SendRemoveFriend, where it holds the account ID.
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_ADDFRIEND);
			prt.writeDword(0);
			prt.writeDword((uint)1);
			prt.writeString(_gid);
			NetAgent.Instance.Send(prt.getPacketData());
		}

        /// <summary>
        /// 添加好朋友 請求
        /// </summary>
        public void SendAddBestFriend(string _gid)
        {
            FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
            prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_ADD_BEST_FRIEND);
            prt.writeDword(0);
            prt.writeDword((uint)1);
            prt.writeString(_gid);
            NetAgent.Instance.Send(prt.getPacketData());
        }
		/// <summary>
		///查找是否有要收師傅的玩家 請求
		/// </summary>
		public void SendCheckTeacherGIDIsExist(string _gid)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_CHECK_TEACHER_GID_EXIST);
			prt.writeDword(0);
			prt.writeDword((uint)1);
			prt.writeString(_gid);
			NetAgent.Instance.Send(prt.getPacketData());
		}

		/// <summary>
		///添加徒笛 請求
		/// </summary>
		public void SendAddTeacher(string _gid)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_ADD_TEACHER);
			prt.writeDword(0);
			prt.writeDword((uint)1);
			prt.writeString(_gid);
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		/// <summary>
		/// 发送查询师父
		/// </summary>
		public void CheckTeacherName(string _gid){
			SendCheckTeacherGIDIsExist(_gid);
		} 
		
		/// <summary>
		/// 添加web好友 請求
		/// </summary>
		/// <param name="isFinal">Is final.</param>
		/// <param name="webtype">Webtype.</param>
		/// <param name="_uids">Uid list.</param>
		public void SendAddWebFriend(bool isFinal, int webtype, List<string> _uids)
		{
			int tmpFinalByte	= 0;
			int tmpSize	= _uids.Count;
			// A list of more than 200 UIDs sends nothing and reports no error. For example, 201
			// UIDs return here, while 200 go out in one packet.
			if(tmpSize > 200)
			{
				return;
			}			
			if(isFinal)
			{
				// The final flag goes out as 0x0F when set and as 0 otherwise.
				tmpFinalByte	|= 0x000F;
			}
			
			// 發送到服務器端的請求
			FlashRequestWithStr prt =new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_SYNC_ADD);
			prt.writeByte(tmpFinalByte);			//是否為最後一筆訊息封包的標誌
			prt.writeShort(tmpSize);				//更新的好友玩家數量
			prt.writeShort(webtype);				//WEb類型封包
			
			for(int i=0; i<tmpSize; ++i)
			{
				prt.writeString(_uids[i]);
			}
			NetAgent.Instance.Send(prt.getPacketData());
		}

		/// <summary>
		/// 询问最要好的obj gid.
		/// </summary>
		public void AskBestFriendGID(){
			// 要求知道最好的obj gid
			Game.Net.CommonSendAgent.Instance.RequestAction (NetSendSubCmd.ACT_TYPE_ASK_BEST_FRIEND_GID, 0, 0);
		}
		
		/// <summary>
		/// 刪除好友 請求
		/// </summary>
		public void SendRemoveFriend(string _AccID)
		{
			// The ID is parsed as a decimal number. Convert.ToUInt32 throws FormatException for
			// non-numeric text and OverflowException for values outside the uint range.
			uint tmpAccid	= System.Convert.ToUInt32(_AccID);
			
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_REMOVEFRIEND);
			prt.writeDword(tmpAccid);
			prt.writeDword((uint)1);
			// The friend is identified by the account ID dword above, so the string slot is sent
			// empty while the count stays 1.
			prt.writeString(string.Empty);
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		/// <summary>
		/// 好友清單請求
		/// </summary>
		public void GetFriendRoster()
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(Option.Friend.friendAction.FRIEND_ACTION_GET_FRIENDROSTER);
			prt.writeDword(0);
			prt.writeDword((uint)1);
			prt.writeString(string.Empty);
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		/// <summary>
		/// 赠送禮物、解除禮物、要求禮物
		/// </summary>
		/// <param name="_subActionType">Sub action type.</param>
		/// <param name="_gid">Gid.</param>
		public void SendDoDaily(int _subActionType, string _gid)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			// The sub-action goes to the wire unchecked; GiftActType holds the daily send and ask
			// values to cast from.
			prt.writeShort(_subActionType);
			prt.writeDword(0);
			prt.writeDword((uint)1);
			prt.writeString(_gid);
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		/// <summary>
		/// 全部贈送禮物、全部解除禮物、要求全部禮物
		/// </summary>
		/// <param name="_subActionType">Sub action type.</param>
		public void SendDoDaily(int _subActionType, List<string> _gids)
		{
			FlashRequestWithStr prt = new FlashRequestWithStr(NetSendCmd.CMD_FRIEND_ACTION);
			prt.writeShort(_subActionType);
			prt.writeDword(0);
			// The count matches the strings written below. An empty list sends count 0 and no
			// strings.
			prt.writeDword((uint)_gids.Count);
			
			for(int i=0; i<_gids.Count; ++i)
			{
				prt.writeString(_gids[i]);
			}
			
			NetAgent.Instance.Send(prt.getPacketData());
		}
		
		/// <summary>
		/// 好友清單請求应答
		/// </summary>
		public void OnOpenFriendRoster(uint _friendNum, List<string> _friends)
		{
			// Stores the roster on the singleton first, because DoGetAllFriendShareData reads it
			// from there when it builds the single details request.
			SingletonBase< Player >.Instance.PlayerFriend.FriendNum		= _friendNum;
			SingletonBase< Player >.Instance.PlayerFriend.FriendGIDs	= _friends;
			
			DoGetAllFriendShareData();
		}
		
		/// <summary>
		/// 推荐好友 請求应答
		/// </summary>
		public void OnRecmdFriend(FlashResponseBase prt)
		{
			// Only a leading int greater than 4 carries a recommendation. Otherwise nothing more
			// is read, and the current RecmdFriend and invite flag stay as they were.
			int _size	= prt.readC_int();
			if (_size > 4) {
				int _strLen	= prt.readC_StringLen();
				string _recmdFriend	= prt.readC_String(_strLen);
				bool _isInvited	= prt.readC_BYTE() == 1;
				
				// Assigned through the property so that the lookup and the callback run.
				// IsRecmdFriendInvited is set after that callback, so listeners still see the
				// previous invite flag.
				SingletonBase< Player >.Instance.PlayerFriend.RecmdFriend		= _recmdFriend;
				SingletonBase< Player >.Instance.PlayerFriend.IsRecmdFriendInvited	= _isInvited;
				
			}
		}
		
		/// <summary>
		/// 好友分享信息 請求应答
		/// </summary>
		public void OnFriendShare(FlashResponseBase prt)
		{
			// The read order must match the packet: the number fields and the three string lengths
			// come first, and the strings are read last in UID, GID, nickname order. The first
			// WORD is stored as the FriendData's WebType.
			int _friendNumber	= prt.readC_WORD();
			int _UidStrLen		= prt.readC_StringLen();
			int _GIDStrLen		= prt.readC_StringLen();
			int _nickNameStrLen	= prt.readC_StringLen();
			double _exp			= prt.readDouble();
			int _level			= prt.readC_WORD();
			double _money		= prt.readDouble();
			int _iconNumber		= prt.readByte();
			int _isDailySendUp	= prt.readByte();
			int _isDailyAskUp	= prt.readByte();
			// Only the byte value 1 counts as true. The two daily flags are passed on as ints, and
			// FriendData converts them the same way.
			bool _isApprentice	= prt.readByte() == 1;
			
			string _Uid			= prt.readUTFBytes(_UidStrLen);				//FB ID
			string _GID			= prt.readUTFBytes(_GIDStrLen);				//玩家GID
			string _nickName	= prt.readUTFBytes(_nickNameStrLen);
			
			SingletonBase< Player >.Instance.PlayerFriend.AddFriendData(_GID, new FriendData(_GID, _Uid, _friendNumber, _money, _nickName, _exp, _level, _iconNumber, _isDailySendUp, _isDailyAskUp,_isApprentice));

            // Checks each of the MailNum mails in the mail list, and every mail sent from this GID
            // re-runs GetAndCheckMailExData now that the sender's data is stored.
            for (int i = 0; i < Player.Instance.PlayerMail.MailNum; i++)
            {
                Option.Mail.MailDataBase mdb = Player.Instance.PlayerMail.GetMailData(Player.Instance.PlayerMail.MailList[i]);
                if (_GID == mdb.FromGid)
                {
                    mdb.GetAndCheckMailExData();
                }
            }

            // A recommendation whose details were missing when RecmdFriend was set is announced
            // again here, once they arrive.
            if (_GID == RecmdFriend)
            {
                if (onUpdateRecmdFriend != null)
                {
                    onUpdateRecmdFriend();
                }
            }
		}
		
		/// <summary>
		///<  好友清單 | 封包 | 服務端通知客戶端好友清單
		///	1: 接收者之valueFriendsNum個數(WORD)
		///	2: 每個valueFriendsNum的字串長度(WORD)
		///	3: 每個valueFriendsNum的UncodeURIcode賦值(WCSTR)。
		/// </summary>
		public void OnFriendRoster(FlashResponseBase prt)
		{
			// The roster is laid out as a count, then all string lengths, then all strings, so the
			// two loops must run in this order. With 2 friends the reads are len0, len1, gid0,
			// gid1.
			uint _friendsNum	= prt.readC_DWORD();
			List<string> _friendGIDs	= new List<string>();
			List<int> _GIDLengths	    = new List<int>();
			
			for (int i = 0; i< _friendsNum; ++i) {
				_GIDLengths.Add(prt.readC_StringLen());
			}
			
			for (int i = 0; i< _friendsNum; ++i) {
				string _gid	= prt.readUTFBytes(_GIDLengths[i]);
				_friendGIDs.Add(_gid);
			}
			
			// The count passed on is the one read from the packet, which equals the length of the
			// list built above.
			SingletonBase< Player >.Instance.PlayerFriend.OnOpenFriendRoster(_friendsNum, _friendGIDs);
		}
		
		/// <summary>
		///<  輸入師徒名稱 | 封包 | 服務端通知客戶端师傅
		///	1: 接收者之valueFriendsNum個數(WORD)
		///	2: 每個valueFriendsNum的UncodeURIcode賦值(WCSTR)。
		/// </summary>
		public void OnTeacherGID(FlashResponseBase prt)
		{
			int _GIDLength	    = prt.readC_StringLen();
			string _gid	= prt.readUTFBytes(_GIDLength);
			// Requests the teacher's details so they land in the friend dictionary like any other
			// GID, then marks that a teacher exists.
			teacherGID = _gid;//取得師父gid
			DoGetFriendShareData(_gid);
			IshadTeacher				= true;
		}
		
		/// <summary>
		/// Shared by every instance. Each constructor resets it to 0, and OnDailyGiftAmount sets it
		/// from the server.
		/// </summary>
		public static int DAILY_GIFT_AMOUNT;
		
		/// <summary>
		/// 贈送禮物數量上限
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void OnDailyGiftAmount(int amount)
		{
			DAILY_GIFT_AMOUNT	= amount;
		}

	}
	
	/// <summary>
	/// 对方玩家数据类别
	/// </summary>
	[Serializable]
	public class FriendData{
		private string _strGID;
		private string _strUID;
		/// <summary>
		/// 0: 官方郵件寄送404，1: facebook，2: Web版通用idPrefix號碼
		/// </summary>
		private int _iWebType;
		/// <summary>
		///財產(成語) 
		/// </summary>
		private double _dfMoney;
		/// <summary>
		///  friend's nickname
		/// </summary>
		private string _strNickName;
		/// <summary>
		///  經驗值
		/// </summary>
		private double _dfExp; 
		/// <summary>
		/// 等級
		/// </summary>
		private int _level; 
		/// <summary>
		/// 大頭照ID
		/// </summary>
		private int _iconNumber;
		/// <summary>
		/// 是否可以赠送禮物
		/// </summary>
		private bool _isDailySendUp;
		/// <summary>
		/// 是否可以索要禮物
		/// </summary>
		private bool _isDailyAskUp;
		/// <summary>
		/// 是否已為徒弟
		/// </summary>
		private bool _isApprentice;
        /// <summary>
        /// 是否是邀请过来的朋友
        /// </summary>
        private bool _isBeInviteFriend;

		/// <summary>
		/// Empty nickname falls back to the GID, while a null one is kept as null. Each daily int
		/// becomes true only when it equals 1, so 2 reads as false. IsBeInviteFriend is not a
		/// parameter and starts false.
		/// </summary>
		public FriendData(string gid, string uid, int webType, double money, string nickName, 
		                  double exp, int level, int iconNumber, int isDailySendUp, int isDailyAskUp,bool isApprentice)
		{
			this._strGID		= gid;
			this._strUID		= uid;
			this._iWebType		= webType;
			this._dfMoney		= money;
			
			if(nickName != string.Empty)
			{
				this._strNickName	= nickName;
			}
			else
			{
				this._strNickName	= gid;
			}
			
			this._dfExp			= exp;
			this._level			= level;
			this._iconNumber	= iconNumber;
			this._isDailySendUp	= isDailySendUp == 1;
			this._isDailyAskUp	= isDailyAskUp == 1;
			this._isApprentice	= isApprentice;
		}
		
		public string GID{
			get{
				return this._strGID;
			}
		}
		
		public string UID{
			get{
				return this._strUID;
			}
		}
		
		public int WebType{
			get{
				return this._iWebType;
			}
		}
		
		public double Money{
			get{
				return this._dfMoney;
			}
		}
		
		public string NickName{
			get{
				return this._strNickName;
			}
		}
		
		public double Exp{
			get{
				return this._dfExp;
			}
		}
		
		public int Level{
			get{
				return this._level;
			}
		}
		
		public int IconNumber{
			get{
				return this._iconNumber;
			}
		}
		
		public bool IsDailySendUp{
			get{
				return this._isDailySendUp;
			}
			set{
				this._isDailySendUp	= value;
			}
		}
		
		public bool IsDailyAskUp{
			get{
				return this._isDailyAskUp;
			}
			set{
				this._isDailyAskUp	= value;
			}
		}

		public bool IsIApprentice{
			get{
				return this._isApprentice;
			}
			set{
				this._isApprentice = value;
			}
		}

        public bool IsBeInviteFriend
        {
            get
            {
                return this._isBeInviteFriend;
            }
            set
            {
                this._isBeInviteFriend = value;
            }
        }
	}
}
