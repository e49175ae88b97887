/*
 * Shows a limited-time offer: its base and bonus coins, remaining purchase count, store price and
 * a live countdown. Awake wires the close and buy buttons, and each enable starts InitPanel.
 * InitPanel waits for sprite atlases, then picks the item and fills the fields. The item id saved
 * in _itemId is then used by the price lookup, the price callback and the buy button.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Gui.Panel;
using System.Collections.Generic;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Play;
using System;
using Game.Common;
using Game.Payment;

namespace Game.Gui.Panel
{
public class PanelPreferentialPayment : PanelBase 
{
	#region label
	[SerializeField] private GameObject _btnClosePanel ;
	[SerializeField] private GameObject _btnBuyNow ;
	[SerializeField] private GameObject _groupLastTimeObj ;
	[SerializeField] private UISprite _spriteBigBg ;
	
	[SerializeField] private UILabel _labelBaseMoney ;
	[SerializeField] private UILabel _labelAddMoney ;
	[SerializeField] private UILabel _labelPaymentNeedMoney ;
	[SerializeField] private UILabel _labelLastTime ;
	[SerializeField] private UILabel _labelLastQuantity ;
	
	#endregion
	
	
	protected override void OnPanelAwake () 
	{
		UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
		UIEventListener.Get(_btnBuyNow).onClick = OnBuyNow;
	}
	
	protected override void OnPanelStart () 
	{
	}
	
	protected override void OnPanelEnable () 
	{
		// Restarts on every enable, so the offer data and countdown are refreshed each time the
		// panel opens.
		StartCoroutine(InitPanel());
	}
	
	protected override void OnPanelDisable () 
	{
	}
	
	protected override void OnPanelUpdate () 
	{
	}
	
	protected override void OnPanelDestroy () 
	{
	}
	
	IEnumerator InitPanel()
	{
		UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();
		
		for(int i = 0; i < _sprites.Length; i++)
		{
			// Polls each sprite once per frame until its atlas is set.
			while(_sprites[i].atlas == null)
			{
				yield return null;
			}
		}
		
		// ShowLuckyPaymentMsg must run first, because it sets _itemId for the price lookup.
		ShowLuckyPaymentMsg();
		ShowPaymentNeedMoney();
		ShowLastTime();
	}
	
	private void ClosePanel(GameObject btnObj)
	{
		SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("preferential_payment");
	}
	
	private void OnBuyNow(GameObject btnObj)
	{
		// Switches away from this panel's sub-scene first, then starts the purchase for the chosen
		// item.
		SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("preferential_payment");
		SingletonBase<PaymentCenter>.Instance.StartPurchase(_itemId);
	}
	
	/// <summary>
	/// Stays 0 when LuckyData.itemIDs is empty; otherwise it holds the last id in that list.
	/// </summary>
	int _itemId = 0;
	private void ShowLuckyPaymentMsg()
	{
		foreach(int pid in SingletonBase<Player>.Instance.PlayerPayment.LuckyData.itemIDs)
		{
			_itemId = pid;
		}
		Game.Play.Payment.PayItemData thisItem = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(_itemId);

		int baseCoin 	= thisItem.num;
		// Bonus is a percentage of the total payout. With num 1000 and bonus 150: 1000/100*150 -
		// 1000 = 500 extra coins.
		float addAmount = thisItem.num / 100.0f * thisItem.bonus - thisItem.num;
		int times 		= thisItem.frequency;

		long longAddAmount = (long)addAmount;

		_labelBaseMoney.text 	= baseCoin.ToString();
		_labelAddMoney.text 	= longAddAmount.ToString();
		_labelLastQuantity.text = times.ToString();
		
		int arg1 = thisItem.arg1;
		// arg1 0 uses the "ad1" background; arg1 1 uses the item's name as the sprite and shows
		// the countdown group; any other value changes neither.
		if(arg1 == 0)
		{ 
			_spriteBigBg.spriteName = "ad1";
		}else
		if(arg1 == 1)
		{
			_spriteBigBg.spriteName = thisItem.ItemName;
			_groupLastTimeObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// receipt return consequence to set description price.
	/// </summary>
	private void ShowPaymentNeedMoney()
	{
		Game.Play.Payment.PayItemData thisItem = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(_itemId);
		// The price comes back asynchronously through SetPaymentNeedMoneyDescribe.
		SingletonBase<PaymentCenter>.Instance.GetPayItemPrice(thisItem.ProductID, SetPaymentNeedMoneyDescribe);
	}

	void SetPaymentNeedMoneyDescribe(string des)
	{
		Game.Play.Payment.PayItemData thisItem = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(_itemId);
		// An empty store price falls back to the table price minus 0.01, so a price of 5 is shown
		// as US$4.99.
		if(des == string.Empty)
		{
			float fengty = thisItem.price - 0.01f;
			_labelPaymentNeedMoney.text = string.Format("[b]US${0}[/b]",fengty);
		}else
		{
			_labelPaymentNeedMoney.text = string.Format("[b]{0}[/b]",des);
		}
	}
	
	private void ShowLastTime()
	{
		StartCoroutine(UpdateLastTime());
	}
	
	private IEnumerator UpdateLastTime()
	{
		long _endTime = SingletonBase<Player>.Instance.PlayerPayment.LuckyData.endTime;
		
		// endTime is compared with DateTime.Now.Ticks, which are local-time ticks of 100 ns; the
		// loop ends once that moment passes and leaves the last text shown.
		while(System.DateTime.Now.Ticks < _endTime)
		{
			// 3725 seconds left gives 1:02:05; hours are not capped at 24.
			long  _lastTimeSec = (_endTime - System.DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;

			long _sec = _lastTimeSec % 60;
			long _min = ( _lastTimeSec % 3600 ) / 60;
			long _hour = _lastTimeSec / 3600;

			_labelLastTime.text = string.Format("{0}:{1:00}:{2:00}", _hour, _min, _sec);
			
			// Redraws ten times a second so the seconds field never lags by a whole second.
			yield return new WaitForSeconds(0.1f);
		}
	}
	
}
}
