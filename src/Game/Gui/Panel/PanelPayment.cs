/*
 * Shows the purchasable pay items and the player's VIP progress, and routes purchase, close and
 * VIP actions. Redraws are batched: UpdatePanel only sets a dirty flag, and OnPanelUpdate starts
 * the InitOrUpdatePanel coroutine at most once per half second. That coroutine waits for end of
 * frame, then fills the VIP bar and icon. Next it reuses or instantiates one PayItemSample row per
 * item id, hides surplus rows and sorts them. While the panel is enabled, the player's payment and
 * VIP change callbacks point at UpdatePanel, so outside changes only mark the panel dirty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Payment;
using Game.Play;
using Game.Play.Payment;

namespace Game.Gui.Panel
{
    public class PanelPayment : PanelBase
	{
        #region Variables

        [SerializeField]
        GameObject _payItemBase = null;
        [SerializeField]
        GameObject _btnClose = null;
        [SerializeField]
        GameObject _btnVip = null;
        [SerializeField]
        UIGrid _grid=null;
        [SerializeField]
        UIProgressBar _vipProgressBar = null;
        [SerializeField]
        UILabel _vipProgressBarLabel = null;
        [SerializeField]
        UILabel _vipDescribeLabel = null;
        [SerializeField]
        UILabel _vipIconNum = null;
        [SerializeField]
        UISprite _vipIconSprite = null;

        /// <summary>
        /// Pool of created rows; rows are reused by index across refreshes and never destroyed,
        /// only hidden.
        /// </summary>
        List<PayItemSample> _payItemList;
        /// <summary>
        /// Time.time when the last refresh was started, used for the half-second throttle.
        /// </summary>
        float checkTimer;
        /// <summary>
        /// Set by UpdatePanel and consumed by OnPanelUpdate.
        /// </summary>
        bool IsDirty;

        #endregion

        #region PanelBase Callback

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClose).onClick = OnCloseBtnClick;
            _payItemList = new List<PayItemSample>();
            checkTimer = 0.0f;
            // Starts dirty so the first frames after awake build the panel.
            IsDirty = true;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
            // Example: a refresh starts at 3.0 s, then UpdatePanel is called at 3.2 s; nothing
            // runs until Time.time passes 3.5 s, and several calls in that window collapse into
            // one refresh.
            if (Time.time > checkTimer + 0.5f && IsDirty)
            {
                checkTimer = Time.time;
                // Cleared before the coroutine runs, so a change arriving during the refresh marks
                // the panel dirty again and gets its own later refresh.
                IsDirty = false;
                StartCoroutine("InitOrUpdatePanel");
            }
        }

        protected override void OnPanelEnable()
        {
            // Marks dirty so a reopened panel redraws with current data, then hooks the player
            // callbacks.
            UpdatePanel();
            InitDelegate();
        }

        protected override void OnPanelDisable()
        {
            UninitDelegate();
        }

        protected override void OnPanelDestroy()
        {
        }
        #endregion

        #region Object callbacks
        public void UpdatePanel()
        {
            IsDirty = true;
        }

        IEnumerator InitOrUpdatePanel()
        {
            // Player data is read only after the end of the frame in which the refresh was
            // scheduled.
            yield return new WaitForEndOfFrame();
            {
                int vipLv = SingletonBase<Player>.Instance.PlayerVip.VipLevel;

                int payed = SingletonBase<Player>.Instance.PlayerVip.PayedUSD;

                int needPay = SingletonBase<Player>.Instance.PlayerVip.NeedPayUSD;

                // At the top level the bar is shown full and labeled with the total paid only,
                // without a next-level description.
                if (vipLv == PlayerVip.MaxVipLevel)
                {
                    _vipProgressBar.value = (float)payed / (float)(payed);
                    _vipProgressBarLabel.text = string.Format("{0}", payed);
                    _vipDescribeLabel.text = string.Empty;
                }
                else
                {
                    // Example: payed 30, needPay 100 gives a bar value of 0.3, the label "30/100",
                    // and a description formatted with 70 still needed for level vipLv + 1; the
                    // float casts avoid integer division.
                    _vipProgressBar.value = (float)payed / (float)(needPay);
                    _vipProgressBarLabel.text = string.Format("{0}/{1}", payed, needPay);
                    _vipDescribeLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.VIP_BAR_DES), needPay - payed, vipLv + 1);
                }

                // Level 0 shows the "_g" sprite with no number; any other level shows the "_p"
                // sprite with the level number.
                if (vipLv == 0)
                {
                    _vipIconNum.text = string.Empty;
                    _vipIconSprite.spriteName = "btn_Vip_g";
                }
                else
                {
                    _vipIconNum.text = vipLv.ToString();
                    _vipIconSprite.spriteName = "btn_Vip_p";
                }
            }

            List<int> ids = SingletonBase<Player>.Instance.PlayerPayment.GeneralData.itemIDs;

            // Rows past the current id count are hidden but kept; e.g. 6 pooled rows and 4 ids
            // hide rows 4 and 5.
            for (int i = ids.Count; i < _payItemList.Count; i++)
            {
                _payItemList[i].gameObject.SetActive(false);
            }

            //Sample Update
            for (int i = 0; i < ids.Count; i++)
            {
                int _id = ids[i];
                PayItemSample _payItemSample;

                // Reactivates an existing row when one is pooled at this index; otherwise it
                // instantiates one and appends it to the pool.
                if (i < _payItemList.Count)
                {
                    _payItemList[i].gameObject.SetActive(true);
                    _payItemSample = _payItemList[i];
                }
                else
                {
                    _payItemSample = CreatePayItemSample();
                    _payItemList.Add(_payItemSample);
                }

                PayItemData _payItemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(_id);
                _payItemSample.PayItem = _payItemData;

                // Reassigned on every refresh; assignment with = replaces the handler, so repeated
                // refreshes do not stack handlers.
                UIEventListener.Get(_payItemSample.BtnPurchase).onClick = OnBtnPurchaseClick;
            }

            // Sorting has to happen after data assignment, since the comparer reads each row's
            // PayItem.
            SortPayItem();
        }

        PayItemSample CreatePayItemSample()
        {
            GameObject _duppedObjec = Instantiate(_payItemBase) as GameObject;

            // Parented under the grid; the scale is then reset to one, because setting
            // transform.parent keeps the world transform and changes the local scale.
            _duppedObjec.transform.parent = _grid.transform;
            _duppedObjec.transform.localScale = Vector3.one;
            return _duppedObjec.GetComponent<PayItemSample>();
        }

        void SortPayItem()
        {
            // Order: inactive rows first, then month-type items, then the remaining items by
            // descending price (the CompareTo result is negated); e.g. prices 30 and 100 place 100
            // first.
            _payItemList.Sort((x, y) =>
            {
                if (!x.gameObject.activeInHierarchy && !y.gameObject.activeInHierarchy)
                {
                    return 0;
                }
                if (!x.gameObject.activeInHierarchy)
                {
                    return -1;
                }
                if (!y.gameObject.activeInHierarchy)
                {
                    return 1;
                }

                if (x.PayItem.type == PlayerPayment.PAYITEM_TYPE_MONTH)
                {
                    return -1;
                }
                if (y.PayItem.type == PlayerPayment.PAYITEM_TYPE_MONTH)
                {
                    return 1;
                }

                return -x.PayItem.price.CompareTo(y.PayItem.price);
            });

            //sort index
            for (int i = 0; i < _payItemList.Count; i++)
            {
                // Sibling order is made to match the sorted list. Even list indexes get a dim
                // background and odd ones a bright one; hidden rows at the front count toward this
                // alternation.
                _payItemList[i].transform.SetSiblingIndex(i);

                if (i % 2 == 0)
                {
                    _payItemList[i].SetBgBright(false);
                }
                else
                {
                    _payItemList[i].SetBgBright(true);
                }
            }

            _grid.enabled = true;
        }

        void InitDelegate()
        {
            // These callback fields hold one delegate each, so this replaces any other listener;
            // changes only mark the panel dirty.
            SingletonBase<Player>.Instance.PlayerPayment.onPayeventGeneralDirty = UpdatePanel;
            SingletonBase<Player>.Instance.PlayerVip.onUpdateVipInfo = UpdatePanel;
        }

        void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerPayment.onPayeventGeneralDirty = null;
            SingletonBase<Player>.Instance.PlayerVip.onUpdateVipInfo = null;
        }

        void OnCloseBtnClick(GameObject btn)
        {
            // The close button goes to the lucky-horse sub-scene when that state is waiting or
            // started, and to the payment sub-scene otherwise.
            if (SingletonBase<Player>.Instance.PlayerPayment.PLHState == PlayerPaymentDefine.PLH_STATE_WAIT)
            {
                SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");
            }
            else if (SingletonBase<Player>.Instance.PlayerPayment.PLHState == PlayerPaymentDefine.PLH_STATE_START)
            {   
                SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");
            }
            else 
            {
                SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("payment");
            }
        }

        void OnBtnVipClick(GameObject btn)
        {
            SingletonBase<Game.Core.Scene.SceneManager>.Instance.CurScene.Switch2SubScene("vip");
        }

        void OnBtnPurchaseClick(GameObject btn)
        {
            // Expects the purchase button to be a direct child of the row object that carries the
            // PayItemSample.
            PayItemSample _payItemSample = btn.transform.parent.GetComponent<PayItemSample>();

            // A first-pay month item never starts a purchase here. It only shows an info message,
            // with TryGetMonthCakeMoney as its callback and the days left, when today's reward is
            // not yet collected. Every other item starts a purchase by id.
            if (_payItemSample.PayItem.type == PlayerPayment.PAYITEM_TYPE_MONTH
                && _payItemSample.PayItem.isFirstPay == true)
            {
                //月卡首日判定
                if (!SingletonBase<Player>.Instance.PlayerPayment.MonthData.isGetToday)
                {
                    SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowInfoMsg(SysMsgID.GetMonthCakeMsg, 0f,
                        SingletonBase<Player>.Instance.PlayerPayment.TryGetMonthCakeMoney,
                        SingletonBase<Player>.Instance.PlayerPayment.MonthData.dayLeft
                        );
                }
            }
            else
            {
                int _id = _payItemSample.PayItem.id;
                SingletonBase<PaymentCenter>.Instance.StartPurchase(_id);
            }
        }

        #endregion
    }
}
