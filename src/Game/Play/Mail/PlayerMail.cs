/*
 * Holds the player's mail in memory and exchanges mail requests with the server. Requests built
 * with code 50 either ask for mail or send a reply. OnMail decodes an incoming packet into a
 * MailDataBase and hands it to SaveMail, which stores each ID once in both a list and a dictionary
 * and then fires onGetMail. SendMailResponse2Server records the ID in the ignore list before
 * sending. The server's acknowledgement arrives through OnGetMailResponseAck, which passes its
 * money value to onGetMailResponse.
 */
using System;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Option.Mail;
using TcpNet;

namespace Game.Play.Mail {
	//mail相關資料接收玩家資訊
	public class PlayerMail {
		//接到新的mail會通知UI要更新
		public delegate void onGetMailDelegate ();
		public delegate void onGetMailResponseDelegate (int money);
		//===
		private List<uint> _mailList; //內含的MailDataBase ID列表
		private Dictionary<uint, MailDataBase> _mailDataDic; //內含的MailDataBase ID對MailDataBase的表格

		public onGetMailDelegate onGetMail;
		public onGetMailResponseDelegate onGetMailResponse; //點訊息點確定，伺服器回傳

		private List<uint> _ignoreMail;

		public PlayerMail () {
			_mailList = new List<uint> ();
			_mailDataDic = new Dictionary<uint, MailDataBase> ();
			_ignoreMail = new List<uint> ();
		}

		private void OnGetMail () {
			if (onGetMail != null)
				onGetMail ();
		}

		private void OnGetMailResponse (int money) {
			if (onGetMailResponse != null)
				onGetMailResponse (money);
		}

		//從後端拿取mail資料
		public void OpenAndGetMailFromServer () {
			DoOpenAndGetMailFromServer ();
		}

		//回應讀取後talk的效果
		public void SendMailResponse2Server (uint mailid, int response) {
			_ignoreMail.Add (mailid);
			DoSendResponse2Server (mailid, response);
		}

		public void SaveMail (MailDataBase maildb) {
			// A mail already held is dropped silently, so onGetMail fires only for new IDs.
			if (!_mailList.Contains (maildb.Id) && !_mailDataDic.ContainsKey (maildb.Id)) {
				_mailList.Add (maildb.Id);
				_mailDataDic.Add (maildb.Id, maildb);
				OnGetMail ();
			}
		}

		public MailDataBase GetMailData (uint mailId) {
			if (_mailDataDic.ContainsKey (mailId))
				return _mailDataDic[mailId];
			return null;
		}

		public int MailNum {
			get { return _mailList.Count; }
		}

		/// <summary>
		/// Returns the internal list itself, not a copy, so changes made by callers also change
		/// MailNum.
		/// </summary>
		public List<uint> MailList {
			get { return _mailList; }
		}

		public int IgnoreNum {
			get { return _ignoreMail.Count; }
		}

		public List<uint> IgnoreList {
			get { return _ignoreMail; }
		}

		public void DoOpenAndGetMailFromServer () {
			//開啟讀取mail數量辦法
			var request = new FlashRequestWithStr (50);
			// Same request layout as DoSendResponse2Server; here the three fields are 1, 0, 0.
			request.writeInt (1); //A
			request.writeDword (0); //B
			request.writeInt (0); //C
			SingletonBase<NetAgent>.Instance.Send (request.getPacketData ());
		}

		//回應伺服器讀取完訊息
		public void DoSendResponse2Server (uint mailid, int response) {
			var request = new FlashRequestWithStr (50);
			request.writeInt (0); //A
			request.writeDword (mailid); //B
			request.writeInt (response); //C
			SingletonBase<NetAgent>.Instance.Send (request.getPacketData ());
		}

		//讀取到的mail內容，C_MailFrame_OpenSomeMail
		public void OnMail (FlashResponseBase prt) {
			// Fields are read in the packet's order: both string lengths come among the fixed
			// fields and the two strings are read last, sender then content, so moving any read
			// misaligns everything after it.
			var mailId = prt.readC_DWORD ();
			var fromGidLen = prt.readC_StringLen ();
			var mailType = prt.readC_WORD ();
			var descriptionType = prt.readC_WORD ();
			var btnType = prt.readC_WORD ();
			var deadtime = prt.readC_DWORDLONG ();
			var param1 = prt.readC_DWORD ();
			var param2 = prt.readC_DWORD ();
			var param3 = prt.readC_LONGLONG ();
			var money = prt.readC_DWORDLONG ();
			var mailContentLen = prt.readC_StringLen ();
			var fromGid = prt.readUTFBytes (fromGidLen);
			var mailContent = prt.readUTFBytes (mailContentLen);

			var maildb = new MailDataBase (mailId, fromGid, mailType, descriptionType, btnType, deadtime, money,
				param1, param2, param3, mailContent);

			//儲存到PlayerMail中
			SaveMail (maildb);
		}

		//領錢的金額
		public void OnGetMailResponseAck (int nValueA, int nValueB) {
			// Only a zero first value counts, and nValueB is then passed on as the money amount;
			// any other value is ignored.
			if (nValueA == 0) {
				var money = nValueB;
				OnGetMailResponse (money);
			}
		}
	}
}
