/*
 * Shows a button with the remaining purchase count of the lucky payment offer, and opens the
 * preferential_payment sub scene when the button is tapped. The first check waits until every
 * child sprite has an atlas. After that, PlayerPayment calls CheckShowBtn through
 * onPayeventLuckyDirty while this component is enabled. CheckShowBtn also sets isShowLuckyPrompt,
 * which is true only when the button ends up visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Common;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;
using UnityEngine;

namespace Game.Play.Payment
{
    public class LuckyPaymentPrompt : MonoBehaviour
    {
        [SerializeField]
        private GameObject _btnLastQuantity;

        [SerializeField]
        private UILabel _labelLastQuantity;

        void Awake()
        {
            UIEventListener.Get(_btnLastQuantity).onClick = ShowPanel;
        }

        void OnEnable()
        {
            SingletonBase<Player>.Instance.PlayerPayment.onPayeventLuckyDirty = CheckShowBtn;
        }

        void OnDisable()
        {
            if (GameRuntime.IsShuttingDown) return;
            SingletonBase<Player>.Instance.PlayerPayment.onPayeventLuckyDirty = null;
        }

        void Start()
        {
            StartCoroutine(Init());
        }

        void Update()
        {

        }

        /// <summary>
        /// 加载完所有贴图資源才能继续顯示镜头
        /// </summary>
        IEnumerator Init()
        {
            var _sprites = this.gameObject.GetComponentsInChildren<UISprite>();
            for (var i = 0; i < _sprites.Length; i++)
            {
                // Waits one frame at a time for each sprite in turn, so the check runs only after
                // all of them have an atlas.
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }

            CheckShowBtn();
        }

        void CheckShowBtn()
        {
            SingletonBase<Player>.Instance.PlayerPayment.isShowLuckyPrompt = false;

            var configPatchConfig = SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance();
            // The button is hidden in APK_MODE.MyCard, when the offer has no items, when it has
            // expired, or when no purchases are left.
            if (configPatchConfig.ApkMode == APK_MODE.MyCard)
            {
                _btnLastQuantity.SetActive(false);
                return;
            }

            var itemCount = SingletonBase<Player>.Instance.PlayerPayment.LuckyData.itemIDs.Count;
            if (itemCount == 0)
            {
                _btnLastQuantity.SetActive(false);
                return;
            }

            var t = SingletonBase<Player>.Instance.PlayerPayment.LuckyData.endTime;
            // endTime is compared with DateTime.Now.Ticks, so it is held in ticks, and the offer
            // counts as ended from that tick on.
            if (DateTime.Now.Ticks >= t)
            {
                _btnLastQuantity.SetActive(false);
                return;
            }

            var id = 0;
            // The loop keeps overwriting id, so the last item in the enumeration order of itemIDs
            // decides which count is shown.
            foreach (var itemId in SingletonBase<Player>.Instance.PlayerPayment.LuckyData.itemIDs)
            {
                id = itemId;
            }
            var payItemData = SingletonBase<Player>.Instance.PlayerPayment.GetPayItemDataById(id);
            _labelLastQuantity.text = string.Format(SysMsg.GetMsgTextByIndex(358), payItemData.frequency);

            // The label is filled before this check, so it already holds the zero count when the
            // button is hidden.
            if(payItemData.frequency == 0)
            {
                _btnLastQuantity.SetActive(false);
                return;
            }

            _btnLastQuantity.SetActive(true);
            SingletonBase<Player>.Instance.PlayerPayment.isShowLuckyPrompt = true;
        }

        void ShowPanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("preferential_payment");
        }

    }
}
