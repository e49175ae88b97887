/*
 * Queues winner broadcast messages and passes them one at a time to a display handler. Incoming
 * packets are parsed into AwardQueneData. ShowWinnerMsg either hands the item to the handler, with
 * CbShowWinnerMsg as its completion callback, or queues it while no handler is set. Assigning a
 * handler releases one queued item, and each successful completion releases the next, so items are
 * shown in order one after another. A failed item is put back at the end of the queue.
 */
using System.Collections.Generic;

using Game.Design.Table;
using Game.Core.Design;
using Game.Core.Common;
using Game.Play;
using Game.Common;


namespace Game.Play.Award
{
    public class PlayerAward
    {
        public delegate void updateDelegate(AwardQueneData aqd, cbShowWinnerMsg cb);

        /// <summary>
        /// Setting the handler dequeues one waiting item at once. Assigning null while items are
        /// waiting dequeues one, and because no handler is set, queues it again at the back.
        /// </summary>
        public updateDelegate UpdateWinnerMsg
        {
            get
            {
                return _updateMsg;
            }

            set
            {
                _updateMsg = value;

                if (_queneAward.Count > 0)
                {
                    AwardQueneData aqd = _queneAward.Dequeue();
                    ShowWinnerMsg(aqd);
                }
            }
        }

        private Queue<AwardQueneData> _queneAward;
        private updateDelegate _updateMsg;
        public PlayerAward()
        {
            _queneAward = new Queue<AwardQueneData>();
        }

        public void ShowWinnerMsg(AwardQueneData aqd)
        {
            // Without a handler, items accumulate with no limit; the size limit applies only in
            // the failure path below.
            if (UpdateWinnerMsg != null)
                UpdateWinnerMsg(aqd, CbShowWinnerMsg);
            else
                _queneAward.Enqueue(aqd);
        }

        private void CbShowWinnerMsg(bool success, AwardQueneData aqd)
        {
            if (success)
            {
                // Success shows just the next item; the rest wait for later callbacks.
                if (_queneAward.Count > 0)
                {
                    aqd = _queneAward.Dequeue();
                    ShowWinnerMsg(aqd);
                }
            }
            else if (aqd != null)
            {
                //未能讀到資料，要重送
                if (_queneAward.Count > 10)
                    _queneAward.Dequeue(); //刪除最舊的

                // A failed null item is dropped. Otherwise the oldest is dropped first when more
                // than 10 are waiting, so 11 waiting become 10 and the failed item makes 11 again.
                _queneAward.Enqueue(aqd);
            }
        }

        //中獎後廣播
        public void OnAwardShowMsg(TcpNet.FlashResponseBase prt)
        {
            // Fields are read in a fixed order matching the packet: money, rate, mode, stake, then
            // the nickname length and bytes. Reordering the reads misparses every field after the
            // change.
            ulong money = prt.readC_DWORDLONG();
            int rate = prt.readC_WORD();                  //倍率
            int jpMode = prt.readC_BYTE();
            int stakeValue = (int)prt.readC_DWORD();      //美金押注金額
            int playerNickNameLen = prt.readC_StringLen();
            string playerNickname = prt.readUTFBytes(playerNickNameLen);
            AwardQueneData aqd = new AwardQueneData();
            aqd.nickName = playerNickname;
            aqd.describe = GetDescribeContent(stakeValue, jpMode, rate);
            aqd.money = money;

            //廣播為何沒有資料
            if (aqd.describe == string.Empty)
            {
                // An empty description arises only when the mode is 2 and the stake is under 5000.
                // The item is still shown or queued with empty text.
                TitanUtil.Log.Warn("winMoney({0}),rate({1}),jpMode({2}),stakeValue({3}),nickname({4}),describe({5})",
                    money, rate, jpMode, stakeValue, playerNickname, aqd.describe);
            }

            ShowWinnerMsg(aqd);
        }

        private string GetDescribeContent(int stake, int jpMode, int rate)
        {
            // Example with mode 2: a stake of 50000 shows 50K JP outside the Taiwan language
            // setting, or 5 followed by message 317 and JP under it. Integer division drops
            // remainders, so 15000 gives 1 there.
            if (jpMode == 2 && stake > 5000)
            {
                string memo;
                if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
                    memo = string.Format("{0}{1} JP", (stake / 10000), SysMsg.GetMsgTextByIndex(317)); //萬
                else
                    memo = string.Format("{0}K JP", (stake / 1000)); //千

                return memo;
            }
            else if (jpMode == 2 && stake == 5000)
            {
                return string.Format("{0} JP", stake);
            }
            else if (jpMode != 2)
            {
                // Any other mode shows message 332 formatted with the rate.
                return string.Format(SysMsg.GetMsgTextByIndex(332), rate);
            }
            return string.Empty;
        }

        //喇叭廣播假入帳，暫時修改
        public void OnShowDummyAwradMsg(TcpNet.FlashResponseBase prt)
        {
            NameAutoDesignTable table = SingletonBase<DesignTableManager>.Instance.GetDesignTable<NameAutoDesignTable>();

            // This packet carries its fields in a different order from OnAwardShowMsg: stake,
            // mode, money, gender, then three indices.
            int stake = (int)prt.readC_DWORD();
            int jpMode = prt.readC_BYTE();//PDT_JPMODE_UI
            ulong money = prt.readC_DWORDLONG();
            int gender = prt.readC_BYTE();
            int i1 = prt.readC_WORD();
            int i2 = prt.readC_WORD();
            int i3 = prt.readC_WORD();
            // The nickname is built from NameAutoDesignTable using the gender and indices, not
            // read from the packet.
            string nickname = table.TakeAppointNickname(gender, i1, i2, i3);
            AwardQueneData aqd = new AwardQueneData();
            // Rate is passed as 0, so a mode other than 2 shows message 332 with 0.
            aqd.describe = GetDescribeContent(stake, jpMode, 0);
            aqd.money = money;
            aqd.nickName = nickname;
            ShowWinnerMsg(aqd);
        }
    }

    public class AwardQueneData
    {
        public string describe;
        public string nickName;
        public ulong money;
        public string bgName;

        public AwardQueneData()
        {
            // A fresh item has no null strings, so display code can format them directly.
            this.describe = string.Empty;
            this.nickName = string.Empty;
            this.money = 0UL;
            this.bgName = "btn_yellow";
        }
    }
}
