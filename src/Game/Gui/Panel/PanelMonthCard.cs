/*
 * Shows the month card offer with its price and lets the player close it or start the month card
 * purchase. Closing, buying and a missing item all switch away the month_Card sub-scene.
 */
using System.Collections;
using System.Collections.Generic;

using Game.Core.Gui.Panel;
using Game.Core.Event;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Play;

using UnityEngine;
using Game.Payment;
using Game.Play.Payment;
using Game.Core.Data;

namespace Game.Gui.Panel
{
    public class PanelMonthCard : PanelBase
    {

        #region SerializeField

        [SerializeField]
        private GameObject _btnClosePanel;

        [SerializeField]
        private GameObject _btnBuyMonthCard;

        [SerializeField]
        private UILabel _labelPaymentNeedMoney;

        #endregion

        #region override

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
            UIEventListener.Get(_btnBuyMonthCard).onClick = BuyMonthCard;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelEnable()
        {
            StartCoroutine(InitPanel());
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        #endregion

        /// <summary>
        /// Waits one frame at a time until every child UISprite has an atlas, checking them in
        /// order, then fills in the price; with no child sprites the price is shown at once.
        /// </summary>
        private IEnumerator InitPanel()
        {
            UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();

            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }

            ShowPaymentNeedMoney();

        }

        private void ClosePanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("month_Card");
        }

        private void BuyMonthCard(GameObject btnObj)
        {
            // The panel is switched away before the purchase starts, and the item is looked up
            // again rather than reused from the price step.
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("month_Card");

            PayItemData _itemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataByType(PlayerPayment.PAYITEM_TYPE_MONTH);
            SingletonBase<PaymentCenter>.Instance.StartPurchase(_itemData.id);
        }

        private void ShowPaymentNeedMoney()
        {
            PayItemData _itemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataByType(PlayerPayment.PAYITEM_TYPE_MONTH);

            // Without a month item the panel closes instead of showing a price.
            if (_itemData != null)
            {
                // The price text arrives later through the SetPaymentNeedMoneyDescribe callback.
                SingletonBase<PaymentCenter>.Instance.GetPayItemPrice(_itemData.ProductID, SetPaymentNeedMoneyDescribe);
            }
            else
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("month_Card");
            }
        }

        private void SetPaymentNeedMoneyDescribe(string des)
        {
            PayItemData _itemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataByType(PlayerPayment.PAYITEM_TYPE_MONTH);

            // An empty description falls back to the item's own price lowered by 0.01 and prefixed
            // with US$, so a price of 5 shows US$4.99. Any other text is shown unchanged.
            if (des == string.Empty)
            {
                float answer = _itemData.price - 0.01f;
                _labelPaymentNeedMoney.text = string.Format("US${0}", answer);
            }
            else
            {
                _labelPaymentNeedMoney.text = string.Format("{0}", des);
            }
        }

    }
}
