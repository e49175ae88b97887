/*
 * Tracks the player's paid-offer state: gift-pack items parsed from server packets, the product
 * IDs to query through PaymentCenter, the monthly-reward status and a reward-wheel flow.
 * OnGetPayment decodes one item per packet, stores it by ID, queues its product ID and files it
 * under the general or lucky event; each change is signalled through a dirty callback. The wheel
 * part keeps button type, reward rate, payment value and a countdown end time. Each setter or
 * server callback updates these before firing its own UI delegate. The small data classes hold
 * per-event lists and versions, and PlayerPaymentDefine holds the state and button codes.
 */
using System;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Payment;
using TcpNet;
using TitanUtil;
using UnityEngine;

namespace Game.Play.Payment {
	public class PlayerPayment {
		public delegate void UpdateDelegate ();

		/// <summary>
		/// Result codes checked by OnMonthCakeAck; only ACK_GET_MONTH_OK has a visible effect.
		/// </summary>
		public const int ACK_GET_MONTH_OK = 0; //領取成功
		public const int ACK_GET_MONTH_GETTED = 1; //領取過
		public const int ACK_GET_MONTH_INVALID = 2; //領取過期
		public static readonly int ACTTYPE_MONTH_GET_INFO = 1; //小月餅訊息
		/// <summary>
		/// Values of the flag read first in OnGetPayment; the flag chooses which event an item
		/// belongs to.
		/// </summary>
		public const int PAYMENT_TYPE_GENERAL = 0; //一般
		public const int PAYMENT_TYPE_LUCKY = 1; //樂透

		public static readonly int ACTTYPE_MONTH_GET_REWARD = 0; //小月餅獲得
		public static readonly int PAYITEM_TYPE_MONEY = 1; //金錢
		public static readonly int PAYITEM_TYPE_MONTH = 10; //小月餅
		public bool isShowLuckyPrompt;
		public bool isInventoryDirty;
		public UpdateDelegate onPayeventGeneralDirty;
		public UpdateDelegate onPayeventLuckyDirty;

		private Dictionary<int, PayItemData> _itemId2PayItemData; //以項目Id查找項目製作Ui物件，Id為UGS 表格內的對應Idㄚ
		private int _payEventID; //禮包活動後台ID
		private List<string> _inventoryedProdeuctID; //詢問約有過的項目ID
		private MonthCakeData _monthData; //小月餅的資料
		private PayEventLuckyData _luckyData; //樂透禮包
		private PayEventGeneralData _generalData; //一般禮包

		private int buttonType = 0;
		private int rewardRate;
        public int rewardMoney = 0;
		private int paymentValue;

		public PlayerPayment () {
			_itemId2PayItemData = new Dictionary<int, PayItemData> ();
			_inventoryedProdeuctID = new List<string> ();
			_monthData = new MonthCakeData ();
			_luckyData = new PayEventLuckyData ();
			_generalData = new PayEventGeneralData ();
			isInventoryDirty = false;
		}

		private void OnPayeventGeneralDirty () {
			if (onPayeventGeneralDirty != null)
				onPayeventGeneralDirty ();
		}

		private void OnPayeventLuckyDirty () {
			if (onPayeventLuckyDirty != null)
				onPayeventLuckyDirty ();
		}

		public MonthCakeData MonthData {
			get { return _monthData; }
		}

		public PayEventLuckyData LuckyData {
			get { return _luckyData; }
		}

		public PayEventGeneralData GeneralData {
			get { return _generalData; }
		}

		public void AddProductID (string productID) {
			// Each product ID is kept once, and only a new one sets isInventoryDirty.
			if (!_inventoryedProdeuctID.Contains (productID)) {
				_inventoryedProdeuctID.Add (productID);
				isInventoryDirty = true;
			}
		}

		public void TryInventoryProductIDs () {
			// Sends every collected ID at once as a snapshot array.
			PaymentCenter.Instance.InventoryProductID (_inventoryedProdeuctID.ToArray ());
		}

		public void AddPayItemData2Dic (PayItemData _payItemData) {
			// A later item with the same ID replaces the earlier one.
			if (_itemId2PayItemData.ContainsKey (_payItemData.id))
				_itemId2PayItemData.Remove (_payItemData.id);
			_itemId2PayItemData.Add (_payItemData.id, _payItemData);
		}

		public PayItemData GetPayItemDataById (int _id) {
			if (_itemId2PayItemData.ContainsKey (_id))
				return _itemId2PayItemData[_id];
			return null;
		}

		public PayItemData GetPayItemDataByType (int type) {
			// Returns the first match in dictionary enumeration order, or null when no item has
			// that type.
			foreach (var iter in _itemId2PayItemData) {
				//type 要檢查 type 10 是小月餅
				if (iter.Value.type == type)
					return iter.Value;
			}
			return null;
		}

		public void TryGetMonthCakeMoney () {
			var request = new FlashRequestWithStr (6);
			// Request 6 carries three fields; B is ACTTYPE_MONTH_GET_REWARD, which is 0.
			request.writeShort (68); //A
			request.writeInt (ACTTYPE_MONTH_GET_REWARD); //B
			request.writeInt (0); //C
			SingletonBase<NetAgent>.Instance.Send (request.getPacketData ());
		}

		public void OnMonthCakeAck (int ack, int valueB) {
			switch (ack) {
				case ACK_GET_MONTH_OK:
					SingletonBase<SceneManager>.Instance.ShowCoinEffect (Vector3.zero);
					break;
				case ACK_GET_MONTH_GETTED:
					break;
				case ACK_GET_MONTH_INVALID:
					break;
			}
		}

		/// <summary>
		/// Reads the fixed-size fields first, including all five string lengths, then the first-pay
		/// byte, then the strings in a different order: imglen is read first but consumed last for
		/// itemBgName. Changing any read shifts everything after it.
		/// </summary>
		public void OnGetPayment (FlashResponseBase prt) {
			//S_Data
			var flag = prt.readInt (); //禮包是否為樂透禮包分類
			var endTime = prt.readC_DWORD (); //禮包結束時間
			var payItemVersion = prt.readC_DWORD (); //禮包的版本
			var imglen = prt.readC_StringLen (); //禮包的圖示長度
			//Ugs表格內 物件禮包
			var payItemData = new PayItemData ();
			payItemData.id = prt.readInt (); //Ugs內禮包的ID
			var itemNameLen = prt.readC_StringLen (); //禮包目錄名稱字義長度
			var itemDescribeLen = prt.readC_StringLen (); //禮包描述長度
			var itemDescribeEnLen = prt.readC_StringLen ();
			payItemData.groupid = prt.readInt (); //對大禮包
			payItemData.price = prt.readInt (); //禮包售價
			payItemData.type = prt.readInt (); //禮包類型
			payItemData.num = prt.readInt (); //禮包值
			payItemData.bonus = prt.readInt (); //禮包額外贈送值
			var productIDLen = prt.readC_StringLen ();
			var iconNameLen = prt.readC_StringLen ();
			payItemData.arg1 = prt.readInt (); //禮包具有特殊獎勵促銷
			payItemData.arg2 = prt.readInt (); //禮包具有特殊獎勵力量
			payItemData.frequency = prt.readInt (); //內容標籤數量

			//讀取出後去做處理
			//可購買額度
			payItemData.isFirstPay = (prt.readByte () == 1);
			payItemData.ItemName = prt.readUTFBytes (itemNameLen); //禮包目錄名稱字義
			payItemData.ProductID = prt.readC_String (productIDLen); //禮包ProductID
			payItemData.itemDescribe = prt.readUTFBytes (itemDescribeLen); //禮包描述
			payItemData.itemDescribe_en = prt.readC_String (itemDescribeEnLen); //禮包描述(英文)
			payItemData.itemIconName = prt.readC_String (iconNameLen); //禮包icon
			payItemData.itemBgName = prt.readC_String (imglen); //禮包bg
			//將PayItemData加入Dic
			AddPayItemData2Dic (payItemData);
			//將禮包ProductID加入詢問錄
			AddProductID (payItemData.ProductID);
			// Flags other than 0 and 1 still store the item and its product ID, but they update
			// neither event.
			switch (flag) {
				case PAYMENT_TYPE_GENERAL:
					// For the general event this clears the item list only when the version
					// differs, so items of one version build up across packets.
					_generalData.Version = payItemVersion;

					_generalData.eventID = payItemData.groupid;
					_generalData.itemIDs.Add (payItemData.id);
					_generalData.isReady = true;
					OnPayeventGeneralDirty ();
					break;
				case PAYMENT_TYPE_LUCKY:
					// For the lucky event the setter clears the item list and end time on every
					// assignment.
					_luckyData.Version = payItemVersion;

					_luckyData.eventID = payItemData.groupid;
					_luckyData.itemIDs.Add (payItemData.id);
					// endTime is taken as seconds from now: at 10,000,000 ticks per second, 60
					// gives now plus 600,000,000 ticks.
					_luckyData.endTime = DateTime.Now.Ticks + endTime * 10000000L;
					OnPayeventLuckyDirty ();
					break;
			}
		}

		public void OnMDPCreate (FlashResponseBase prt) {
			var mdpGroupId = prt.readByte ();
			var strLen = prt.readC_StringLen ();
			string strMsg = prt.readC_String (strLen);
			PaymentCenter.Instance.OnMDPCreate (mdpGroupId, strMsg);
		}

		public void OnMDPSettle (FlashResponseBase prt) {
			var mdpGroupId = prt.readByte ();
			PaymentCenter.Instance.OnMDPFinish (mdpGroupId);
		}

		public void OnMonthData (int valueA, int valueB) {
			// valueA is stored as days left, and a zero valueB means today's reward is already
			// taken; the general dirty callback is reused to announce it.
			_monthData.dayLeft = (uint) valueA;
			_monthData.isGetToday = (valueB == 0);
			OnPayeventGeneralDirty ();
		}

		//取得按鈕狀態
		public int GetButtonType () {
			return this.buttonType;
		}

		//取得免費獎勵倍率
		public int GetRewardRate () {
			return this.rewardRate;
		}

		public int GetPaymentValue () {
			return this.paymentValue;
		}

		//設定按鈕狀態
		public void SetButtonType (int newButtonType) {
			// The value is stored before notifying, so UpdateButtonType listeners read the new
			// value through GetButtonType.
			this.buttonType = newButtonType;
			if (UpdateButtonType != null) {
				UpdateButtonType();
			}
		}

		public delegate void updateDelegate ();

		public updateDelegate UpdateButtonType; //通知大廳更新按鈕狀態

		//回呼拉霸畫面顯示結束，準備播放下一個轉盤動畫
		public void CallBackTryAskRewardRate (int newButtonType, int RewardRate) {
			// The button callback fires before rewardRate is updated, so its listeners still see
			// the old rate; DelegateShowTrunEffect runs after both are set.
			SetButtonType (newButtonType);
			this.rewardRate = RewardRate;
			if (DelegateShowTrunEffect != null) {
				DelegateShowTrunEffect ();
			}
		}

		public updateDelegate DelegateShowTrunEffect; //通知大廳顯示轉動效果

		public int PLHState; //玩家資格狀態
		private int PLHLastTime; //倒數讀秒
		public long PLHEndTime; //檢查倒數時間

		//設置倒數計時時間
		public void SetPLHLastTime (int lastTime) {
			Log.Info ("剩餘時間 lastTime = {0} 秒", lastTime);
			this.PLHLastTime = lastTime;
			var nowTime = DateTime.Now.Ticks;
			// lastTime is in seconds, so 30 gives an end time 300,000,000 ticks after now; the
			// long literal keeps the product in 64 bits.
			this.PLHEndTime = nowTime + PLHLastTime * 10000000L;
			if (UpdateInitPaymentBtn != null) {
				UpdateInitPaymentBtn ();
			}
		}

		public updateDelegate UpdateInitPaymentBtn; //大廳畫面更新顯示狀況

		//可結算顯示滾輪面板
		public void ShowPanel (int btnType, int rewardRate) {
			// Same order as CallBackTryAskRewardRate, but it also marks the payment_luck_horse
			// subscene done before ShowArrow fires.
			SetButtonType (btnType);
			this.rewardRate = rewardRate;
			SingletonBase<SceneManager>.Instance.CurScene.SubSceneIsDone ("payment_luck_horse");
			Log.Info ("可以顯示面板");
			if (ShowArrow != null) {
				ShowArrow ();
			}
		}

		public updateDelegate ShowArrow; //判斷是否顯示箭頭

		//判斷是否可以顯示滾輪面板
		public void CheckShowPLHPanel () {
			// Only the waiting state opens the subscene; the closed and started states do nothing
			// here.
			if (PLHState == PlayerPaymentDefine.PLH_STATE_WAIT) {
				SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene ("payment_luck_horse");
			}
		}

		public void OnPaymentDone (int paymentValue, int rewardRate) {
			// Button type is forced to the get-reward code, and the subscene is marked done before
			// UpdatePaymentDone fires.
			SetButtonType (PlayerPaymentDefine.PLH_BUTTON_TYPE_GET_REWARD);
			this.paymentValue = paymentValue;
			this.rewardRate = rewardRate;
			SingletonBase<SceneManager>.Instance.CurScene.SubSceneIsDone ("payment_luck_horse");
			if (UpdatePaymentDone != null) {
				UpdatePaymentDone();
			}
		}

		public updateDelegate UpdatePaymentDone;

		public void OnPLHCallBackGetRewardDone () {
			if (DelegateShowGetRewardEffect != null) {
				DelegateShowGetRewardEffect();
			}
		}

		public updateDelegate DelegateShowGetRewardEffect;
	}

	public class PayItemData {
		public string ProductID;
		public int id;
		private string _itemName;
		public string itemDescribe, itemDescribe_en;
		public int groupid;
		public int price;
		public int type;
		public int num;
		public int bonus;
		public int arg1, arg2;
		public bool isFirstPay;
		public string itemIconName;
		public string itemBgName;
		public int frequency;

		public string ItemName {
			get { return _itemName; }
			set { _itemName = value; }
		}

	}

	public class MonthCakeData {
		public uint dayLeft; //剩餘天數
		public bool isGetToday; //今日是否領取過

		public MonthCakeData () {
			// Defaults that stand until OnMonthData overwrites both fields.
			dayLeft = 0xffff;
			isGetToday = true;
		}
	}

	public class PayEventLuckyData {
		public int eventID; //包下大禮包的後台ID
		public long endTime; //禮包結束時間
		public List<int> itemIDs; //內包含的禮包ID
		private uint _vers; //禮包的版本

		public PayEventLuckyData () {
			eventID = 0;
			endTime = 0;
			itemIDs = new List<int> ();
			_vers = 0;
		}

		public uint Version {
			get { return _vers; }
			set {
				_vers = value;
				itemIDs.Clear ();
				endTime = 0;
			}
		}
	}

	public class PayEventGeneralData {
		public int eventID; //包下大禮包的後台ID
		public List<int> itemIDs; //內包含的禮包ID
		public bool isReady; //我們認為我們詢問完禮包
		private uint _payItemVersion;

		public PayEventGeneralData () {
			eventID = 0;
			itemIDs = new List<int> ();
			isReady = false;
			_payItemVersion = 0;
		}

		public uint Version {
			get { return _payItemVersion; }
			set {
				// Assigning the same version keeps the current items.
				if (_payItemVersion != value) {
					_payItemVersion = value;
					itemIDs.Clear ();
				}
			}
		}
	}

	public static class PlayerPaymentDefine {
		public const int PLH_STATE_CLOSE = 0; //玩家不具有資格
		public const int PLH_STATE_WAIT = 1; //玩家列為預備名單
		public const int PLH_STATE_START = 2; //玩家列為正式名單
		public const int PLH_BUTTON_TYPE_START_TURN = 0; //免費轉動轉盤
		public const int PLH_BUTTON_TYPE_PAYMENT = 1; //前往付款
		public const int PLH_BUTTON_TYPE_GET_REWARD = 2; //領取獎勵
		public const int ARG1_FIRST_PAYMENT = 0; //約有額度 第一次儲值
		public const int ARG1_LUCKY_PAYMENT = 1; //約有額度 隨機機會
		public const string NORMAL_TYPE_NAME_FIRST_PAY = "ad1"; //判斷是否是第一次付款的normalName
		/// <summary>
		/// Both arrays hold eight entries; the angles step down by 45 degrees, starting from -25.
		/// </summary>
		public static int[] REWARD_RATE = { 125, 90, 175, 80, 100, 200, 70, 150 };
		public static float[] REWARD_RATE_ANGLE = { -25f, -70f, -115f, -160f, -205f, -250f, -295f, -340f };
	}
}
