/*
 * Runs in-app purchases through BillingPlatform and the game server. StartPurchase leads to
 * CheckUnconsumePurchase and then SendMDPCreate, which sends CMD_MDP_CREATE. The server's reply in
 * OnMDPCreate starts the store purchase, whose receipt goes back in CMD_MDP_FINISH, and
 * OnMDPFinish triggers consumption, tracking and ClosePurchase. buyingPayItemData holds the item
 * in flight between these steps. Store prices from the inventory callback are cached by product ID
 * for GetPayItemPrice, and a leftover unconsumed purchase is settled before a new purchase and
 * after each close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TitanUtil;
using TcpNet;
using Game.Play.Payment;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Net.NetCmd;
using Game.Core.Billing;
using Game.Core.Conf;
using Game.Conf;
using Game.Common;
using Game.Play;
using Prime31;

namespace Game.Payment
{
    public class PaymentCenter : SingletonBase<PaymentCenter>
    {
	#region const
	        /// <summary>
	        /// Both server acknowledgements use 0 for success; any other response ID is logged and
	        /// ends the purchase as failed.
	        /// </summary>
	        public const int ACK_MDPC_OK = 0;		//MDP購買
	        public const int ACK_MDPS_OK = 0;		//MDP結算
	#endregion

		/// <summary>
		/// Non-null while a purchase is in flight. SendMDPCreate starts a new one only when it is
		/// null, and ClosePurchase clears it.
		/// </summary>
		private PayItemData buyingPayItemData;
		
		private Dictionary<string, string> productID2localPrice = new Dictionary<string, string>();
		private BillingPlatform _billingPlatform;
		
	#region MonoBehaviour
		
		/// <summary>
		/// Time of the last inventory check. Update runs the check at most about once per second,
		/// and only when PlayerPayment marks its inventory dirty.
		/// </summary>
		private float OneSecTimer = 0f;
		void Update () 
		{
			// 定期向Google詢問UnConsumed指令        
			if (Time.time > OneSecTimer + 1f)
			{
				OneSecTimer = Time.time;
				
				if(SingletonBase<Player>.Instance.PlayerPayment.isInventoryDirty)
				{
					SingletonBase<Player>.Instance.PlayerPayment.TryInventoryProductIDs();
					SingletonBase<Player>.Instance.PlayerPayment.isInventoryDirty = false;
				}
			}

			if(productID2localPrice == null)
			{
				productID2localPrice = new Dictionary<string, string>();
			}
        }
	#endregion
		//----------------------------------------------------------------------------------
	#region IAP
		public void InitInAppPurchase()
		{
			_billingPlatform = new BillingPlatform();	
			buyingPayItemData = null;
		}

		public void InventoryProductID(string[] produectIDs)
		{
			// The month card and the limited pack may buy before the payment sub-scene has woken.
			if(_billingPlatform == null)
			{
				InitInAppPurchase();
			}

			ConfigBilling configBilling = SingletonBase<ConfigManager>.Instance.GetConfig<ConfigBilling>();

			string rsa = configBilling.GoogleIABRsa;
			
			// This callback is replaced on every call. When the product list arrives, it notifies
			// PlayerPayment listeners and inserts or overwrites each SKU's localized price in the
			// cache.
			_billingPlatform.cbInventoryDone = delegate()
			{
				if(SingletonBase<Player>.Instance.PlayerPayment.onPayeventGeneralDirty != null)
				{
					SingletonBase<Player>.Instance.PlayerPayment.onPayeventGeneralDirty();
				}

				if(_billingPlatform.Skus != null)
				{
					for(int i = 0; i < _billingPlatform.Skus.Count; i++)
					{
						if(!productID2localPrice.ContainsKey(_billingPlatform.Skus[i].productId))
						{
							productID2localPrice.Add(_billingPlatform.Skus[i].productId, _billingPlatform.Skus[i].price);
						}
						else
						{
							productID2localPrice[_billingPlatform.Skus[i].productId] = _billingPlatform.Skus[i].price;
						}
					}
				}
			};

			// This compares references, so the list is requested again only when a different array
			// instance is passed, even if its contents match.
			if(_billingPlatform.ProductIDs != produectIDs)
			{
				StartCoroutine(_billingPlatform.RequestProductList(rsa, produectIDs));
				_billingPlatform.ProductIDs = produectIDs;
			}
		}

		public void StartPurchase(int payItemID)
		{

		    // The loading overlay stays up until ClosePurchase hides it.
		    SceneManager.Instance.ShowHorseLoading(LoadingType.normal, true);

			SingletonBase<Player>.Instance.PlayerPayment.TryInventoryProductIDs();

			// Started by name so it can take the item ID. It waits for the unconsumed-purchase
			// list before deciding whether to buy.
			StartCoroutine("CheckUnconsumePurchase", payItemID);
		}
		
		public void ClosePurchase(bool success)
		{
 			SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
			
			buyingPayItemData = null;	

			if(success)
			{
				SceneManager.Instance.ShowInfoMsg(SysMsgID.PaymentSuccess);
			}
			else
			{
				SceneManager.Instance.ShowInfoMsg(SysMsgID.PaymentFail, 0f, null, new string[]{"try again later."}); 
			}
			
			// Each close queries the inventory again and settles the first leftover unconsumed
			// purchase, if there is one.
			StartCoroutine("ReinventoryAndCheckUnconsume");
		}
		

		IEnumerator ReinventoryAndCheckUnconsume()
		{
			SingletonBase<Player>.Instance.PlayerPayment.TryInventoryProductIDs();
			
			// Polls every 0.2 s until the billing platform has filled the unconsumed list, with no
			// time limit.
			while (_billingPlatform.UnConsumedPurchase == null)
			{
				yield return new WaitForSeconds(0.2f);
			}
			
			if(_billingPlatform.UnConsumedPurchase.Count > 0)
			{
				SendMDFinishUnconsume(_billingPlatform.UnConsumedPurchase[0]);
			}
		}

		
		IEnumerator CheckUnconsumePurchase(int payItemID)
		{
			while (_billingPlatform.UnConsumedPurchase == null)
			{
				yield return new WaitForSeconds(0.2f);
			}
			
			if(_billingPlatform.UnConsumedPurchase.Count > 0)
			{
				// Only the first leftover purchase is settled, and the requested item is not
				// bought in this run.
				SendMDFinishUnconsume(_billingPlatform.UnConsumedPurchase[0]);
			}
			else
			{
				StartCoroutine("SendMDPCreate", payItemID);
			}
		}
		
	#endregion 
		//----------------------------------------------------------------------------------
	#region Send
		private IEnumerator SendMDPCreate(int _payItemID)
		{
			int con = 0;
			while(_billingPlatform.Skus == null)
	        {
				// Waits ten times for 0.2 s, about 2 s, for the SKU list. If the list is still
				// missing, the purchase closes as failed.
				if(con < 10)
				{
					yield return new WaitForSeconds(0.2f);
				}
				else
				{
					ClosePurchase(false);
					yield break;
				}
				con++;
	        }

			PayItemData itemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(_payItemID);
			
			if(itemData != null && buyingPayItemData == null)
			{
				// The USD price is truncated to a whole number for the packet.
				uint priceUSD = (uint)(itemData.price);
				
				// The amount including the bonus percentage is multiplied as a long before
				// narrowing: num 1000 with bonus 120 sends 1200.
				int NumWithBonus = (int)(((long)itemData.num * (long)itemData.bonus) / 100);


				string ProductID = itemData.ProductID;
				

				FlashRequestWithStr cmd = new FlashRequestWithStr(NetSendCmd.CMD_MDP_CREATE);	

				// The write order is the CMD_MDP_CREATE packet layout: product ID, item ID as a
				// short, price, then amount.
				cmd.writeString(ProductID);			
				cmd.writeShort(_payItemID);
				cmd.writeDword(priceUSD);
				cmd.writeInt(NumWithBonus);
				
				SingletonBase<NetAgent>.Instance.Send(cmd.getPacketData());
				
				buyingPayItemData = itemData;
			}
			else
			{
				ClosePurchase(false);
			}
		}
		
		public void OnMDPCreate(int responseID, string UJTradeID)
		{
			switch( responseID )
			{
			case ACK_MDPC_OK:
				// Uses the item stored when the create request was sent and passes the server's
				// trade ID to the store purchase.
				StartCoroutine(PurchaseProduct(buyingPayItemData.ProductID, UJTradeID));
				break;
			default:
				Log.Warn("MDPCreate fail. ack({0})", responseID);
				ClosePurchase(false);
				break;
			}	
		}

		private IEnumerator PurchaseProduct(string ProductID, string UJTradeID)
		{	
			// Polled once per frame until the store finishes. Any error closes the purchase as
			// failed without contacting the server.
			BillingPlatformPurchaseRequest req = _billingPlatform.Purchase(ProductID, UJTradeID);
	        
			while (!req.IsDone) 
			{
	            yield return null;
	        }
			
			if (req.Error != null) 
			{
				ClosePurchase(false);
				
				yield break;
			}

			//送出MDPFinish
			string orderID = req.purchase.orderId;
			string TPVerifyJson = req.purchase.originalJson;
			string TPSignature = req.purchase.signature;
			SendMDPFinish(orderID, TPVerifyJson, TPSignature);
		}
		
		public void SendMDPFinish(string orderID, string TPVerifyJson, string TPSignature)
		{
			// The trade number the billing platform recorded for the current purchase leads the
			// finish packet.
			string tradeNo = _billingPlatform.TradeNo;
			
			FlashRequestWithStr cmd = new FlashRequestWithStr(NetSendCmd.CMD_MDP_FINISH);
			
			//交易單號
			cmd.writeString(tradeNo);           //STR

			cmd.writeString(orderID);	//STR
			cmd.writeString(TPVerifyJson);	    //STR
			cmd.writeString(TPSignature);		//STR

			SingletonBase<NetAgent>.Instance.Send(cmd.getPacketData());
		}

		public void SendMDFinishUnconsume(GooglePurchase purchase)
		{
		    
			// For a leftover purchase, the trade number is read from the purchase's developer
			// payload.
			string tradeNo          = purchase.developerPayload;
			string orderID          = purchase.orderId;
			string TPVerifyJson     = purchase.originalJson;
			string TPSignature      = purchase.signature;

			
			// A placeholder item carrying only the product ID lets ConsumePurchase consume this
			// purchase once the server confirms it.
			buyingPayItemData = new PayItemData();
			buyingPayItemData.ProductID = purchase.productId;

			
			FlashRequestWithStr cmd = new FlashRequestWithStr(NetSendCmd.CMD_MDP_FINISH);
			
			cmd.writeString(tradeNo);           //STR
			cmd.writeString(orderID);			//STR
			cmd.writeString(TPVerifyJson);	    //STR
			cmd.writeString(TPSignature);		//STR

			SingletonBase<NetAgent>.Instance.Send(cmd.getPacketData());
		}
		
		public void OnMDPFinish(int responseID)
		{
			switch( responseID )
			{
			case ACK_MDPS_OK:
				// ConsumePurchase is started by name, so stopping it by name first leaves only one
				// consumption running.
				StopCoroutine("ConsumePurchase");
				StartCoroutine("ConsumePurchase");
				break;
			default:
				Log.Warn("MDP settle fail. ack({0})", responseID);
				ClosePurchase(false);
				break;
			}
		}
		
		private IEnumerator ConsumePurchase()
		{

			string[] ProductIDs = new string[]{buyingPayItemData.ProductID};
			
			BillingPlatformConsumeRequest req = _billingPlatform.ConsumePurchase(ProductIDs);
			
			while(!req.IsDone)
			{
				yield return null;
			}
			
			if(req.Error != null)
			{
				Log.Warn(req.Error.ToString());
				ClosePurchase(false);
				
				yield break;
			}
			// Tracking runs only after the store reports a successful consume.
			RecordPartyPayment(buyingPayItemData);
			buyingPayItemData = null;

			ClosePurchase(true);
		}
		
		
		public delegate void CbGetprice(string price);
		/// <summary>
		/// Answers at once from the price cache; the callback gets an empty string when the product
		/// has no cached price.
		/// </summary>
		public void GetPayItemPrice(string productID, CbGetprice cb)
		{
			if(productID2localPrice != null && productID2localPrice.ContainsKey(productID))
			{
				cb(productID2localPrice[productID]);
			}
			else
			{
				cb(string.Empty);
			}
		}

		/// <summary>
		/// Waits about 2 s at most for the SKU list, then scans it for the product. It passes an
		/// empty string when the list never arrives or has no match.
		/// </summary>
		private IEnumerator GetPayItemPriceCoroutine(string productID, CbGetprice cb)
		{
			int con = 0;
			while(_billingPlatform.Skus == null)
			{
				if(con < 10)
				{
					yield return new WaitForSeconds(0.2f);
				}
				else
				{
					if(cb != null)
						cb(string.Empty);
					yield break;
				}
				con++;
			}
			for(int i = 0; i < _billingPlatform.Skus.Count; i++)
			{
				if(_billingPlatform.Skus[i].productId.Equals(productID))
				{
					cb(_billingPlatform.Skus[i].price);
					yield break;
				}
			}

			cb(string.Empty);
		}

		private void RecordPartyPayment(PayItemData data)
		{
			// Reports one unit in USD at the item's price.
			Partytrack.sendPayment(data.ProductID, 1, "USD", Convert.ToDouble(data.price));
		}
	#endregion
	}
}
