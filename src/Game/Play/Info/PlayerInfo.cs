/*
 * Holds the local player's profile values and fills them from two server packets.
 * HandlerPlayerSelfInfo reads the login info packet field by field into the Player singleton's
 * PlayerInfo, PlayerAcc and PlayerWeb, then starts free-coin and push registration.
 * HandlerUpdatePlayerInfo reads a fixed-layout update through ParseInfoData and applies it only
 * when it targets the player's own netId. Setting nickname, lv, money or PhotoNum runs the
 * matching public delegate, so listeners attached to these hooks refresh whenever a handler writes
 * the value.
 */
using System;
using Game.Common;
using Game.Core.Common;
using Game.Core.TcpNet;
using TcpNet;
using UnityEngine;

namespace Game.Play.Info
{
    public sealed class PlayerInfo
    {
        public PlayerInfo()
        {
            this.uid = string.Empty;
            this.locale = string.Empty;
            // Goes through the nickname property, so OnUpdateNickName runs here; no listener can
            // be attached yet, so nothing is notified.
            this.nickname = string.Empty;
            this.GID = string.Empty;
            this.BindToken = 0UL;
            this.netId = 0U;
            this.gameState = 0;
            this.exp = 0;
            this._lv = 0U;
            this._money = 0L;
            maxMoney = 0L;
            maxWinJpMoney = 0UL;
            friendRank = 0;
            worldRank = 0;
            this.gameType = 0;
        }

        public int gameType { get; set; }

        public string uid { get; set; }

        public string locale { get; set; }

        /// <summary>
        /// Compared with each update packet's net_obj_id in HandlerUpdatePlayerInfo. It stays 0
        /// until the self-info packet arrives.
        /// </summary>
        public uint netId { get; set; }

        public int gameState { get; set; }

        private string _nickName;
        public string nickname
        {
            get
            {
                return this._nickName;
            }

            set
            {
                this._nickName = value;
                this.OnUpdateNickName();
            }
        }

        private string _fBname = string.Empty;
        public string fBname
        {
            get
            {
                return this._fBname;
            }

            set
            {
                this._fBname = value;
            }
        }

        public int exp { get; set; }

        private uint _lv;
        public uint lv
        {
            get
            {
                return this._lv;
            }

            set
			{
                this._lv = value;
                if (onUpdateLv != null)
                {
                    onUpdateLv();
                }
			}
        }

        private long _money;
        public long money
        {
            get
            {
                return this._money;
            }

            set
            {
                this._money = value;
                this.OnUpdateMoney();
            }
        }

        public string GID { get; set; }

		/// <summary>
		/// 预设图片样式. 设置调用OnChangePhoto
		/// </summary>
		private int photoNumber;

		public int PhotoNum
		{
            get
            {
                return this.photoNumber;
            }

            set
            {
                this.photoNumber = value;
                this.OnChangePhoto();
            }
        }

        public ulong BindToken { get; set; }

        public void HandlerPlayerSelfInfo(FlashResponseBase prt)
		{
			// The read order must match the packet: the number fields first, then the three string
			// lengths, then the strings in UID, nickname, GID order.
			SingletonBase<Player>.Instance.PlayerInfo.netId = prt.readC_DWORD();				// 創立時順號(e.g. 1)
			SingletonBase<Player>.Instance.PlayerInfo.gameState = prt.readUnsignedByte();	// 狀態(e.g. 0 || 1)
			SingletonBase<Player>.Instance.PlayerAcc.accId = prt.readC_DWORD();					// 流通玩家登入順號
			SingletonBase<Player>.Instance.PlayerWeb.WebType = prt.readC_WORD();				// C_WORD | 註明玩家 Web Type(Server 和 Client 端對應 字典 case 至第三方 Web Site)

			SingletonBase<Player>.Instance.PlayerInfo.exp = (int)prt.readC_DWORDLONG();			// 經驗值(e.g. 0)
			// Level, money and photo are assigned through properties, so onUpdateLv, onUpdateMoney
			// and onChangePhoto fire as each value lands. This happens before the strings below
			// are read, so listeners may see an old nickname or GID.
			SingletonBase<Player>.Instance.PlayerInfo.lv = (uint)prt.readC_WORD();					// 等級(e.g. 1)
			SingletonBase<Player>.Instance.PlayerInfo.money = prt.readC_LONGLONG();				// 珍藏財權(e.g. 100000000)

			SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = prt.readByte();				//头像

			int strLen_ID = prt.readC_StringLen();												// UID
			int strLen_NickName = prt.readC_StringLen();
			int strLen_GID = prt.readC_StringLen();

			SingletonBase<Player>.Instance.PlayerWeb.WebUid = prt.readUTFBytes(strLen_ID);		// Web 網站註冊 UID-ID
			SingletonBase<Player>.Instance.PlayerInfo.nickname = prt.readUTFBytes(strLen_NickName);		// nickname
			SingletonBase<Player>.Instance.PlayerInfo.GID = prt.readUTFBytes(strLen_GID);					// 健 server/client 之 game id

			Debug.Log(string.Format(
				"NetId({0}), GameState({1}), AccId({2}), WebType({3})," +
				"Exp({4}), Lv({5}), money({6}), GID({7}), NickName({8}), WebUid({9}), photo({10})"
				, SingletonBase<Player>.Instance.PlayerInfo.netId
				, SingletonBase<Player>.Instance.PlayerInfo.gameState
				, SingletonBase<Player>.Instance.PlayerAcc.accId
				, SingletonBase<Player>.Instance.PlayerWeb.WebType
				, SingletonBase<Player>.Instance.PlayerInfo.exp
				, SingletonBase<Player>.Instance.PlayerInfo.lv
				, SingletonBase<Player>.Instance.PlayerInfo.money
				, SingletonBase<Player>.Instance.PlayerInfo.GID
				, SingletonBase<Player>.Instance.PlayerInfo.nickname
				, SingletonBase<Player>.Instance.PlayerWeb.WebUid
				, SingletonBase<Player>.Instance.PlayerInfo.PhotoNum
			));

			// Called only after every field above has been stored.
			SingletonBase<Player>.Instance.PlayerWeb.TryGetFreeCoin();

			SingletonBase<Game.Core.PushNotification.PushNotificationManager>.Instance.InitServerPush();//注册推送
			if (SingletonBase<Player>.Instance.PlayerWeb.WebType == 1)//游客事件
			{
				return;
			}
		}

        public void HandlerUpdatePlayerInfo(FlashResponseBase prt)
        {
            ParseInfoData parse_data = new ParseInfoData(prt);

			// Types 11 and above are logged as a PlayerException and dropped without being
			// applied.
			if (parse_data.type >= 11)
			{
				PlayerException ex = new PlayerException(1, parse_data.type, 11u);
				TitanUtil.Log.Error(ex.Message);
				return;
			}

            // Updates for other net objects are ignored. Of the player's own updates, only type 10
            // does anything: it stores value1 as the reconnect helper's last table ID when that
            // helper exists.
            if (parse_data.net_obj_id == SingletonBase<Player>.Instance.PlayerInfo.netId) // 本地为玩家自己的更新數據值
            {

				switch (parse_data.type)
				{
					case 10:
						if(SingletonBase<NetAgent>.Instance.AutoReconnect!=null){
							SingletonBase<NetAgent>.Instance.AutoReconnect.LastGameTableID = parse_data.value1;
						}
						break;
				}

            }
        }

        #region update event
		public delegate void updateDelegate();

        public updateDelegate onChangePhoto;
		private void OnChangePhoto()
		{
			if (onChangePhoto != null)
			{
				onChangePhoto();
			}
		}

        public updateDelegate onUpdateNickName;
		private void OnUpdateNickName()
		{
			if (onUpdateNickName != null)
			{
				onUpdateNickName();
			}
		}

        public updateDelegate onUpdateMoney;
		private void OnUpdateMoney()
		{
			if (onUpdateMoney != null)
			{
				onUpdateMoney();
			}
		}

        public updateDelegate onUpdateLv;

		public long maxMoney;

		public ulong maxWinJpMoney;

		public int friendRank;

		public int worldRank;

		public int playerState;

		/// <summary>
		/// Values of playerState, as the server's request 29 sets them.
		/// </summary>
		public static class PlayerState
		{
			public const int Normal = 0;
			public const int bet = 1;
			public const int racing = 3;
		}

        #endregion
    }
    #region 传递用数据类
    sealed class ParseInfoData
    {
        public uint net_obj_id;
        public uint acc_id;
        public uint type;
        public int value1;
        public int value2;
        public double value3;
        /// <summary>
        /// Reads the update's fixed layout in order: object ID, account ID, type, two ints and a
        /// double. Every field is read whatever the type uses.
        /// </summary>
        public ParseInfoData(FlashResponseBase prt)
        {
            this.net_obj_id = prt.readUint();
            this.acc_id = prt.readUint();
            this.type = (uint)prt.readUnsignedShort();
            this.value1 = prt.readInt();
            this.value2 = prt.readInt();
            this.value3 = prt.readDouble();
        }
    }

    sealed class PlayerUpdataData
    {
        private uint _netId;

        public PlayerUpdataData()
        {
        }
    }
    #endregion
}
