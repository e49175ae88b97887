/*
 * Runs the lobby scene. When the scene is enabled, PreloadAssets loads the lobby panel, asks the
 * server for the table list, and waits for both the VIP level and the table types to arrive. It
 * then shows the panel, wires its click events, and opens either the teaching flow or a chain of
 * sub-scenes before enabling the scene. The three flags _initDone, _loading and _initLoadDone are
 * shared across enable, disable and destroy. They stop a second load from starting and let a later
 * enable reuse a finished load. Click handlers map integer event types to table entry requests,
 * sub-scenes or info messages.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Gui.Panel;
using Game.Net.NetReceiver;
using Game.Play;
using System;
using System.Collections;
using Game.Design;
using TitanUtil;
using UnityEngine;

namespace Game.Scene
{
    public sealed class SceneLobby : SceneBase
    {
        /// <summary>
        /// PreloadAssets parents the loaded panel under this anchor's transform, so it must be
        /// assigned before the scene is first enabled.
        /// </summary>
        [SerializeField]
        private UIAnchor _anchor;

        /// <summary>
        /// Set only by LoadPanel after a successful load. It is null before that, after a failed
        /// load and after UnInit, which is why SetPanelEventListener and PreloadAssets test it.
        /// </summary>
        private Gui.Panel.PanelLobby _panelLobby;

        /// <summary>
        /// Makes Init run its resets once; only UnInit clears it again.
        /// </summary>
        private bool _initDone;

        /// <summary>
        /// True while the PreloadAssets coroutine is running. OnSceneEnabled will not start a
        /// second load while it is set, and OnSceneDisabled stops coroutines only when it is set.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Set once the table types and VIP level have arrived, so a later enable can go straight
        /// to PreloadAssetsDone.
        /// </summary>
        private bool _initLoadDone;

        public UIAnchor PanelAnchor
        {
            get
            {
                return _anchor;
            }
            set
            {
                _anchor = value;
            }
        }

        /// <summary>
        /// The packet holds a count byte followed by one byte per table type, read in stream order.
        /// For example, bytes 3, 1, 2, 5 deploy table types 1, 2 and 5.
        /// </summary>
        public void HandledTableListCmd(TcpNet.FlashResponseBase prt)
        {
            int tableCount = prt.readC_BYTE();
            
            for (int i = 0; i < tableCount; i++)
            {
                int tableType = prt.readC_BYTE();
                _panelLobby.DeployTableList(tableType);
            }

            // Items are cloned only after every type is deployed. The done flag is set last
            // because PreloadAssets polls it and must see a complete list.
            _panelLobby.CloneTableListItem();
            _panelLobby.RcvdTableTypeDone = true;
        }

        #region //初始化

        /// <summary> 
        ///初始化资源
        /// </summary> 
        private void Init()
        {
            // Repeated enables do not reset the flags while an earlier load is still valid.
            if (_initDone)
            {
                return;
            }

            _loading = false;
            _initLoadDone = false;
            _initDone = true;
        }

        /// <summary>
        /// 反初始化资源，释放资源
        /// </summary> 
        private void UnInit()
        {
            if (_initDone)
            {
                // Listeners are removed before the reference is dropped, because
                // SetPanelEventListener does nothing once _panelLobby is null.
                SetPanelEventListener(false);

                _panelLobby = null;

                _initLoadDone = false;
                _initDone = false;
            }

            // Cleared even when Init never ran, so the next enable is free to start a load.
            _loading = false;
        }

        /// <summary>
        /// 初始化界面元素
        /// </summary> 
        private void InitPanelUI()
        {
            // Uses the same panel name that PreloadAssets loads.
            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_lobby", true);
        }

        /// <summary>
        /// 添加 组件的回调监听事件
        /// </summary>
        ///<param name="listen">是否监听</param>
        private void SetPanelEventListener(Boolean listen)
        {
            // Before the panel has loaded there is nothing to attach to or detach from.
            if (_panelLobby == null)
            {
                return;
            }

            // Picks AddListener or RemoveListener so one list of pairs serves both attach and
            // detach, keeping them symmetric. The cast gives the conditional expression a delegate
            // type.
            Action<int, Action<PanelLobbyEvent>> panelLobbyEventListener = listen ? (Action<int, Action<PanelLobbyEvent>>)_panelLobby.Event.AddListener : _panelLobby.Event.RemoveListener;

            // Handlers receive the event and use e.EventType as the table type in later requests.
            panelLobbyEventListener(1, OnWHRBtnOnClick);
            panelLobbyEventListener(32, OnBRALENOBtnOnClick);
            
            // Event types 2 through 9 share one handler, which tells the tables apart by
            // e.EventType.
            panelLobbyEventListener(2, OnTableItemClick);
            panelLobbyEventListener(3, OnTableItemClick);
            panelLobbyEventListener(4, OnTableItemClick);

            panelLobbyEventListener(5, OnTableItemClick);
            panelLobbyEventListener(6, OnTableItemClick);
            panelLobbyEventListener(7, OnTableItemClick);

            panelLobbyEventListener(8, OnTableItemClick);
            panelLobbyEventListener(9, OnTableItemClick);
            // Event type 10 is forwarded unchanged to SendEnterGameTableReq by OnHHRBtnOnClick.
            panelLobbyEventListener(10, OnHHRBtnOnClick);
            panelLobbyEventListener(11, OnNoMoneyClick);
        }

        //preloadassetsdone看名字是资源预加载完毕，并进入游戏大厅场景
        private void PreloadAssetsDone()
        {
            // OnSceneEnabled calls this directly only when the flag is already set; otherwise
            // PreloadAssets sets it first.
            if (!_initLoadDone)
            {
                Log.Error("PreloadAssets is not done.");
                return;
            }

            InitPanelUI();
            // Listeners are attached after the panel is activated. The matching detach happens in
            // OnSceneDisabled and UnInit.
            SetPanelEventListener(true);

            _loading = false;
        }

        /// <summary>
        /// Polls the request once per frame. On an exception it logs, clears _loading and leaves
        /// _panelLobby null, which PreloadAssets checks afterwards.
        /// </summary>
        private IEnumerator LoadPanel(String panelName, Transform parent)
        {
            LoadPanelRequest req = SingletonBase<PanelManager>.Instance.LoadPanel(panelName, parent);

            while (!req.IsDone)
            {
                yield return null;
            }

            if (req.PanelException != null)
            {
                Log.Error("{0}", req.PanelException.ToString());
                _loading = false;

                yield break;
            }

            _panelLobby = req.Panel as Gui.Panel.PanelLobby;
            // Links the panel back to this scene.
            _panelLobby.SetParent(this);
        }
        //准备加载资源
        private IEnumerator PreloadAssets()
        {
            _loading = true;

            // The aggregator wraps LoadPanel, and the loop below advances it one step per frame.
            CoroutineAggregator aggregator = new CoroutineAggregator();
            aggregator.AddCoroutine(LoadPanel("panel_lobby", PanelAnchor.transform));

            IEnumerator iter = aggregator.ExecuteAll();

            while (iter.MoveNext())
            {
                yield return null;
            }

            // The panel failed to load, so the rest of the sequence is abandoned and the flags
            // stay ready for a retry on the next enable.
            if (_panelLobby == null)
            {
                _loading = false;
                yield break;
            }
            Player.Instance.PlayerLobby.AskTableList();
            // Waits while VipLevel is -1. OnSceneStart sends the VIP info request.
            while (Player.Instance.PlayerVip.VipLevel == -1)
            {
                yield return null;
            }
            // Waits for the RcvdTableTypeDone flag that HandledTableListCmd sets. The panel is
            // fetched by name here rather than through _panelLobby.
            while (!SingletonBase<PanelManager>.Instance.GetPanel<Gui.Panel.PanelLobby>("panel_lobby").RcvdTableTypeDone)
            {
                yield return null;
            }
            // Must be set before PreloadAssetsDone, which refuses to run otherwise.
            _initLoadDone = true;

            PreloadAssetsDone();
            if (!Player.Instance.PlayerTeaching.isTeachingDone)
            {
                DoTeachingInit();
                // During teaching, scene enabling is held back until the teaching panel exists.
                while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_teaching"))
                {
                    yield return null;
                }
            }
            else
            {
                DoShowSubSceneInit();
            }
            if (Player.Instance.PlayerGamble.isNeedGoWHRNow)
            {
                // This is a one-shot request: the flag is cleared before table type 1 is
                // requested, so it fires only once.
                Player.Instance.PlayerGamble.isNeedGoWHRNow = false;
                Player.Instance.PlayerLobby.SendEnterGameTableReq(1, 0);
            }
            // The scene is enabled only after every wait above has finished.
            SingletonBase<SceneManager>.Instance.EnableScene();
        }
        #endregion

        #region //大厅按钮事件

        private void OnWHRBtnOnClick(Gui.Panel.PanelLobbyEvent e)
        {
            // While offline auto bet is active, this click only opens the offline_bet sub-scene.
            if (Player.Instance.PlayerAutoBet.autoBetState == Play.AutoBet.AutoBetState.OfflineAutoBet)
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");
                return;
            }
            var tableListDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            // A value of 1 from GetInitOpen allows entry. Any other value shows a coming-soon
            // message whose callback re-registers the panel's WHR listener.
            if(tableListDesignTable.GetInitOpen(e.EventType) == 1)
            {
                // A WHR state of 0 or Wait_to_Open shows the whr_open_msg sub-scene instead of
                // sending an entry request.
                if (Player.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == 0 || Player.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState == Play.Gamble.WHRState.Wait_to_Open)
                {
                    SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("whr_open_msg");
                }
                else
                {
                    Player.Instance.PlayerLobby.SendEnterGameTableReq(e.EventType, 0);
                }
            }
            else
            {
                Action action = delegate ()
                {
                    SingletonBase<PanelManager>.Instance.GetPanel<Gui.Panel.PanelLobby>("panel_lobby").ResetWHREventListener();
                };
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ComingSoon, 0.0f, action);
            }
        }

        private void OnBRALENOBtnOnClick(Gui.Panel.PanelLobbyEvent e)
        {
            if (Player.Instance.PlayerAutoBet.autoBetState == Play.AutoBet.AutoBetState.OfflineAutoBet)
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");
                return;
            }
            // Hides the group and shows the table list. During teaching, it then moves the
            // teaching flow to step 2.
            _panelLobby.GroupBRALENO.gameObject.SetActive(false);
            _panelLobby.InvokeTableListActive();
            if (!Player.Instance.PlayerTeaching.isTeachingDone)
            {
                Player.Instance.PlayerTeaching.GoToTeachingStep(2);
            }
        }

        private void OnHHRBtnOnClick(Gui.Panel.PanelLobbyEvent e)
        {
            if (Player.Instance.PlayerAutoBet.autoBetState == Play.AutoBet.AutoBetState.OfflineAutoBet)
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("offline_bet");
                return;
            }
            // The loading indicator is shown before the entry request goes out.
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
            Player.Instance.PlayerLobby.SendEnterGameTableReq(e.EventType, 0);
        }

        private void OnNoMoneyClick(Gui.Panel.PanelLobbyEvent e)
        {
            // The message carries a callback that opens payment, plus an empty extra argument.
            SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.Bet_Money_Not_enought, 0, GetShowPaymentDelegate(), string.Empty);
        }

        Action GetShowPaymentDelegate()
        {
            // Opens the payment sub-scene, then refreshes the table list items if the lobby panel
            // can still be found.
            Action showPayment = delegate()
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment");
                var lobbyPanel = SingletonBase<PanelManager>.Instance.GetPanel("panel_lobby") as Gui.Panel.PanelLobby;
                if (lobbyPanel == null)
                    return;
                lobbyPanel.RefreshTableListItem();
            };
            return showPayment;
        }

        private void OnTableItemClick(Gui.Panel.PanelLobbyEvent e)
        {
            var table = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            // This is a level gate. For example, at lv 5 a table needing 8 is refused, while a
            // table needing 5 passes because the comparison includes equality.
            if (Player.Instance.PlayerInfo.lv >= table.GetTableLv(e.EventType))
            {
                SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
                if (!Player.Instance.PlayerTeaching.isTeachingDone)
                {
                    // During teaching, no entry request is sent. Instead the step is set to 3 and
                    // the scene switches to teaching.
                    Player.Instance.PlayerTeaching.nowStep = 3;
                    SingletonBase<SceneManager>.Instance.SwitchScene("teaching");
                }
                else
                {
                    Player.Instance.PlayerLobby.SendEnterGameTableReq(e.EventType, 0);
                }
            }
            else
            {
                Action resetTableListener = delegate()
                {
                    // The item's listener is reset only if the panel is still active when the
                    // message callback runs.
                    if (_panelLobby.isActiveAndEnabled)
                    {
                        _panelLobby.ResetTableListItemEventListener(e.EventType);
                    }
                };
                float time = 0f;
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.EnterFailLevelNotEnough, time, resetTableListener);
            }
        }

        #endregion

        #region 检查Fb朋友
        /// <summary>
        /// Sends friend ids in batches of at most 200, and only the final batch carries isDone
        /// true. For example, 450 friends go out as 200 (false), 200 (false), then 50 (true).
        /// Exactly 400 go out as 200 (false) then 200 (true), since the idx == count check runs
        /// before the full-buffer send. With zero friends, a single empty batch is sent with true.
        /// On error, nothing is sent.
        /// </summary>
        private void CheckWebFriend()
        {
             
            Facebook.instance.getFriends(
                    (error, friends) => {
                        if (error != null)
                        {
                            Debug.LogError("error fetching friends: " + error);
                        }
                        else
                        {
                            var count = friends.data.Count;
                            var idBuffer = new System.Collections.Generic.List<string>();
                            var isDone = false;
                            var idx = 0;
                            Log.Warn("there are {0} web friend need check.", count);
                            while (!isDone)
                            {
                                if (idx == count)
                                {
                                    isDone = true;
                                    break;
                                }
                                if (idBuffer.Count < 200)
                                {
                                    idBuffer.Add(friends.data[idx].id);
                                    ++idx;
                                }
                                else
                                {
                                    // Fires only when the buffer is full and ids remain; isDone is
                                    // still false here.
                                    Player.Instance.PlayerFriend.SendAddWebFriend(isDone, Player.Instance.PlayerWeb.WebType, idBuffer);
                                    idBuffer.Clear();
                                }
                            }
                            // The remaining ids, possibly none, are sent with isDone now true.
                            Player.Instance.PlayerFriend.SendAddWebFriend(isDone, Player.Instance.PlayerWeb.WebType, idBuffer);
                            idBuffer.Clear();
                        }
                    }
            );
        }
        #endregion

        private void SendGetVipInfoCmd()
        {
            int num = 0;
            // The write order forms the packet layout: the sub-command short followed by two zero
            // ints.
            TcpNet.FlashRequestWithStr flashRequestWithStr = new TcpNet.FlashRequestWithStr(Net.NetCmd.NetSendCmd.CMD_ACTION);
            flashRequestWithStr.writeShort(Net.NetCmd.NetSendSubCmd.ACT_TYPE_GET_VIP_INFO);
            flashRequestWithStr.writeInt(num);
            flashRequestWithStr.writeInt(num);
            Core.Common.SingletonBase<Core.TcpNet.NetAgent>.Instance.Send(flashRequestWithStr.getPacketData());
        }

        protected override void OnSceneAwake()
        {
            // The receiver is created here, in awake, before any start or enable logic runs.
            SceneName = "lobby";
            netReceiver = new NetReceiverLobby();
            
        }

        protected override void OnSceneStart()
        {
            Player.Instance.PlayerPushNotification.DoLoginPush();
            // OnSceneStart sends the VIP info request whose reply PreloadAssets waits on through
            // VipLevel.
            SendGetVipInfoCmd();

            if (Player.Instance.PlayerWeb.WebType == 0)
            {
                //check fb friend
                CheckWebFriend();
            }
        }

        protected override void OnSceneUpdate()
        {
            // Escape is ignored while the nickname still needs setting or teaching is unfinished.
            // Otherwise it closes the open sub-scene, or opens leave when none is open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CheckShowAutoNickName())
                {
                    //do nothing
                }
                else if (!Player.Instance.PlayerTeaching.isTeachingDone)
                {
                    //do nothing
                }
                else if (curSubScene != null)
                {
                    CloseSubScene(curSubScene);
                }
                else
                {
                    Switch2SubScene("leave");
                }
            }
        }

        protected override void OnSceneEnabled()
        {
            // Both kick flags are cleared on every enable.
            Core.Common.SingletonBase<Core.TcpNet.NetAgent>.Instance.isServerCloseKick = false;
            Core.Common.SingletonBase<Core.TcpNet.NetAgent>.Instance.isGMKick = false;
            Init();

            // If a load is already running, this enable does nothing. If a previous enable
            // finished loading, the panel is only reshown and rewired.
            if (!_loading)
            {
                if (!_initLoadDone)
                {
                    StartCoroutine(PreloadAssets());
                }
                else
                {
                    PreloadAssetsDone();
                }
            }
        }

        protected override void OnSceneDisabled()
        {
            if (_loading)
            {
                // Stopping mid-load leaves _initLoadDone false, so the next enable restarts
                // PreloadAssets from the beginning.
                StopAllCoroutines();
                _loading = false;
            }

            if (_panelLobby != null)
            {
                // The panel is detached and hidden but kept, so a later enable can reuse it
                // through PreloadAssetsDone.
                SetPanelEventListener(false);
                _panelLobby.SetActive(false);
            }
        }

        protected override void OnSceneDestroy()
        {
            UnInit();
        }

        protected override void OnScenePreload()
        {

        }

        protected override void OnSceneSwitched()
        {
            // do nothing
        }

        protected override void OnSubSceneIsDone(String subSceneName)
        {
            // Marks the named sub-scene's progress as complete.
            GetSubScene(subSceneName).Progress = 1.0f;
        }

        public void HandledUserCancelLoginFromFB()
        {
            // Hides the loading indicator and re-registers the player info panel's listeners, but
            // only if that panel is active.
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);

            var pnl = SingletonBase<PanelManager>.Instance.GetPanel<Gui.Panel.PanelPlayerInfo>("panel_player_info");

            if (pnl.isActiveAndEnabled)
            {
                pnl.RegisterEventListener();
            }
        }

        private bool CheckShowAutoNickName()
        {
            // Three nickname values count as unset: empty, "Guest", or message text 369.
            // DoTeachingInit assigns that same text.
            if (Player.Instance.PlayerInfo.nickname == string.Empty)
                return true;

            if (Player.Instance.PlayerInfo.nickname == "Guest")
                return true;

            if (Player.Instance.PlayerInfo.nickname == SysMsg.GetMsgTextByIndex(369))
                return true;

            return false;
        }

        private void DoTeachingInit()
        {
            // Unless teaching is being replayed, money is set to 10000 and the nickname to text
            // 369. This keeps CheckShowAutoNickName true once teaching ends.
            Switch2SubScene("teaching", true);
            if (Player.Instance.PlayerTeaching.showTeachingAgain)
                return;
            Player.Instance.PlayerInfo.money = 10000;
            Player.Instance.PlayerInfo.nickname = SysMsg.GetMsgTextByIndex(369);
        }

        private void DoShowSubSceneInit()
        {
            // Each check below is independent, so several sub-scenes can open in this order. The
            // nickname prompt also forces showInvitationcode true, so the activity sub-scene opens
            // too.
            if (CheckShowAutoNickName())
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_nickname");
                Player.Instance.PlayerActivity.showInvitationcode = true;
            }

            if (Player.Instance.PlayerActivity.showInvitationcode)
            {
                Switch2SubScene("activity", true);
            }

            if (Player.Instance.PlayerGamble.CheckIsNeedShowWHRPanel())
            {
                // The flag is cleared before the panel opens, so it is shown only once.
                Player.Instance.PlayerGamble.isNeedShowWHROpenPanel = false;
                Switch2SubScene("whr_open_msg", true);
            }

            if (Player.Instance.PlayerSetting.ShouldShowSign)
            {
                Switch2SubScene("sign", true);
            }

            if (Player.Instance.PlayerSetting.ShouldShowBulletin)
            {
                Switch2SubScene("bulletin", true);
            }

            if (Player.Instance.PlayerSetting.ShouldShowPaymentGeneral)
            {
                Switch2SubScene("payment", true);
            }

            if (!Player.Instance.PlayerPayment.MonthData.isGetToday)
            {
                // Shown only when the month cake has not been collected today. It passes a
                // duration of 2.0 and the days left, with TryGetMonthCakeMoney as the callback.
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(
                    SysMsgID.GetMonthCakeMsg, 
                    2.0f, 
                    Player.Instance.PlayerPayment.TryGetMonthCakeMoney, 
                    Player.Instance.PlayerPayment.MonthData.dayLeft);
            }
        }
    }
}
