/*
 * Lets the player pick friends and either send or ask for the daily gift in one batch. The send
 * and ask tabs set a mode flag. It decides which per-friend flag (IsDailySendUp or IsDailyAskUp)
 * makes a row choosable, and which action confirm sends. Each tab switch, choose-all and confirm
 * clears or edits the selection list, rebuilds the scroll view from it and re-tints the confirm
 * button. Confirm sends the chosen GIDs in batches, clears their flags locally and shows a success
 * message.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Play;
using Game.Play.Friend;
using Game.Core.Common;
using Game.Core.Extension;
using Game.Core.Scene;
using Game.Common;

namespace Game.Option.Friend
{
    public class FriendPage_2 : MonoBehaviour
    {
        const float _cooldownInterval = 0f;

        [SerializeField]
        GameObject _btnSendGift;
        [SerializeField]
        GameObject _btnAskGift;
        [SerializeField]
        GameObject _btnChooseAll;
        [SerializeField]
        GameObject _friendSample;
        [SerializeField]
        GameObject _btnConfirm;
        [SerializeField]
        UjScrollView _ujScrollView;

        //点数总和
        [SerializeField]
        UILabel _friendNumLabel;

        [SerializeField]
        UILabel _giftMoneyLabel;

        [SerializeField]
        UISprite _sendGiftBg;
        [SerializeField]
        UISprite _askGiftBg;

        //tween
        TweenPosition _tpSendGift;
        TweenPosition _tpAskGift;

        /// <summary>
        /// GIDs the player has selected. It is cleared on tab switch, after confirm and on disable,
        /// and every row rebuild reads it to set check marks.
        /// </summary>
        List<string> _chooseList;
        int _canBeChoosedNum;
        int _giftActType;   //枚举参考 Game.Play.Friend.PlayerFriend.GiftActType


        /// <summary>
        /// Time.time of the last confirmed ask or send. TimerCheck lets a confirm through only when
        /// the current mode's stored time is not later than now.
        /// </summary>
        float _askTimer;
        float _sendTimer;

        #region 生命周期
        void Awake()
        {
            UIEventListener.Get(_btnSendGift).onClick = OnBtnSendGiftClick;
            UIEventListener.Get(_btnAskGift).onClick = OnBtnAskGiftClick;
            UIEventListener.Get(_btnChooseAll).onClick = OnBtnChooseAllClick;
            UIEventListener.Get(_btnConfirm).onClick = OnBtnConfirmClick;

            _chooseList = new List<string>();

            // UIButtonOffset is removed from both tab buttons, and a TweenPosition is added or
            // fetched on each.
            Destroy(_btnSendGift.GetComponent<UIButtonOffset>());
            Destroy(_btnAskGift.GetComponent<UIButtonOffset>());
            _tpSendGift = _btnSendGift.GetAddComponent<TweenPosition>();
            _tpAskGift = _btnAskGift.GetAddComponent<TweenPosition>();


            _tpSendGift.from = _btnSendGift.transform.localPosition;
            _tpAskGift.from = _btnAskGift.transform.localPosition;
            _tpSendGift.to = _btnSendGift.transform.localPosition;
            _tpAskGift.to = _btnAskGift.transform.localPosition;

            // Both tweens span the same vertical range, from the send button's starting y to the
            // ask button's, and each keeps its own x.
            _tpSendGift.from.y = _btnSendGift.transform.localPosition.y;
            _tpAskGift.from.y = _btnSendGift.transform.localPosition.y;

            _tpSendGift.to.y = _btnAskGift.transform.localPosition.y;
            _tpAskGift.to.y = _btnAskGift.transform.localPosition.y;

            // Each slide lasts 0.2 s.
            _tpSendGift.duration = _tpAskGift.duration = 0.2f;

        }

        void OnEnable()
        {
            // Requests the roster, then opens in send mode. Entering send mode also clears the
            // selection and builds the list.
            Player.Instance.PlayerFriend.GetFriendRoster();
            OnBtnSendGiftClick(_btnSendGift);
            
        }

        void OnDisable()
        {
            _chooseList.Clear();
        }
        #endregion

        #region 私有方法
        void InitOrUpdateFriendList()
        {
            int vipLevel = Player.Instance.PlayerVip.VipLevel;
            float giftMultiplier = SingletonBase<Game.Core.Design.DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.VipSettingDesignTable>()
                .GetGiftSendRate(vipLevel);
            // Shows the daily amount scaled by the VIP rate; an amount of 100 with rate 1.5, for
            // example, displays 150.
            _giftMoneyLabel.text = (PlayerFriend.DAILY_GIFT_AMOUNT * giftMultiplier).ToString();
            int friendNum = Player.Instance.PlayerFriend.FriendGIDs.Count;
            _friendNumLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.FRIEND_NUM_LABEL_2), friendNum);
            if (_ujScrollView != null)
            {
                _ujScrollView.Reposition(null);
                // Builds one row per friend GID. Each row is checked if its GID is in the
                // selection, and is tinted by whether it can be chosen in the current mode.
                _ujScrollView.SetContent<FriendGiftSample>(
                    friendNum, (obj, idx) =>
                    {
                        string gid = Player.Instance.PlayerFriend.GetFriendGIDs(idx);
                        obj.UpdateSample(gid, _chooseList.Contains(gid),CbSetUIEventListener);

                        obj.CanBeChoosed = CheckCenBeChoosed(Player.Instance.PlayerFriend.GetFriendGIDs(idx));
                    });
            }
        }

        void CbSetUIEventListener(GameObject btn)
        {
            UIEventListener.Get(btn).onClick = OnBtnChooseClick;
        }

        bool CheckCenBeChoosed(string gid)
        {
            // Unknown GIDs can't be chosen, and neither can any GID in a mode other than send or
            // ask.
            FriendData data = null;
            if (Player.Instance.PlayerFriend.checkFriendDataExists(gid))
            {
                data = Player.Instance.PlayerFriend.GetFriendData()[gid];
            }
                
            if (data == null)
                return false;

            if (this._giftActType == (int)PlayerFriend.GiftActType.DailySend)
            {
                return data.IsDailySendUp;
            }
            else if (this._giftActType == (int)PlayerFriend.GiftActType.DailyAsk)
            {
                return data.IsDailyAskUp;
            }
            return false;
        }

        /// <summary>
        /// Tints every sprite under the confirm button grey when nothing is selected and white
        /// otherwise. It returns whether anything is selected.
        /// </summary>
        bool CheckConfirmValid()
        {
            if (_chooseList.Count == 0)
            {
                UISprite[] sprites = _btnConfirm.GetComponentsInChildren<UISprite>();
                for (int i = 0; i < sprites.Length; ++i)
                {
                    sprites[i].color = new Color(.55f, .55f, .55f);
                }
                return false;
            }
            UISprite[] sprites2 = _btnConfirm.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprites2.Length; ++i)
            {
                sprites2[i].color = Color.white;
            }
            return true;
        }
        #endregion

        #region 响应方法

        void OnBtnChooseClick(GameObject btn)
        {
            // The clicked button sits under the row object, so the row is found on its parent.
            FriendGiftSample sample = btn.transform.parent.GetComponent<FriendGiftSample>();

            // Unchecking is always allowed; checking needs CanBeChoosed.
            if (sample.IsChoosed)
            {
                sample.IsChoosed = false;
                _chooseList.Remove(sample.GID);
            }
            else if (sample.CanBeChoosed)
            {
                sample.IsChoosed = true;
                _chooseList.Add(sample.GID);
            }
            CheckConfirmValid();
        }

        void OnBtnSendGiftClick(GameObject btn)
        {
            _giftActType = (int)PlayerFriend.GiftActType.DailySend;

            _sendGiftBg.color = Color.white;
            _askGiftBg.color = Color.grey;

            // The send tween plays forward toward the ask button's y while the ask tween plays
            // back toward the send button's y. The ask tab does the opposite.
            _tpSendGift.PlayForward();
            _tpAskGift.PlayReverse();

            _chooseList.Clear();
            InitOrUpdateFriendList();
            CheckConfirmValid();
        }

        void OnBtnAskGiftClick(GameObject btn)
        {
            _giftActType = (int)PlayerFriend.GiftActType.DailyAsk;

            _sendGiftBg.color = Color.grey;
            _askGiftBg.color = Color.white;

            _tpSendGift.PlayReverse();
            _tpAskGift.PlayForward();

            _chooseList.Clear();
            InitOrUpdateFriendList();
            CheckConfirmValid();
        }

        void OnBtnChooseAllClick(GameObject btn)
        {
            // Adds each choosable friend once and keeps earlier picks, then rebuilds the list so
            // the check marks appear.
            for (int i = 0; i < Player.Instance.PlayerFriend.FriendGIDs.Count; ++i)
            {
                string gid = Player.Instance.PlayerFriend.GetFriendGIDs(i);
                if (CheckCenBeChoosed(gid) && !_chooseList.Contains(gid))
                {
                    _chooseList.Add(gid);
                }
            }
            InitOrUpdateFriendList();
            CheckConfirmValid();
        }

        void OnBtnConfirmClick(GameObject btn)
        {
            if (!TimerCheck())
            {
                return;
            }
            if (!CheckConfirmValid())
            {
                return;
            }
            List<string> gidCache = new List<string>();
            for (int idx = 0; idx < _chooseList.Count; ++idx)
            {
                gidCache.Add(_chooseList[idx]);
                // Clearing the local flag makes the row unchoosable after the rebuild below.
                if (this._giftActType == (int)PlayerFriend.GiftActType.DailySend)
                {
                    Player.Instance.PlayerFriend.GetFriendData()[_chooseList[idx]].IsDailySendUp = false;
                }
                else if (this._giftActType == (int)PlayerFriend.GiftActType.DailyAsk)
                {
                    Player.Instance.PlayerFriend.GetFriendData()[_chooseList[idx]].IsDailyAskUp = false;
                }
                // GIDs go out in requests of at most 100; 250 selected friends, for example, are
                // sent as 100, 100, then 50.
                if(gidCache.Count >= 100)
                {
                    Player.Instance.PlayerFriend.SendDoDaily(_giftActType, gidCache);
                    gidCache.Clear();
                }
            }
            if (gidCache.Count > 0)
            {
                Player.Instance.PlayerFriend.SendDoDaily(_giftActType, gidCache);
                gidCache.Clear();
            }
           
            if (_giftActType == (int)PlayerFriend.GiftActType.DailySend)
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.SendGiftSuccess);
                // Stored per mode for TimerCheck.
                _sendTimer = Time.time;
            }
            else if (_giftActType == (int)PlayerFriend.GiftActType.DailyAsk)
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.AskGiftSuccess);
                _askTimer = Time.time;
            }
            _chooseList.Clear();
            InitOrUpdateFriendList();
            CheckConfirmValid();
        }

        bool TimerCheck()
        {
            // Send and ask each compare their own stored time with Time.time; any other mode
            // returns false.
            if(this._giftActType == (int)PlayerFriend.GiftActType.DailySend)
            {
                return _sendTimer <= Time.time;
            }else if(this._giftActType == (int)PlayerFriend.GiftActType.DailyAsk)
            {
                return _askTimer <= Time.time;
            }
            return false;
        }
        #endregion
    }
}
