/*
 * Builds the level-up screen each time it is enabled. It reads the player's level and experience,
 * then shows the level and the experience still missing. For each level-setting value, it compares
 * the current level with the one below and adds a numbered message line to a grid when the value
 * changed. A reward line is added on every level up. The design tables are cached once on awake.
 * The message clones live until the panel is disabled, and the numbering counter is reset after
 * each build.
 */
#region

using System.Collections;
using Game.Common;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Gui.Panel;
using Game.Core.Net;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Net;
using Game.Play;
using UnityEngine;

#endregion

namespace Game.Gui.Panel
{
    /// <summary>
    ///     玩家升級頁面
    /// </summary>
    public class PanelLevelUp : PanelBase
    {
        public GameObject btnExitLevelUp;
        public GameObject msgBase;

        [SerializeField]
        private UIGrid _msgGridAnchor;

        /// <summary>
        /// Set at the start of ShowLevelUpEffect and read by every Check method, so it must be
        /// assigned before any of them run.
        /// </summary>
        private int _nowLv;
        private LevelSettingDesignTable _levelSettingTable;
        private TableListDesignTable _listDesignTable;
        private int _showMsgNumber;
        /// <summary>
        /// Counts the messages built in the current opening; incremented before use, so the first
        /// line is numbered 1.
        /// </summary>
        private int _msgOrder;

        [SerializeField]
        private UILabel _lvLabel;

        [SerializeField]
        private UILabel _needLevelUpExpLable;

        #region 生命週期方法

        protected override void OnPanelAwake()
        {
            //界面初始化
            _levelSettingTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LevelSettingDesignTable>();
            _listDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            // Wired once on awake because the button keeps the same handler for the panel's whole
            // life.
            UIEventListener.Get(btnExitLevelUp).onClick = ClosePanelLevelUp;
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        /// <summary>
        /// The messages are built before _msgOrder is reset, so each opening numbers its messages
        /// from 1.
        /// </summary>
        protected override void OnPanelEnable()
        {
            ShowLevelUpEffect();
            _msgOrder = 0;
        }

        protected override void OnPanelDisable()
        {
            // The panel is shown again at the next level up, which builds its own messages.
            foreach (Transform msgObj in _msgGridAnchor.transform)
            {
                Destroy(msgObj.gameObject);
            }
        }

        protected override void OnPanelDestroy()
        {
        }
        #endregion

        /// <summary>
        ///     關閉升級界面
        /// </summary>
        /// <param name="btnObj"></param>
        public void ClosePanelLevelUp(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("levelUp");
        }

        /// <summary>
        ///     顯示升等特效
        /// </summary>
        private void ShowLevelUpEffect()
        {
            //獲取資料庫該有變動的資訊
            _nowLv = (int)SingletonBase<Player>.Instance.PlayerInfo.lv;

            var playerPreState = SingletonBase<Player>.Instance.PlayerInfo.gameState;
            // Example: if the table gives 1000 for this level and the player has 650 exp, the
            // label is formatted with 350.
            var lvUpNeedExp = _levelSettingTable.GetNeedExp(_nowLv);
            var nowHasExp = SingletonBase<Player>.Instance.PlayerInfo.exp;
            var lvUpNeedgold = lvUpNeedExp - nowHasExp;
            //播放等級提昇動畫
            _lvLabel.text = _nowLv.ToString();

            // Message 287 from SysMsg is used as a format string, with the missing amount as its
            // only argument.
            _needLevelUpExpLable.text = string.Format(SysMsg.GetMsgTextByIndex(287), lvUpNeedgold);
            //檢查各個等級功能有無開啟
            CheckAloneOpenBetShow();
            CheckOpenTableShow();
            CheckHappyBetValueShow();
            CheckHappyGiftFreeBetShow();
            CheckRewardMoneyShow();

            // Called after all Check methods, so the grid lays out every clone created in this
            // pass in creation order.
            _msgGridAnchor.Reposition();
        }

        private void CheckAloneOpenBetShow()
        {
            var nowBetMax = _levelSettingTable.GetAloneBetMax(_nowLv);
            // A line is added only when the cap differs from the level below. Example: 10000 to
            // 20000 yields one message with both values formatted by GetBetString.
            var previousBetMax = _levelSettingTable.GetAloneBetMax(_nowLv - 1);
            var nowBetString = GetBetString(nowBetMax);
            var previousBetString = GetBetString(previousBetMax);

            if (nowBetMax != previousBetMax)
            {
                var addMsg = string.Format(SysMsg.GetMsgText(SysMsgID.UpdateBet), previousBetString, nowBetString);
                CreateMsg(addMsg);
            }
        }

        private void CheckOpenTableShow()
        {
            // At level 30 no table-unlock message is added, even if a table lists that level.
            if (_nowLv == 30)
            {
                return;
            }
            // A non-empty name means one of table indices 1 to 9 opens at exactly this level; the
            // same name is also handed to PlayerGamble.
            if (GetOpenNewTableName(_nowLv) != string.Empty)
            {
                var tableName = GetOpenNewTableName(_nowLv);
                var addMsg = string.Format(SysMsg.GetMsgText(SysMsgID.OpenTable), tableName);
                CreateMsg(addMsg);
                SingletonBase<Player>.Instance.PlayerGamble.SetNewTableMsg(tableName);
            }
        }

        private void CheckHappyBetValueShow()
        {
            var nowHappyBetValue = _levelSettingTable.GethappyBetValue(_nowLv);
            var previousHappyBetValue = _levelSettingTable.GethappyBetValue(_nowLv - 1);

            if (nowHappyBetValue != previousHappyBetValue)
            {
                var addMsg = string.Format(SysMsg.GetMsgText(SysMsgID.HHRUpdateBet), GetBetString(previousHappyBetValue),
                    GetBetString(nowHappyBetValue));
                CreateMsg(addMsg);
            }
        }

        private void CheckHappyGiftFreeBetShow()
        {
            var nowGiftFreeBet = _levelSettingTable.GetGiftFreeBet(_nowLv);
            var previousGiftFreeBet = _levelSettingTable.GetGiftFreeBet(_nowLv - 1);

            if (nowGiftFreeBet != previousGiftFreeBet)
            {
                // Unlike the bet caps, these two values are inserted as plain numbers without
                // GetBetString formatting.
                var addMsg = string.Format(SysMsg.GetMsgText(SysMsgID.HHRQuestFreeUpdate), previousGiftFreeBet,
                    nowGiftFreeBet);
                CreateMsg(addMsg);
            }
        }

        private void CheckRewardMoneyShow()
        {
            // Added on every level up with no comparison, so each opening shows at least this one
            // message.
            var lvUpReward = _levelSettingTable.GetLevelUpReward(_nowLv);
            var addMsg = string.Format(SysMsg.GetMsgText(SysMsgID.LvUpReward), lvUpReward);
            CreateMsg(addMsg);
        }

        /// <summary>
        ///     產生出訊息的方法
        /// </summary>
        /// <param name="msg"></param>
        private void CreateMsg(string msg)
        {
            _msgOrder++;
            // Clones are added to the grid here and removed when the panel is hidden.
            var msgClone = Instantiate(msgBase) as GameObject;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // to match the grid's own scale.
            msgClone.transform.parent = _msgGridAnchor.transform;
            msgClone.transform.localScale = Vector3.one;
            // Example: the third message of an opening is shown as "3、" followed by its text.
            msgClone.transform.GetComponent<UILabel>().text = string.Format("{0}、{1}", _msgOrder, msg);
        }

        private void ShowStarEffect()
        {
            // Gives each child under bg/AllTheBright an alpha tween from 0 that ping-pongs every
            // 0.8 seconds, with a random start delay of 0 to 2 seconds, so the stars blink out of
            // step.
            var starAnchor = transform.FindChild("bg/AllTheBright");
            foreach (Transform star in starAnchor)
            {
                var tweenAlpha = star.GetComponent<TweenAlpha>();
                tweenAlpha.from = 0;
                tweenAlpha.style = UITweener.Style.PingPong;
                tweenAlpha.duration = 0.8f;
                tweenAlpha.delay = Random.Range(0f, 2f);
            }
        }

        private string GetOpenNewTableName(int nowLv)
        {
            // Scans indices 1 through 9 in order and returns the first table whose level matches;
            // later matches are ignored, and no match returns an empty string.
            for (var index = 1; index <= 9; index++)
            {
                var tableLvString = _listDesignTable.GetTableLv(index);
                var tableName = _listDesignTable.GetTableName(index);

                if (nowLv == tableLvString)
                {
                    return tableName;
                }
            }
            return string.Empty;
        }

        private string GetBetString(int betValue)
        {
            // Exactly 5000 is returned as plain digits in every language.
            if (betValue == 5000)
            {
                return betValue.ToString();
            }
            string betString;
            if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
            {
                // Integer division truncates. Example: 25000 becomes "2" followed by message 317
                // in the Taiwan build, and "25K" otherwise.
                betString = string.Format("{0}{1}", betValue/10000, SysMsg.GetMsgTextByIndex(317));
            }
            else
            {
                betString = string.Format("{0}K", betValue/1000);
            }

            return betString;
        }
    }
}
