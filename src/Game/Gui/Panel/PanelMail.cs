/*
 * Shows the player's mail in a recycled scroll view and sends accept or reject answers to the
 * server. While the panel is enabled it installs PlayerMail callbacks: onGetMail rebuilds the
 * list, and onGetMailResponse plays a coin effect at the last accepted button. Each row is a
 * MailSample bound to one MailDataBase, and its buttons are wired back to this panel through
 * InitBtns.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Common;
using Game.Play;
using Game.Play.Mail;
using Game.Option.Mail;
using UnityEngine;
using Game.Core.Event;

namespace Game.Gui.Panel
{
    public class PanelMail : PanelBase
    {

        #region SerialzieField

        [SerializeField]
        private GameObject _btnClose;

        [SerializeField]
        private GameObject _mailSample;
        
        [SerializeField]
        private UILabel _warningLabel;

        [SerializeField]
        private UjScrollView _scrollView;

        #endregion

        #region Field
        /// <summary>
        /// World position of the most recently clicked accept button; ShowEffect places the money
        /// label and coin effect there.
        /// </summary>
        private Vector3 _pos;
        #endregion

        #region Method

        #region Override
        protected override void OnPanelAwake()
        {   
            UIEventListener.Get(_btnClose).onClick = OnCloseBtnClick;

            _warningLabel.text = SysMsg.GetMsgText(SysMsgID.MAIL_BOT_WARNING);
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {
            InitOrUpdatePanel();

            // The callbacks are assigned, not added, so this panel replaces any previous handler;
            // OnPanelDisable sets both back to null.
            SingletonBase<Player>.Instance.PlayerMail.onGetMail = new PlayerMail.onGetMailDelegate(InitOrUpdatePanel);
            SingletonBase<Player>.Instance.PlayerMail.onGetMailResponse = new PlayerMail.onGetMailResponseDelegate(ShowEffect);

        }

        protected override void OnPanelDisable()
        {
            SingletonBase<Player>.Instance.PlayerMail.onGetMail = null;
            SingletonBase<Player>.Instance.PlayerMail.onGetMailResponse = null;
        }

        protected override void OnPanelDestroy()
        {

        }

        #endregion

        private void InitOrUpdatePanel()
        {
            // The coroutine reaches yield break without waiting, so the list is rebuilt within
            // this call.
            StartCoroutine("UpdateMailList");
        }

        private IEnumerator UpdateMailList()
        {
            List<MailDataBase> mailList = CheckAndSortMail(SingletonBase<Player>.Instance.PlayerMail.MailList);

            int mailsum = mailList.Count;
      
            if(_scrollView != null)
            {
                _scrollView.Reposition(null);
                // SetContent receives the filtered count and a per-row callback that binds
                // mailList[idx]. The lambda captures this list, so rows filled later still read
                // this snapshot.
                _scrollView.SetContent<MailSample>(mailsum, (obj, idx) =>
                {
                    MailDataBase mailData = mailList[idx];

                    obj.UpdateMailSample(mailData, InitBtns);

                }, false);
            }

            yield break;
        }

        /// <summary>
        /// Keeps the order of the incoming id list. It drops ids on IgnoreList and ids for which
        /// GetMailData returns null. An empty id list yields an empty result and an empty scroll
        /// view.
        /// </summary>
        private List<MailDataBase> CheckAndSortMail(List<uint> list)
        {
            List<MailDataBase> l = new List<MailDataBase>();

            for (int i = 0; i < list.Count; ++i)
            {
                if (!SingletonBase<Player>.Instance.PlayerMail.IgnoreList.Contains(list[i]))
                {
                    MailDataBase mail = SingletonBase<Player>.Instance.PlayerMail.GetMailData(list[i]);
                    if (mail != null)
                    {
                        l.Add(mail);
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// 讓btn綁定按鈕事件
        /// </summary>
        /// <param name="btns"></param>
        public void InitBtns(List<GameObject> btns)
        {
            // An empty list binds nothing; the yes handler needs at least one entry and the no
            // handler at least two.
            if (btns.Count > 0)
                UIEventListener.Get(btns[(int)MailSampleEvent.BtnYes]).onClick = OnBtnYesClick;

            if (btns.Count > 1)
                UIEventListener.Get(btns[(int)MailSampleEvent.BtnNo]).onClick = OnBtnNoClick;
        }

        private void DeleteMail(uint mailID)
        {
            InitOrUpdatePanel();
        }

        /// <summary>
        /// 得到金幣的座標位置
        /// </summary>
        /// <param name="pos"></param>
        private void MoveEffectPos(Transform pos)
        {
            _pos = pos.position;
        }

        /// <summary>
        /// 顯示金幣的特效
        /// </summary>
        /// <param name="nMoney"></param>
        private void ShowEffect(int nMoney)
        {
            SingletonBase<SceneManager>.Instance.ShowEffectLabel(nMoney.ToString(), _pos);
            SingletonBase<SceneManager>.Instance.ShowCoinEffect(_pos);
        }

        #endregion

        #region EventHandle
        /// <summary>
        /// The row is found on the button's parent. The accept goes to the server, and the button
        /// position is kept for the coin effect that ShowEffect plays when onGetMailResponse
        /// arrives. Then the list is rebuilt and scrolled back.
        /// </summary>
        private void OnBtnYesClick(GameObject btn)
        {
            //送出此筆mail確認 
            MailSample sample = btn.transform.parent.GetComponent<MailSample>();
            uint mailId = sample.MailData.Id;
            SingletonBase<Player>.Instance.PlayerMail.SendMailResponse2Server(mailId, (int)MailSendMethod.ACCPT);
            MoveEffectPos(btn.transform);
            DeleteMail(mailId);

            _scrollView.ResetPosition();
        }

        /// <summary>
        /// Same flow as accept, but the effect position is left unchanged.
        /// </summary>
        private void OnBtnNoClick(GameObject btn)
        {
            //送出此筆mail拒絕 
            MailSample sample = btn.transform.parent.GetComponent<MailSample>();
            uint mailId = sample.MailData.Id;
            SingletonBase<Player>.Instance.PlayerMail.SendMailResponse2Server(mailId, (int)MailSendMethod.REJECT);
            DeleteMail(mailId);
             _scrollView.ResetPosition();
        }

        /// <summary>
        /// Closing goes through Switch2SubScene with this panel's sub-scene name rather than
        /// deactivating the object.
        /// </summary>
        private void OnCloseBtnClick(GameObject btn)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("mail");
        }


        #endregion
        
    }
}
