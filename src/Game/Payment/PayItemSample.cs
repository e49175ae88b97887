/*
 * Draws one purchasable item card on the payment screen from a PayItemData. Setting PayItem runs a
 * fixed series of refreshes: bonus badge, extra-item badge, purchase button, converted amount,
 * title and VIP badge. Month-card items (PAYITEM_TYPE_MONTH) hide all badges and show a wide
 * localized title. Their red button follows the player's daily-claim flag. Other items show a
 * comma-grouped amount and a green button whose price text comes back from PaymentCenter. The
 * button's children are reached by index: 0 is the background sprite, 1 the receive marker and 2
 * the price label.
 */
using UnityEngine;
using System;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Design;
using TcpNet;
using Game.Common;
using Game.Design.Table;
using Game.Play;
using Game.Play.Payment;

namespace Game.Payment 
{
	public class PayItemSample : MonoBehaviour 
	{
		[SerializeField] private GameObject _groupBonus;
		[SerializeField] private GameObject _groupAddition;
		[SerializeField] private GameObject _groupVipBonus;

		[SerializeField] private UISprite _btnDescribe;
		[SerializeField] private UISprite _bgSprite;
		[SerializeField] private UILabel _title;
		[SerializeField] private UILabel _describe;
		[SerializeField] private UILabel _bonusLabel;
		[SerializeField] private UILabel _additionLabel;
		[SerializeField] private UILabel _vipBonusLabel;
		[SerializeField] private UILabel _equalLabel;
		[SerializeField] private GameObject _btnPurchase;

		private PayItemData _payItemData;

		/// <summary>
		/// Shows or hides the highlight background sprite rather than changing its colour.
		/// </summary>
		public void SetBgBright(bool bright)
		{
			if(bright)
			{
				_bgSprite.gameObject.SetActive(true);
			}
			else
			{
				_bgSprite.gameObject.SetActive(false);
			}
		}

		public PayItemData PayItem
		{
			get{ return _payItemData; }	
			set{ 
				_payItemData = value;
				// Every assignment redraws the whole card, including a price lookup for non-month
				// items.
				UpdatePayItem();
			}
		}

		public GameObject BtnPurchase
		{
			get{ return _btnPurchase; }	
		}
		
		private void UpdatePayItem()
		{

		    UpdateBonus();
			UpdateAddition();
			UpdateBtn();
			UpdateDescribeLabel();
			UpdateTitleLabel();
			UpdateVipBonus();
		}
		private void UpdateBonus()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;

			if(isTypeMonth)
			{
				_groupBonus.SetActive(false);
				return;
			}
			
			// The bonus is a percentage with 100 as the base, so a stored 120 yields 20, which is
			// formatted into the description for the current language.
			int baseBonus = 100;
			int bonus = _payItemData.bonus - baseBonus;
			
			if(bonus > 0)
			{
				_groupBonus.SetActive(true);
				
				switch(SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language)
				{
				case BuildLanguage.Taiwan:
					_bonusLabel.text = string.Format(_payItemData.itemDescribe, bonus);
					break;
				case BuildLanguage.English:
					_bonusLabel.text = string.Format(_payItemData.itemDescribe_en, bonus);
					break;
				default:
					_title.text = string.Empty;
					break;			
				}
			}
			else
			{
				_groupBonus.SetActive(false);
			}
		}
		private void UpdateAddition()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;

			if(isTypeMonth)
			{
				_groupAddition.SetActive(false);
				return;
			}

			string itemName = _payItemData.ItemName;
			
			// Only an exactly empty name hides the extra-item badge.
			if(itemName == string.Empty)
			{
				_groupAddition.SetActive(false);
			}
			else
			{
				_groupAddition.SetActive(true);

				_additionLabel.text = itemName;
			}

		}

		private void UpdateVipBonus()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;

			if(isTypeMonth)
			{
				_groupVipBonus.SetActive(false);
				return;
			}

			float vipBonusRate = SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetPayBonusRate(SingletonBase<Game.Play.Player>.Instance.PlayerVip.VipLevel);
			
			// A rate of 1.25 gives 0.25 × 100 = 25 and the label 25%. Rates of 1.0 or below hide
			// the badge.
			string vipBonusRateStr = Convert.ToInt32((vipBonusRate - 1.0f) * 100.0f).ToString();
			
			if(vipBonusRate > 1.0f)
			{
				_groupVipBonus.SetActive(true);
				_vipBonusLabel.text = vipBonusRateStr + "%";
			}
			else
			{
				_groupVipBonus.SetActive(false);
			}
		}
		
		private void UpdateTitleLabel()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;
			
			if(isTypeMonth)
			{
				// Month cards get a wide title spanning the card; other items use a width of 261.
				_title.width = 1206;

				switch(SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language)
				{
				case BuildLanguage.Taiwan:
					_title.text = _payItemData.itemDescribe;
					break;
				case BuildLanguage.English:
					_title.text = _payItemData.itemDescribe_en;
					break;
				default:
					_title.text = string.Empty;
					break;	
				}

				if(_payItemData.isFirstPay)
				{
					uint dayLeft = SingletonBase<Game.Play.Player>.Instance.PlayerPayment.MonthData.dayLeft;
					
					string effectDayString = string.Format(SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.MonthDaysText), dayLeft);
					
					// Appends the remaining-days text, with dayLeft formatted into the
					// MonthDaysText message, in parentheses after the localized description.
					_title.text = _title.text.Insert(_title.text.Length, "(" + effectDayString + ")");
				}
			}
			else
			{
				string processedTitle = ProcessNumberStringAddComma(_payItemData.num.ToString());
				
				_title.width = 261;

				_title.text = processedTitle;
			}
		}
		private void UpdateDescribeLabel()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;
			
			if(isTypeMonth)
			{
				_describe.text = string.Empty;
				_equalLabel.gameObject.SetActive(false);
				return;
			}

			float vipBonusRate = SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>().GetPayBonusRate(SingletonBase<Game.Play.Player>.Instance.PlayerVip.VipLevel);
				
			// The total shown is base plus item bonus plus VIP bonus, each computed as a long.
			// Example: num 1000, bonus 120 and VIP rate 1.5 add 200 and 500, so 1700 displays as
			// 1,700.
			long bonus = (((long)_payItemData.num) * _payItemData.bonus / 100) - _payItemData.num;
			
			long vipBonus = ((long)(_payItemData.num) * System.Convert.ToInt64(vipBonusRate * 100.0f)) / 100 - _payItemData.num;
			
			long describeNum = _payItemData.num + bonus + vipBonus;
			
			_equalLabel.gameObject.SetActive(true);

			_describe.text = ProcessNumberStringAddComma(describeNum.ToString());
		}
		private void UpdateBtn()
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;

			if(isTypeMonth)
			{
				// Child 0 is the button background: red for month cards, green otherwise.
				_btnPurchase.transform.GetChild(0).GetComponent<UISprite>().spriteName = "btnbg_red";
			}
			else
			{
				_btnPurchase.transform.GetChild(0).GetComponent<UISprite>().spriteName = "btnbg_green";
			}

			// A first-pay month card works as a daily claim button: the marker sprite at child 1
			// is shown and the price text at child 2 is cleared.
			if(isTypeMonth && _payItemData.isFirstPay)
			{
				_btnPurchase.transform.GetChild(1).gameObject.SetActive(true);

				_btnPurchase.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;

				// If the card was already claimed today, every sprite under the button is greyed
				// and the marker switches to the received graphic. Otherwise the sprites go back
				// to white and the marker shows the receive graphic.
				if(SingletonBase<Game.Play.Player>.Instance.PlayerPayment.MonthData.isGetToday == true)
				{
                       UISprite[] sprites = _btnPurchase.GetComponentsInChildren<UISprite>();
						
						for(int i = 0; i < sprites.Length; i++)
						{
							sprites[i].color = Color.gray;
						}
						
						_btnPurchase.transform.GetChild(1).GetComponent<UISprite>().spriteName = "t_getreceived";
				}
                else
                {
						UISprite[] sprites = _btnPurchase.GetComponentsInChildren<UISprite>();
						
						for(int i = 0; i < sprites.Length; i++)
						{
							sprites[i].color = Color.white;
						}
						
						_btnPurchase.transform.GetChild(1).GetComponent<UISprite>().spriteName = "t_receive";
                }					

			}
			else
			{   

			      _btnPurchase.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
                              
				 // The loading overlay goes up before the price lookup. SetBtnDescribe lowers it
				 // when the callback runs, and with the cache-based GetPayItemPrice that happens
				 // before this call returns.
				 if(!SceneManager.Instance.IsShowHorseLoading())
				   {
				        SceneManager.Instance.ShowHorseLoading(LoadingType.normal, true);
				   }
				
							
				
				SingletonBase<PaymentCenter>.Instance.GetPayItemPrice
				( 
					_payItemData.ProductID, 
					new PaymentCenter.CbGetprice(SetBtnDescribe)
				);

				_btnPurchase.transform.GetChild(1).gameObject.SetActive(false);

                UISprite[] bsprites = _btnPurchase.GetComponentsInChildren<UISprite>();
						
				for(int i = 0; i < bsprites.Length; i++)
				{
					bsprites[i].color = Color.white;
				}
			}
		}

		/// <summary>
		/// Price callback from PaymentCenter. An empty string means no store price is cached, so
		/// the item's USD price minus one cent is shown instead: a price of 5 shows as US$4.99.
		/// </summary>
		private void SetBtnDescribe(string des)
		{
			bool isTypeMonth = _payItemData.type == PlayerPayment.PAYITEM_TYPE_MONTH;

                 SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);

			if(isTypeMonth && _payItemData.isFirstPay)
			{
				_btnPurchase.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
			}
			else if(des == string.Empty)
			{
				float usprice = _payItemData.price - 0.01f;
				
				_btnPurchase.transform.GetChild(2).GetComponent<UILabel>().text = "US$" + usprice.ToString();
			}
			else
			{
				_btnPurchase.transform.GetChild(2).GetComponent<UILabel>().text = des;
			}
		}
		
		/// <summary>
		/// Inserts thousands separators from the right; each step covers 3 digits plus the comma
		/// just added, hence i += 4. Trace "1234567": i=3 inserts at 4 giving "1234,567", i=7
		/// inserts at 1 giving "1,234,567", and i=11 stops. Strings of 3 or fewer characters come
		/// back unchanged.
		/// </summary>
		private string ProcessNumberStringAddComma(string num)
		{
			for(int i = 3; i < num.Length; i += 4)
			{
				int insertPos = num.Length - i;

				// Skips the insert when a comma already sits just left of the position.
				if(!num.Substring(insertPos - 1,1).Equals(","))
				{
					num = num.Insert(insertPos, ",");
				}
			}

			return num;
		}
	}
}
