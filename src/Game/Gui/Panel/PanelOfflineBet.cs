/*
 * Displays the player's offline bet settings and racing results, and lets the player close the
 * panel or cancel the offline bet. PlayerOfflineBet calls back into ShowOBData and ShowOBRRDatas
 * through delegates installed on enable. Once the child sprites have atlases, InitPanel calls
 * DataInit on the same object. Labels start empty at awake, so nothing stale shows before the
 * first callback.
 */
using System.Collections;
using System.Collections.Generic;

using Game.Core.Gui.Panel;
using Game.Common;
using Game.Play;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.Design;
using Game.Design.Table;
using Game.Core.Data;
using Game.Play.OfflineBet;

using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelOfflineBet : PanelBase
    {

        #region SerzializeField
        [SerializeField]
            private UjScrollView _scrollView;

        [SerializeField]
            private GameObject _btnClosePanel;

        [SerializeField]
            private GameObject _btnCancelOfflineBet;

        [SerializeField]
            private UILabel _labelStakeValue;

        [SerializeField]
            private UILabel _labelBetQ;

        [SerializeField]
            private UILabel _labelTotalSession;

        [SerializeField]
            private UILabel _labelTotalBetMoney;

        [SerializeField]
            private UILabel _labelTotalMoney;

        [SerializeField]
            private UILabel _labelTital;
        #endregion



        #region override

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClosePanel).onClick = ClosePanel;
            UIEventListener.Get(_btnCancelOfflineBet).onClick = OnCancelOfflineBet;

            _labelStakeValue.text = string.Empty;
            _labelBetQ.text = string.Empty;
            _labelTotalSession.text = string.Empty;
            _labelTotalBetMoney.text = string.Empty;
            _labelTotalMoney.text = string.Empty;
            _labelTital.text = string.Empty;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelEnable()
        {
            // Assigned, not added, so each enable replaces whatever handlers were set before.
            SingletonBase<Player>.Instance.PlayerOfflineBet.showObData = new PlayerOfflineBet.updateObData(ShowOBData);
            SingletonBase<Player>.Instance.PlayerOfflineBet.showObRRDatas = new PlayerOfflineBet.updateObRRDatas(ShowOBRRDatas);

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

        #region private

        /// <summary>
        /// Waits frame by frame until every child UISprite has an atlas, then calls DataInit; the
        /// delegates set in OnPanelEnable are already in place by then.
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

            SingletonBase<Player>.Instance.PlayerOfflineBet.DataInit();
        }

        /// <summary>
        /// Calls DataInit, waits one second and starts a new copy of itself, so once started it
        /// repeats every second until its coroutines are stopped.
        /// </summary>
        private IEnumerator WaitTimeUpdatePanel()
        {
            SingletonBase<Player>.Instance.PlayerOfflineBet.DataInit();
            yield return new WaitForSeconds(1);

            StartCoroutine(WaitTimeUpdatePanel());
        }

        private void ClosePanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");
        }

        private void OnCancelOfflineBet(GameObject btnObj)
        {
            // The close request is issued and the panel is switched away without waiting for a
            // result.
            SingletonBase<Player>.Instance.PlayerOfflineBet.TryToCloseOfflineBet();
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");
        }

        private void ShowOBData()
        {
            OfflineBetData _obData = SingletonBase<Player>.Instance.PlayerOfflineBet.obData;
            _labelStakeValue.text = _obData.stakeValue.ToString();
            _labelBetQ.text = _obData.betQuantity.ToString();
            _labelTotalSession.text = _obData.totalSession.ToString();
            // Total bet is stake times bet quantity times sessions, with betQuantity cast to
            // ulong. For example, stake 100, quantity 2 and 5 sessions give 1000.
            _labelTotalBetMoney.text = (_obData.stakeValue * (ulong)_obData.betQuantity * _obData.totalSession).ToString();
            _labelTotalMoney.text = _obData.totalMoney.ToString();

            TableListDesignTable dt_table = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            string tableName = dt_table.GetTableName(_obData.gameTableID);
            // The OfflineBetTable message is used as a format template, with the table name from
            // TableListDesignTable as its first argument.
            _labelTital.text = string.Format( SysMsg.GetMsgTextByIndex((int)SysMsgID.OfflineBetTable), tableName );
        }

        private void ShowOBRRDatas()
        {
            int _obRRDataCount = SingletonBase<Player>.Instance.PlayerOfflineBet.obRacingResultDatas.Count;
            // With no results the method returns before touching the scroll view, so rows from an
            // earlier call stay as they are.
            if (_obRRDataCount == 0)
                return;
            
            _scrollView.Reposition(null);
            _scrollView.SetContent<ObRacingResultSample>(_obRRDataCount, (obj, idx) =>
                {
                    // Each row receives only its index, not the result data.
                    obj.SetOBRRDataUI(idx);

                }, false);
        }

        #endregion
    }
}
