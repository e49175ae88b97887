/*
 * Runs the lobby panel: it shows the player's banner, the table list, the WHR, HHR and BRALENO
 * buttons, notification badges, countdown labels, and buttons that open other sub-scenes. Table
 * types arrive through DeployTableList, become grid items in CloneTableListItem, and are shown and
 * unlocked by InvokeTableListActive and RefreshTableListItem. Each table button forwards its click
 * to the panel's own Event dispatcher as a PanelLobbyEventType code. On each enable the panel
 * builds a fresh dispatcher, wires its buttons, and subscribes to delegates on the Player
 * singleton, which it clears again on disable. Countdowns run as coroutines that either restart
 * themselves or loop on a short wait.
 */
using UnityEngine;
using System.Collections;
using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.TcpNet;
using Game.Play.Lobby;
using Game.Lobby;
using Game.Core.Event;
using Game.Net;
using TitanUtil;
using System.Collections.Generic;
using Game.Play;
using Game.Play.Gamble;
using Game.Core.Design;
using Game.Design.Table;
using Game.Table.Define;
using Game.Table;
using System;

namespace Game.Gui.Panel
{
    public sealed class PanelLobby : PanelBase
    {
        #region PanelUI_Field
        /// <summary>
        /// Shown only in test auto-reconnect mode on a Develop build; otherwise InitEventListener
        /// hides it.
        /// </summary>
        [SerializeField]
        private GameObject _reconnectBtn;

        [SerializeField]
        private UIButton _whrBtn;

        [SerializeField]
        private UIButton _bralenoBtn;

        [SerializeField]
        private UIButton _btnHHR;

        [SerializeField]
        private GameObject _btnOptions;

        [SerializeField]
        private GameObject _btnFriend;

        [SerializeField]
        private GameObject _btnRanking;

        [SerializeField]
        private GameObject _btnPayment;

        [SerializeField]
        private GameObject _btnPlayerInfo;

        [SerializeField]
        private GameObject _notifyFriend;

        [SerializeField]
        private GameObject _notifyMailAtSetting;

        [SerializeField]
        private GameObject _notifyQuest;

        [SerializeField]
        private GameObject _btnEvent;

        [SerializeField]
        private GameObject _btnMonthCard;

        [SerializeField]
        private GameObject _btnWHRRank;

        [SerializeField]
        private GameObject _groupBRALENO;

        [SerializeField]
        private GameObject _btnQuest;

        [SerializeField]
        private GameObject _notifyActivity;

        /// <summary>
        /// Turned on by CheckWHRTime only when the WHR state is 0, and turned off in the
        /// Wait_to_Open and Open states.
        /// </summary>
        [SerializeField]
        private GameObject _groupWHRCloseMsg;

        [SerializeField]
        private GameObject _btnOfflineBet;

        [SerializeField]
        private UILabel _nameLabel;

        [SerializeField]
        private UILabel _moneyLabel;

        [SerializeField]
        private UILabel _levelLabel;

        [SerializeField]
        private UILabel _whrLvLabel;

        [SerializeField]
        private UILabel _whrEnterLabel;

        [SerializeField]
        private UILabel _whrStateMsgLabel;

        [SerializeField]
        private UISprite _photoSprite;

        [SerializeField]
        private UISprite _whrBgSprite;

        [SerializeField]
        private UISprite _whrBtnSprite;

        [SerializeField]
        private UITexture _photoFbTexture;

        //dynamic table
        [SerializeField]
        private GameObject cloneGameObjct;

        /// <summary>
        /// Parent grid for each cloned table item; CloneTableListItem reparents the copies here and
        /// resets their scale to one.
        /// </summary>
        [SerializeField]
        private UIGrid uiGrid;

        /// <summary>
        /// Hidden in OnPanelAwake and shown only when InvokeTableListActive runs, so the list stays
        /// invisible until the table types have been cloned.
        /// </summary>
        [SerializeField]
        private GameObject groupTableList;

        /// <summary>
        /// Not serialized; InitPaymentBtn finds it by child name on each call, and
        /// WaitTimeShowLastTime writes the mm:ss countdown into it.
        /// </summary>
        private UILabel _lastTimeLabel;

        /// <summary>
        /// Found by name under _btnPayment in InitPaymentBtn, which must run before CheckTimeUp
        /// uses it to hide the countdown.
        /// </summary>
        private GameObject _lastTimeObj;
        #endregion

        /// <summary>
        /// One wrapper per cloned grid item. Each ItemIndex holds the table type, which is also
        /// used as the index into CLICK_BUTTON and the design table.
        /// </summary>
        List<TableListItem> tableItemList = new List<TableListItem>();

        public bool RcvdTableTypeDone { get; set; }

        /// <summary>
        /// Table types gathered by DeployTableList in arrival order; CloneTableListItem reads them
        /// but never clears them.
        /// </summary>
        private List<int> tableTypeList = new List<int>();
      
        #region PanelMonoBehaviourInterface

        protected override void OnPanelAwake()
        {
            // Empties the list and hides the group, so no stale items show before the table types
            // are deployed.
            tableItemList.Clear();
            groupTableList.SetActive(false);
            ShowMyRankOvertake();
        }

        protected override void OnPanelStart()
        {
            
            // Also refreshes the table items, so any items cloned before Start get their labels
            // and locks.
            InitOrUpdateSelfBanner();
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelEnable()
        {
            // Must come first, because InitEventListener and later handlers use the Event
            // dispatcher that Init creates.
            Init();
            InitNotifyDelegate();
            InitPaymentBtn();
            CheckShowHHRRedPoint();           
            ClearAutoBet();
            CheckShowActivityNotify();
            CheckShowMonthCardBtn();
            // Hides the WHR rank button; CheckWHRTime below turns it on again for the
            // Wait_to_Open, Open and 0 states, so it stays hidden only for any other state.
            CheckShowWHRRanlBtn();
            CheckShowKickedToLobbyMsg();        
            Player.Instance.PlayerGamble.isNeedShowNewTableName = false;
            CheckWHRTime();
            CheckOfflineBtnShow();
      
        }

        protected override void OnPanelDisable()
        {
            // Detaches every Player callback that InitNotifyDelegate set, so model updates stop
            // reaching this panel while it is inactive.
            UninitNotifyDelegate();
        }

        protected override void OnPanelDestroy()
        {
            UnInit();
        }

        #endregion


        #region function

        #region test auto reconnect

        private void TestAutoReconnect(PanelLobbyEvent e) {
            NetAgent.Instance.TestSetLiftPktOverflow();
        }


        #endregion

        #region Table List

        /// <summary>
        /// Refreshes every table item from the design table, keyed by the item's table type. A
        /// table is usable only if the player's level is at least the table's level. If the
        /// player's money is below the table's minimum stake, the item shows a gold lock and its
        /// click dispatches CLICK_BUTTON[11] instead of its own index. Example: table level 5 with
        /// minimum stake 1000, player level 7 with money 900, gives a gold lock and index 11; with
        /// money 1200 the lock is cleared and the item dispatches its own index.
        /// </summary>
        public void RefreshTableListItem() {
            TableListDesignTable tableDataTable = DesignTableManager.Instance.GetDesignTable<TableListDesignTable>();
            foreach (TableListItem item in tableItemList) {
                item.ChangeTableItmeRegionSprite(GameTableDefine.RegionSpriteName[item.ItemIndex]);
                item.ChangeTableItemRegionName(tableDataTable.GetTableName(item.ItemIndex));
                item.ChangleTableItemLv(string.Format("LV {0}",tableDataTable.GetTableLv(item.ItemIndex)));
                item.SwitchLockSprite(false);
                
                if (Player.Instance.PlayerInfo.lv >= tableDataTable.GetTableLv(item.ItemIndex)) {
                    if (Player.Instance.PlayerInfo.money < tableDataTable.GetMinStake(item.ItemIndex) * 1)
                {
                    item.SwitchGoldLockSprite();
                    RegisterEventListener(item.UIBtnComponent,11,true);
                }
                else
                {
                    item.SwitchLockSprite(false);
                    RegisterEventListener(item.UIBtnComponent,item.ItemIndex,true);
                }
                }
                else {
                    // Below the table's level the lock is shown and no click handler is registered
                    // here.
                    item.SwitchLockSprite(true);
                }
            }
        }

        /// <summary>
        /// Routes a button click to Event as CLICK_BUTTON[itemIdx]. If the button has no valid
        /// delegate yet, the callback is added with the given one-shot flag. Otherwise
        /// EventDelegate.Set replaces every existing delegate with a single persistent one, so
        /// isOneShot takes effect only on the first registration.
        /// </summary>
        void RegisterEventListener(UIButton uiBtnComponent, int itemIdx,bool isOneShot) {
            if (!EventDelegate.IsValid(uiBtnComponent.onClick))
            {
                EventDelegate.Add(uiBtnComponent.onClick,
                    ()=> {
                        Event.Dispatch(PanelLobbyEventType.CLICK_BUTTON[itemIdx]);
                }, isOneShot);

            }
            else
            {
                EventDelegate.Set(uiBtnComponent.onClick,
                    () =>
                    {
                        Event.Dispatch(PanelLobbyEventType.CLICK_BUTTON[itemIdx]);
                    });
            }
        }

        /// <summary>
        /// Handles the server's reply to an enter-table request by starting the delayed failure
        /// handler below.
        /// </summary>
        public void OnEnterTableRep(int ack,int param) {
            StartCoroutine(EnterTableFailRep(ack, param));
        }

        /// <summary>
        /// Waits half a second, closes the horse loading screen if it is showing, then maps ack to
        /// a message: 1 busy, 2 level too low, 3 wrong area, 4 already in a table, 5 table
        /// readying. Any other ack leaves contentID at 0, so no message appears and the table
        /// buttons are not re-armed by this path. For a known ack,
        /// ResetAllTableListItemEventDelegate is passed along with param as the message's callback.
        /// </summary>
        IEnumerator EnterTableFailRep(int ack,int param) {
            yield return new WaitForSeconds(0.5f);          
            if(SceneManager.Instance.IsShowHorseLoading())
            {
                //loading close panel
                SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            }
            SysMsgID contentID = 0;
            switch (ack)
            {
                case 1:contentID = SysMsgID.EnterTableBusy;
                    break;
                case 2:contentID = SysMsgID.ShowLevelNotEnough;
                    break;
                case 3:contentID = SysMsgID.ErrorGameArea;
                    break;
                case 4:contentID = SysMsgID.ErrorInTable;
                    break;
                case 5:contentID = SysMsgID.TableReadying;
                    break;
                default:
                    break;
            }
            if(contentID != 0 ){
                SceneManager.Instance.ShowInfoMsg(contentID, 0,ResetAllTableListItemEventDelegate,param);
            }            
        }

        /// <summary>
        /// Creates one grid item per deployed table type, except WORLD and MERRY, which use their
        /// own lobby buttons (_whrBtn and _btnHHR). Each copy is parented to uiGrid at unit scale.
        /// Calling this again appends a second set of items, because neither list is cleared here.
        /// </summary>
        public void CloneTableListItem() {
            for (int i = 0; i < tableTypeList.Count; i++)
            {
                if(tableTypeList[i] == TableTypeDefine.WORLD 
                    || tableTypeList[i] == TableTypeDefine.MERRY)
                {
                    continue;
                }
                else
                {
                    GameObject itemGO = Instantiate(cloneGameObjct) as GameObject;
                    itemGO.transform.parent = uiGrid.transform;
                    itemGO.transform.localScale = Vector3.one;
                    tableItemList.Add(new TableListItem(itemGO, tableTypeList[i]));
                }             
            }
        }


        /// <summary>
        /// Gives matching items a one-shot click handler, but only if the button has no valid
        /// delegate left. This re-arms a one-shot handler after it has fired without stacking
        /// duplicates.
        /// </summary>
        public void ResetTableListItemEventListener(int tableType) {
            foreach (TableListItem item in tableItemList) {
                if (item.ItemIndex == tableType) {
                    if (!EventDelegate.IsValid(item.UIBtnComponent.onClick))
                    {
                        EventDelegate.Add(item.UIBtnComponent.onClick,
                            () => {
                                Event.Dispatch(PanelLobbyEventType.CLICK_BUTTON[tableType]);
                            }, true);
                    }
                }
            }
        }

        /// <summary>
        /// Re-registers every item with its own index, then RefreshTableListItem overrides that per
        /// item with the gold-lock index or its own index again. The HHR button is also re-wired.
        /// </summary>
        public void ResetAllTableListItemEventDelegate() {
            foreach (TableListItem item in tableItemList) {
                RegisterEventListener(item.UIBtnComponent, item.ItemIndex, true);
            }
            RefreshTableListItem();
            RegisterHHREvevntDelegate();
        }

        /// <summary>
        /// Only records the type. Nothing is built until CloneTableListItem runs.
        /// </summary>
        public void DeployTableList(int tableType) {

            tableTypeList.Add(tableType);
        }

        public void InvokeTableListActive() {
            groupTableList.gameObject.SetActive(true);
            RefreshTableListItem();
        }

        #endregion
        #region initOrUpdate UI Banner Element
        /// <summary>
        /// Called at Start and through the Player photo, nickname and money callbacks. The banner
        /// update runs as a coroutine because it may have to wait for the sprite atlas.
        /// </summary>
        private void InitOrUpdateSelfBanner()
        {          
            StartCoroutine(DoInitOrUpdateSelfBanner());
            RefreshTableListItem();
        }

        private void ShowNowLv() {
            _levelLabel.text = Player.Instance.PlayerInfo.lv.ToString();
        }

        /// <summary>
        /// Fills the text labels at once, then waits one frame at a time until the photo sprite has
        /// an atlas. PhotoNum picks the avatar. If it is 0, both photo widgets are hidden and the
        /// value is fixed: WebType 0 sets PhotoNum to 1 and fetches the Facebook profile image into
        /// the texture, any other web type sets PhotoNum to 2 and uses HEAD_SPRITES[2]. Each new
        /// value is sent to the server. If it is 1, the Facebook texture is shown and refetched.
        /// Any other value shows HEAD_SPRITES[PhotoNum], so it must be a valid index into that
        /// array.
        /// </summary>
        private IEnumerator DoInitOrUpdateSelfBanner()
        {
            _nameLabel.text = Player.Instance.PlayerInfo.nickname;
            _moneyLabel.text = Player.Instance.PlayerInfo.money.ToString();
            _levelLabel.text = Player.Instance.PlayerInfo.lv.ToString();
            
            while (_photoSprite.atlas == null)
            {
                yield return null;
            }
            
            if (Player.Instance.PlayerInfo.PhotoNum == 0)
            {
                _photoSprite.gameObject.SetActive(false);
                _photoFbTexture.gameObject.SetActive(false);
                
                if (Player.Instance.PlayerWeb.WebType == 0)
                {
                    
                    Player.Instance.PlayerInfo.PhotoNum = 1;
                    
                    Player.Instance.PlayerLobby.SendPhotoNumber(Player.Instance.PlayerInfo.PhotoNum);
                    
                    Facebook.instance.fetchProfileImageForUserId(Player.Instance.PlayerWeb.WebUid,
                        (Texture2D tex) =>
                        {
                            // A null texture from the fetch leaves the previous texture in place.
                            if (tex != null)
                            {
                                _photoFbTexture.mainTexture = tex;
                            }
                        });
                }
                else
                {
                    
                    Player.Instance.PlayerInfo.PhotoNum = 2;
                    Player.Instance.PlayerLobby.SendPhotoNumber(Player.Instance.PlayerInfo.PhotoNum);

                    _photoSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[Player.Instance.PlayerInfo.PhotoNum];

                }
            }
            else if (Player.Instance.PlayerInfo.PhotoNum == 1)
            {
                _photoSprite.gameObject.SetActive(false);
                _photoFbTexture.gameObject.SetActive(true);
                Facebook.instance.fetchProfileImageForUserId(Player.Instance.PlayerWeb.WebUid,
                    (Texture2D tex) =>
                    {
                        if (tex != null)
                        {
                            _photoFbTexture.mainTexture = tex;
                        }
                    });
            }
            else
            {
                _photoSprite.gameObject.SetActive(true);
                _photoFbTexture.gameObject.SetActive(false);
                _photoSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[Player.Instance.PlayerInfo.PhotoNum];
            }
        }
        #endregion

        #region table button
        private void EventDispatchWHRButton()
        {

            Event.Dispatch(PanelLobbyEventType.CLICK_WHR_BUTTON);

        }

        private void EventDispatchBRALENOButton()
        {

            Event.Dispatch(PanelLobbyEventType.CLICK_BRALENO_BUTTON);
        }

        private void EventDispatchTableItem(int itemIdx)
        {
            Event.Dispatch(PanelLobbyEventType.CLICK_BUTTON[itemIdx]);
        }

        private void EventDispatchReconButton()
        {

            Event.Dispatch(PanelLobbyEventType.CLICK_RECONNECT_BUTTON);
        }

        /// <summary>
        /// Wires the HHR button to the MERRY table type, persistently rather than one-shot.
        /// </summary>
        private void RegisterHHREvevntDelegate() {
            RegisterEventListener(_btnHHR, TableTypeDefine.MERRY,false);
        }

        /// <summary>
        /// If the design table marks WORLD with InitOpen 1, the WHR button shows its level
        /// requirement, such as "LV 10". Otherwise the button is enabled and the label cleared.
        /// </summary>
        private void RefreshTableButton() {
            TableListDesignTable tableDataTable = DesignTableManager.Instance.GetDesignTable<TableListDesignTable>();
            if (tableDataTable.GetInitOpen(TableTypeDefine.WORLD) == 1)
            {
                _whrLvLabel.text = string.Format("LV {0}",tableDataTable.GetTableLv(TableTypeDefine.WORLD).ToString());
            }
            else
            {
                _whrBtn.isEnabled = true;
                _whrLvLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Adds a one-shot WHR click on top of any delegates already there. Used to re-arm the
        /// button after a click.
        /// </summary>
        public void ResetWHREventListener() {
            EventDelegate.Add(_whrBtn.onClick,EventDispatchWHRButton,true);
        }

        #endregion

        #region notice

        /// <summary>
        /// Any positive count shows the friend badge with its label blanked, so only the dot
        /// appears; zero or less hides it.
        /// </summary>
        public void OnNotifyFriend(int sum)
        {
            if (sum > 0)
            {
                _notifyFriend.SetActive(true);
                _notifyFriend.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            else
            {
                _notifyFriend.SetActive(false);
            }
        }

        public void OnNotifyQuest(int sum)
        {
            if (sum > 0)
            {
                _notifyQuest.SetActive(true);
                _notifyQuest.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            else
            {
                _notifyQuest.SetActive(false);
            }
        }

        /// <summary>
        /// A positive count shows the mail badge. A non-positive argument hides it only when the
        /// stored MailNotifySum is also 0.
        /// </summary>
        public void OnNotifyMailAtSetting(int sum)
        {
            if (sum > 0)
            {
                if (_notifyMailAtSetting != null)
                {
                    _notifyMailAtSetting.SetActive(true);
                    _notifyMailAtSetting.GetComponentInChildren<UILabel>().text = string.Empty;
                }
                else
                {
                    TitanUtil.Log.Error("_notifyMailAtSetting gameobjct not found");
                }
            }
            else
            {
                if (Player.Instance.PlayerNotify.MailNotifySum == 0)
                {
                    _notifyMailAtSetting.SetActive(false);
                }
            }
        }

        #endregion

        #region payemnt initial
        /// <summary>
        /// Called on enable and through PlayerPayment.UpdateInitPaymentBtn. It looks up the
        /// countdown group and its label by child name, and points the countdown button at the same
        /// handler as the payment button. When PLHState is 2 the group is shown and the one-second
        /// countdown chain starts; any other state hides it.
        /// </summary>
        public void InitPaymentBtn()
        {
            int plhState = Player.Instance.PlayerPayment.PLHState;
            _lastTimeObj = _btnPayment.transform.FindChild("Group_PLH_LastTime").gameObject;
            GameObject _lastTimeBtnObj = _lastTimeObj.transform.FindChild("Btn_LastTime").gameObject;
            UIEventListener.Get(_lastTimeBtnObj).onClick = OnBtnPaymentClick;
            _lastTimeLabel = _lastTimeObj.transform.FindChild("Lable_LastTime").GetComponent<UILabel>();
            if (plhState == 2)
            {
                _lastTimeObj.SetActive(true);
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
            {
                _lastTimeObj.SetActive(false);
            }
        }
        #endregion

        #region activity

        private void CheckShowActivityNotify() {
            OnShowActivityNotify(Player.Instance.PlayerActivity.isShowActivityNotify);
        }

        #endregion
        #region monthCard
        /// <summary>
        /// The month card button is shown only when dayLeft equals 0xFFFF exactly; any other value
        /// hides it.
        /// </summary>
        private void CheckShowMonthCardBtn()
        {
            if (Player.Instance.PlayerPayment.MonthData.dayLeft == 0xFFFF)
            {
                _btnMonthCard.SetActive(true);
            }
            else
            {
                _btnMonthCard.SetActive(false);
            }
        }
        #endregion
       
        #region GroupBtnWHRRank
        private void CheckShowWHRRanlBtn() {
            _btnWHRRank.SetActive(false);
        }
        #endregion

        #region kicked to lobby msg

        /// <summary>
        /// Shows each pending lobby message once and clears its flag, so re-enabling the panel does
        /// not repeat it. More than one message can queue in a single call.
        /// </summary>
        private void CheckShowKickedToLobbyMsg() {
            if (Player.Instance.PlayerLobby.isNeedShowPauseTooLongMsg)
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.MsgPauseTooLong, 0);
                Player.Instance.PlayerLobby.isNeedShowPauseTooLongMsg = false;
            }
            if (Player.Instance.PlayerLobby.isNeedShowRacingStopMsg) {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.MsgPauseTooLong, 0);
                Player.Instance.PlayerLobby.isNeedShowRacingStopMsg = false;
            }
            if (Player.Instance.PlayerLobby.isNeedShowNoRankMsg) {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.ConnectedInterruptReConnecting, 0);
                Player.Instance.PlayerLobby.isNeedShowNoRankMsg = false;
            }
     
        }


        #endregion

        #region WHR time

        /// <summary>
        /// Refreshes the WHR button first, then sets the state line. Wait_to_Open shows the start
        /// time, Open starts the end countdown coroutine, and state 0 shows system message 333 with
        /// the closed group. Each of these three cases shows the rank button.
        /// </summary>
        private void CheckWHRTime() {
            RefreshTableButton();
            if (Player.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == WHRState.Wait_to_Open)
            {
                _whrStateMsgLabel.text = Player.Instance.PlayerGamble.GetWHRStartTime(); 
                _whrStateMsgLabel.color = LobbyDefine.WHR_WILL_OPEN_COLOR;
                _groupWHRCloseMsg.SetActive(false);
                _btnWHRRank.SetActive(true);
            }
            else if (Player.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == WHRState.Open)
            {
                // Started by name, so the coroutine is found by reflection; the string must match
                // the method name ShowWHRCloseLastTime.
                StartCoroutine("ShowWHRCloseLastTime");
                _whrStateMsgLabel.color = LobbyDefine.WHR_LAST_TIME_COLOR;
                _groupWHRCloseMsg.SetActive(false);
                _btnWHRRank.SetActive(true);
            }
            else if (Player.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == 0)
            {
                _whrEnterLabel.text = SysMsg.GetMsgTextByIndex(333);
                _groupWHRCloseMsg.SetActive(true);
                _whrStateMsgLabel.text = string.Empty;
                _btnWHRRank.SetActive(true);
            }
        }

        #endregion

        #region offlineBet

        
        void CheckOfflineBtnShow()
        {
            if (Player.Instance.PlayerAutoBet.autoBetState == Play.AutoBet.AutoBetState.OfflineAutoBet)
            {
                _btnOfflineBet.SetActive(true);
            }
            else
            {
                _btnOfflineBet.SetActive(false);
            }
        }
        

        #endregion
        #region function
        /// <summary>
        /// Counts down to whrEndTime, which is compared with DateTime.Now.Ticks and so must be in
        /// local-clock ticks. The label is refreshed every 0.1 s as hours, minutes and seconds.
        /// Example: 3725 seconds left gives hour 1, minute 2, second 5. The loop ends silently when
        /// the time is reached, leaving the last text in place.
        /// </summary>
        private IEnumerator ShowWHRCloseLastTime()
        {
            long _whrEndTime = Player.Instance.PlayerGamble.GetWhrNearlyData().whrEndTime;
            while (DateTime.Now.Ticks < _whrEndTime)
            {
                long _lastSec = (_whrEndTime - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
                long _sec = _lastSec % 60;
                long _min = (_lastSec % 3600) / 60;
                long _hour = _lastSec / 3600;
                 _whrStateMsgLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.WHRLastTimeInLobby), _hour, _min, _sec);
                yield return new WaitForSeconds(0.1f);
            }

        }
        #endregion

        #region ShowMyRankOvertake

        /// <summary>
        /// Called at Awake: if the rank-overtake flag is set, the "rank_up" sub-scene opens at
        /// once.
        /// </summary>
        void ShowMyRankOvertake() {
            if (Player.Instance.PlayerRank.IsShowRankovertake)
            {
                SceneManager.Instance.CurScene.Switch2SubScene("rank_up", true);
            }
        }

        #endregion
       

        #region activity

        void OnShowActivityNotify(bool isShowNotify)
        {
            if (_notifyActivity != null)
            {
                _notifyActivity.SetActive(isShowNotify);
            }
        }

        #endregion

        #region PLH function
        void ShowPLHLastTime()
        {
            StartCoroutine(WaitTimeShowLastTime());
        }

        /// <summary>
        /// Takes the seconds left until PLHEndTime, clamps negatives to 0, shows them as mm:ss,
        /// waits one second, then hands the value to CheckTimeUp. Example: 125 seconds shows
        /// "02:05". The value passed on is from before the wait, so a display of "00:00" stays up
        /// one more second before the group hides.
        /// </summary>
        private IEnumerator WaitTimeShowLastTime()
        {
            long _clientNowTime = DateTime.Now.Ticks;
            long _endTime = Player.Instance.PlayerPayment.PLHEndTime;
            int _lastTimeSec = (int)((_endTime - _clientNowTime) / TimeSpan.TicksPerSecond);
            if (_lastTimeSec < 0)
            {
                _lastTimeSec = 0;
            }
            string _min = GetMinuteTimeString(_lastTimeSec);
            string _sec = GetSecTimeString(_lastTimeSec);
            _lastTimeLabel.text = string.Format("{0}:{1}", _min, _sec);
            yield return new WaitForSeconds(1.0f);

            CheckTimeUp(_lastTimeSec);
        }

        /// <summary>
        /// Continues the countdown chain. While PLHState is 2 and time remained, it starts a new
        /// one-second coroutine. When time ran out it hides the group and sets PLHState to 0. For
        /// any other state it only hides the group, which also stops the chain.
        /// </summary>
        private void CheckTimeUp(int lastTime)
        {
            int plhState = Player.Instance.PlayerPayment.PLHState;
            if (plhState == 2)
            {
                if (lastTime > 0)
                {
                    StartCoroutine(WaitTimeShowLastTime());
                }
                else
                {
                    _lastTimeObj.SetActive(false);
                    Player.Instance.PlayerPayment.PLHState = 0;
                    return;
                }
            }
            else
            {
                _lastTimeObj.SetActive(false);
                return;
            }
        }
        /// <summary>
        /// Whole minutes, zero-padded to two digits but not wrapped at 60. Example: 3725 seconds
        /// gives "62".
        /// </summary>
        string GetMinuteTimeString(int timeSec)
        {
            int minute = timeSec / 60;
            string minuteStr = null;
            if (minute < 10)
            {
                minuteStr = string.Format("0{0}", minute);
            }
            else
            {
                minuteStr = minute.ToString();
            }
            return minuteStr;
        }
        /// <summary>
        /// Seconds within the minute, zero-padded. Example: 125 gives "05".
        /// </summary>
        string GetSecTimeString(int timeSec)
        {
            int sec = timeSec % 60;
            string secStr = null;
            if (sec < 10)
            {
                secStr = string.Format("0{0}", sec);
            }
            else
            {
                secStr = sec.ToString();
            }
            return secStr;
        }
        #endregion
        #endregion

        #region HHR Red Point
        /// <summary>
        /// Toggles the "Group_Notify" child of the HHR button; the child must exist under that
        /// exact name.
        /// </summary>
        private void CheckShowHHRRedPoint()
        {
            if (Player.Instance.PlayerLobby.GetIsShowHHRRedPoint())
            {
                _btnHHR.transform.FindChild("Group_Notify").gameObject.SetActive(true);
            }
            else
            {
                _btnHHR.transform.FindChild("Group_Notify").gameObject.SetActive(false);
            }
        }

        #endregion
    
        #region init/destroy
        private void Init()
        {
            // A new dispatcher on each enable, so listeners added to the previous one are lost and
            // must be re-added by other code after each enable.
            Event = new EventDispatcher<PanelLobbyEvent>();
            InitEventListener();
        }

        private void UnInit()
        {
            // Runs on destroy; any Event call after this fails on the null dispatcher.
            Event = null;
        }

        private void ClearAutoBet()
        {
            Player.Instance.PlayerAutoBet.ClearAutoBet();
        }
        #endregion

        #region business logic property
        /// <summary>
        /// The panel's click-event hub. Table and lobby buttons dispatch PanelLobbyEventType codes
        /// to it, and listeners subscribe through AddListener.
        /// </summary>
        public EventDispatcher<PanelLobbyEvent> Event { get; private set; }
        #endregion
        #region ui component property
        public UIButton WHRBtn { get { return _whrBtn; } }

        public UIButton BRALENOBtn { get { return _bralenoBtn; } }

        public GameObject GroupBRALENO { get { return _groupBRALENO; } }
        #endregion
        #region init listener
        private void InitEventListener()
        {
            //btn
            
            
            EventDelegate.Add(_whrBtn.onClick, EventDispatchWHRButton, false);

            // BRALENO clicks go only to Event; the group itself is exposed through GroupBRALENO
            // for other code to drive.
            EventDelegate.Add(_bralenoBtn.onClick, EventDispatchBRALENOButton,false);

            RegisterHHREvevntDelegate();
            
            // The reconnect test button needs both the runtime test flag and a Develop build; in
            // any other case it is hidden.
            if (GameRuntime.IsTestAutoReconnect)
            {
                if (ConfigManager.Instance.GetConfigPatchInstance().ApkDevMode == Conf.APK_DEV_MODE.Develop)
                { 
                    _reconnectBtn.SetActive(true);
                    EventDelegate.Add(_reconnectBtn.GetComponent<UIButton>().onClick, 
                        new EventDelegate.Callback(EventDispatchReconButton), false);
                    Event.AddListener(PanelLobbyEventType.CLICK_RECONNECT_BUTTON, TestAutoReconnect);
                }
                else
                {
                    _reconnectBtn.SetActive(false);
                }
            }
            else
            {
                _reconnectBtn.SetActive(false);
            }
                       
            // UIEventListener handlers are assigned rather than added, so repeated enables replace
            // them instead of stacking.
            UIEventListener.Get(_btnOptions).onClick = OnBtnOptionsClick;
            UIEventListener.Get(_btnFriend).onClick = OnBtnFriendClick;
            UIEventListener.Get(_btnRanking).onClick = OnBtnRankingClick;
            UIEventListener.Get(_btnPayment).onClick = OnBtnPaymentClick;
            UIEventListener.Get(_btnPlayerInfo).onClick = OnBtnPlayerInfoClick;
            UIEventListener.Get(_btnEvent).onClick = OnBtnEventClick;
            UIEventListener.Get(_btnMonthCard).onClick = OnBtnMonthCardClick;
            UIEventListener.Get(_btnWHRRank).onClick = OnBtnWHRRankClick;
            UIEventListener.Get(_btnQuest).onClick = OnBtnQuestClick;
            UIEventListener.Get(_btnOfflineBet).onClick = OnBenOfflineBetClick;
        }

        /// <summary>
        /// Pushes the current friend, mail and quest counts first, so badges are correct before any
        /// change arrives. It then assigns this panel's handlers to the Player delegates. These are
        /// plain assignments, so any other handler stored there is replaced.
        /// </summary>
        private void InitNotifyDelegate()
        {
            OnNotifyFriend(Player.Instance.PlayerNotify.FriendNotifySum);
            OnNotifyMailAtSetting(Player.Instance.PlayerNotify.MailNotifySum);
            OnNotifyQuest(Player.Instance.PlayerQuest.ReachQuestCount());
            Player.Instance.PlayerNotify.onNotifyFriend = OnNotifyFriend;
            Player.Instance.PlayerNotify.onNotifyMailAtSetting = OnNotifyMailAtSetting;
            Player.Instance.PlayerQuest.onReachQuestAtSetting = OnNotifyQuest;

            //player info update
            Player.Instance.PlayerInfo.onChangePhoto = InitOrUpdateSelfBanner;
            Player.Instance.PlayerInfo.onUpdateNickName = InitOrUpdateSelfBanner;
            Player.Instance.PlayerInfo.onUpdateMoney = InitOrUpdateSelfBanner;

            //lv
            Player.Instance.PlayerInfo.onUpdateLv = ShowNowLv;

            //init payment
            Player.Instance.PlayerPayment.UpdateInitPaymentBtn = InitPaymentBtn;

            //show activity notify
            Player.Instance.PlayerActivity.updateShowNotify = OnShowActivityNotify;

            Player.Instance.PlayerLobby.updateHHRRedPoint = CheckShowHHRRedPoint;
            // Lets the gamble model re-run CheckWHRTime whenever the WHR state changes while the
            // lobby is enabled.
            Player.Instance.PlayerGamble.showWHRState = CheckWHRTime;

            Player.Instance.PlayerAutoBet.showAutoBetState = CheckOfflineBtnShow;
        }

        /// <summary>
        /// Clears the delegates set on enable, so the Player models call nothing on this panel
        /// while it is disabled.
        /// </summary>
        private void UninitNotifyDelegate()
        {
            Player.Instance.PlayerNotify.onNotifyFriend = null;
            Player.Instance.PlayerNotify.onNotifyMailAtSetting = null;

            //player info update
            Player.Instance.PlayerInfo.onChangePhoto = null;
            Player.Instance.PlayerInfo.onUpdateNickName = null;
            Player.Instance.PlayerInfo.onUpdateMoney = null;
            Player.Instance.PlayerInfo.onUpdateLv = null;

            //init payment
            Player.Instance.PlayerPayment.UpdateInitPaymentBtn = null;

            Player.Instance.PlayerQuest.onReachQuestAtSetting = null;

            Player.Instance.PlayerLobby.updateHHRRedPoint = null;

            Player.Instance.PlayerGamble.showWHRState = null;

            Player.Instance.PlayerAutoBet.showAutoBetState = null;
        }

        #endregion

        #region UI listener

        private void OnBtnOptionsClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("optionBar");
        }

        private void OnBtnFriendClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("friend");
        }

        private void OnBtnRankingClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("ranking");
        }

        /// <summary>
        /// Routes to the limited-time payment sub-scene while PLHState is 2, otherwise to the
        /// normal payment sub-scene. Both the payment button and its countdown child use this
        /// handler.
        /// </summary>
        private void OnBtnPaymentClick(GameObject btn)
        {
            if (Player.Instance.PlayerPayment.PLHState == 2)
            {
                SceneManager.Instance.CurScene.Switch2SubScene("payment_luck_horse");
            }
            else
            {
                SceneManager.Instance.CurScene.Switch2SubScene("payment");
            }
        }

        private void OnBtnVipClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("vip");
        }

        private void OnBtnPlayerInfoClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("player_info");
        }

        void OnBtnEventClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("activity");
        }

        void OnBtnMonthCardClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("month_Card");
        }

        void OnBtnWHRRankClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("rank_st");
        }

        void OnBtnQuestClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("quest");
        }

        void OnBenOfflineBetClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("offline_bet");
        }

        /// <summary>
        /// Opens the same "offline_bet" sub-scene as OnBenOfflineBetClick.
        /// </summary>
        void OnGoToOfflineBetPanel(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("offline_bet");
        }
        #endregion

    }
}
