/*
 * Holds leaderboard state from the server. It keeps a list of entries and the player's own entry
 * for each rank type, profile data per GID, a reward-timeout flag per type, and ladder data per
 * type. The On... handlers parse server packets into these maps and invoke onUpdatePanel or
 * onUpdateGGRankPanel, while SendRankAct requests data. Rank entries carry only GID, rank and
 * score, so a panel needs the matching RankExData; CheckRankDataReady reports whether the friend
 * and world lists have it for every entry. A friend-overtake notice for a GID with no profile yet
 * waits in a list until OnRankExData delivers that profile.
 */
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.TcpNet;
using Game.Net.NetCmd;
using TcpNet;
using UnityEngine;

namespace Game.Play.Rank
{
    public sealed class PlayerRank
    {
        //返回成功
        public const int RANK_REWARD_ACK_SUCCESS = 1;
        //已有领取
        public const int RANK_REWARD_ACK_GETTED = 2;
        //帮领取
        public const int RANK_REWARD_ACK_NONE = 3;

        public static readonly int RANK_TYPE_FRIEND = 0;
        public static readonly int RANK_TYPE_FRIEND_LAST = 1;
        public static readonly int RANK_TYPE_WORLD = 2;
        public static readonly int RANK_TYPE_WORLD_LAST = 3;
        public static readonly int RANK_TYPE_GG = 4;
        public static readonly int RANK_TYPE_GG_LAST = 5;
        public static readonly int RANK_TYPE_DAILY_WORLD = 6;
        public static readonly int RANK_TYPE_DAILY_WORLD_LAST = 7;

        public static readonly int RANK_ACT_TYPE_OPEN = 1;          //開啟排行
        public static readonly int RANK_ACT_TYPE_SWITCH = 3;        //切換排行
        public static readonly int RANK_ACT_TYPE_AWARD = 5;

        /// <summary>
        /// 15 * 60f evaluates to 900.
        /// </summary>
        public static readonly float SHOW_MILESTONE_INTERVAL = 15 * 60f;


        //共享中心資料更新時會用到
        public delegate void updatePanel();

        /// <summary>
        /// Profiles keyed by GID. The entry for "0" is seeded in the constructor.
        /// </summary>
        private Dictionary<string, RankExData> _gid2RankExDataDic = null;
        private Dictionary<int, List<RankData>> _rankType2RankDataListDic = null;
        private Dictionary<int, RankData> _myRankData = null;
        private Dictionary<int, bool> _rankType2RankRewardTimeoutDic = null;
        private Dictionary<int, RankStData> _rankType2RankStData;
        private List<string> _friendRankOvertake;

        public updatePanel onUpdatePanel;
        public updatePanel onUpdateGGRankPanel;

        public RankUpData rankUpData { get; private set; }
        public bool IsShowRankovertake { get; set; }

        //好友排行中有幾個是玩過遊戲
        public uint friendHaveRankCount;

        public PlayerRank()
        {
            _gid2RankExDataDic = new Dictionary<string, RankExData>();
            _rankType2RankDataListDic = new Dictionary<int, List<RankData>>();
            _myRankData = new Dictionary<int, RankData>();
            _rankType2RankRewardTimeoutDic = new Dictionary<int, bool>();
            // OnRankData gives an entry the GID "0" when its name length is 0. This seed lets such
            // entries pass CheckRankDataReady.
            _gid2RankExDataDic.Add("0", new RankExData("0", "0", 0, 0, 0, "0"));
            _friendRankOvertake = new List<string>();

            _rankType2RankStData = new Dictionary<int, RankStData>();
        }

        public void AddRankExData(string gid, RankExData rankExData)
        {
            if (_gid2RankExDataDic.ContainsKey(gid))
                _gid2RankExDataDic.Remove(gid);
            _gid2RankExDataDic.Add(gid, rankExData);
        }

        public RankExData GetRankExData(string gid)
        {
            if (_gid2RankExDataDic.ContainsKey(gid))
                return _gid2RankExDataDic[gid];

            return null;
        }

        /// <summary>
        /// Clears the list in place and keeps the same List instance, so a list returned earlier by
        /// GetRankList is emptied too.
        /// </summary>
        public void ResetRankList(int rankType)
        {
            if (_rankType2RankDataListDic.ContainsKey(rankType))
            {
                _rankType2RankDataListDic[rankType].Clear();
            }
        }

        public void AddRankList(int rankType, RankData rankData)
        {
            if (!_rankType2RankDataListDic.ContainsKey(rankType))
            {
                _rankType2RankDataListDic.Add(rankType, new List<RankData>());
            }
            _rankType2RankDataListDic[rankType].Add(rankData);
        }

        public List<RankData> GetRankList(int rankType)
        {
            if (_rankType2RankDataListDic.ContainsKey(rankType))
            {
                return _rankType2RankDataListDic[rankType];
            }

            return null;
        }

        public RankStData GetRankStData(int rankType)
        {
            if (_rankType2RankStData.ContainsKey(rankType))
            {
                return _rankType2RankStData[rankType];
            }

            return null;
        }

        public void AddMyRankData(int rankType, RankData rankData)
        {
            if (_myRankData.ContainsKey(rankType))
            {
                _myRankData.Remove(rankType);
            }

            _myRankData.Add(rankType, rankData);
        }

        public RankData GetMyRankData(int rankType)
        {
            if (_myRankData.ContainsKey(rankType))
            {
                return _myRankData[rankType];
            }

            return null;
        }

        public bool CheckRankDataReady()
        {
            bool ready = true;

            ready = ready && CheckRankDataReady(RANK_TYPE_FRIEND);          //好友
            ready = ready && CheckRankDataReady(RANK_TYPE_WORLD);           //世界

            return ready;
        }

        /// <summary>
        /// Returns false if no list has arrived yet for the type. An empty list that has arrived
        /// counts as ready. Otherwise every entry's GID must have a profile.
        /// </summary>
        private bool CheckRankDataReady(int rankType)
        {
            //玩家共享資料(頭圖...)
            if (!_rankType2RankDataListDic.ContainsKey(rankType))
                return false;
            for (int i = 0; i < _rankType2RankDataListDic[rankType].Count; ++i)
            {
                if (!_gid2RankExDataDic.ContainsKey(_rankType2RankDataListDic[rankType][i].GID))
                    return false;
            }
            return true;
        }

        public bool IsRankRewardTimeout(int rankType)
        {
            // The indexer throws KeyNotFoundException if OnRankData has not yet run for this rank
            // type.
            return _rankType2RankRewardTimeoutDic[rankType];
        }

        private void OnUpdatePanel()
        {
            if (onUpdatePanel != null)
                onUpdatePanel.Invoke();
        }

        /// <summary>
        /// Shows a pending overtake notice for the GID once its profile exists, then drops it from
        /// the pending list so the notice appears only once.
        /// </summary>
        private void ChkOvertakeList(string gid)
        {
            if (_friendRankOvertake.Contains(gid))
            {
                ShowFriendRankOvertake(gid);
                _friendRankOvertake.Remove(gid);
            }
        }



        private void ShowFriendRankOvertake(string gid)
        {
            //已經知道名次了 顯示訊息
            if (GetRankExData(gid) == null)
                return;

            string desc = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Design.Table.SysMsgDesignTable>().GetMsg((int)Game.Common.SysMsgID.FriendRankUp);

            Award.AwardQueneData dat = new Award.AwardQueneData();
            dat.nickName = GetRankExData(gid).NickName;
            dat.describe = desc;
            dat.money = 0;
            dat.bgName = "bg_w";
            SingletonBase<Player>.Instance.PlayerAward.ShowWinnerMsg(dat);
        }


        /// <summary>
        /// 送出回船要排行資料
        /// </summary>
        public void SendRankAct(int actType, int rankType)
        {
            // Packet layout: CMD_ACTION, the ranking subcommand as a short, then the action type
            // and the rank type as ints.
            FlashRequestWithStr frws = new FlashRequestWithStr((uint)NetSendCmd.CMD_ACTION);
            frws.writeShort((ushort)NetSendSubCmd.ACT_TYPE_RANKING_ACT_TYPE);

            frws.writeInt(actType);
            frws.writeInt(rankType);

            SingletonBase<NetAgent>.Instance.Send(frws.getPacketData());
        }

        /// <summary>
        /// 領取排行獎勵結果
        /// </summary>
        public void OnGetRankRewardResponse(int ackNo)
        {
            // Ack codes 1 to 3 each map to their own system message; any other code is only
            // logged.
            switch (ackNo)
            {
                case RANK_REWARD_ACK_SUCCESS:
                    {
                        SingletonBase<Core.Scene.SceneManager>.Instance.ShowInfoMsg(Game.Common.SysMsgID.RankRewardAckSuccess);
                    }
                    break;
                case RANK_REWARD_ACK_GETTED:
                    {
                        SingletonBase<Core.Scene.SceneManager>.Instance.ShowInfoMsg(Game.Common.SysMsgID.RankRewardAckGetted);
                    }
                    break;
                case RANK_REWARD_ACK_NONE:
                    {
                        SingletonBase<Core.Scene.SceneManager>.Instance.ShowInfoMsg(Game.Common.SysMsgID.RankRewardAckNone);
                    }
                    break;
                default:
                    Debug.Log("unknow AckNo:" + ackNo);
                    break;
            }
        }

        /// <summary>
        /// Packet layout: rank type, own rank, own score, reward-timeout byte (1 means true), entry
        /// count, and the count of ranked players. Then come the count records of (name length,
        /// rank, score), and after them the GID strings. The strings are read in a second pass
        /// because every length arrives before any string bytes.
        /// </summary>
        public void OnRankData(FlashResponseBase prt)
        {
            int rankType = prt.readC_WORD();
            uint selfrank = prt.readUint();
            ulong selfpoint = prt.readC_DWORDLONG();

            bool rewardTimeout = prt.readC_BYTE() == 1 ? true : false;
            _rankType2RankRewardTimeoutDic[rankType] = rewardTimeout;

            int topn = prt.readC_WORD();
            // This value is stored only for the friend rank type.
            uint haveRank = prt.readC_DWORD();

            if (rankType == RANK_TYPE_FRIEND)
                friendHaveRankCount = haveRank;

            List<string> _gidList = new List<string>();

            List<int> len = new List<int>();
            List<uint> _rankList = new List<uint>();
            List<ulong> _scoreList = new List<ulong>();


            for (int i = 0; i < topn; ++i)
            {
                len.Add(prt.readC_StringLen());
                _rankList.Add(prt.readC_DWORD());
                _scoreList.Add(prt.readC_DWORDLONG());
            }
            for (int i = 0; i < topn; ++i)
            {
                string gid = "0";
                // A zero length stores the GID "0", which matches the profile seeded in the
                // constructor.
                if (len[i] > 0)
                    gid = prt.readUTFBytes(len[i]);
                _gidList.Add(gid);
            }


            string myGid = SingletonBase<Player>.Instance.PlayerInfo.GID;
            RankData selfrankdata = new RankData(myGid, selfrank, selfpoint);
            // The own entry is stored before the list is rebuilt. ResetRankList then empties the
            // old list so that it is refilled in server order.
            AddMyRankData(rankType, selfrankdata);
            ResetRankList(rankType);

            for (int i = 0; i < topn; ++i)
            {
                // Traced for topn 8: indexes 0, 1 and 2 are added, index 3 is skipped by moving i
                // to 4, and then 4 to 7 are added, so 7 of the 8 records are kept. Because topn
                // must be 8 here, i never passes the end of the list.
                if (selfrank == 0 && topn == 8 && i == 3)//stack overflow~~別高估排行伺服器!! 目前只有前3名 這邊硬寫
                {
                    i++; //手動跳過呼叫玩家自己
                }

                RankData data = new RankData(_gidList[i], _rankList[i], _scoreList[i]);
                AddRankList(rankType, data);
            }
            // An unranked player is appended at the end of the list. Their profile is built from
            // local PlayerInfo so that CheckRankDataReady also finds this GID.
            if (selfrank == 0)
            {
                AddRankList(rankType, selfrankdata);

                RankExData selfRankEx = new RankExData(SingletonBase<Player>.Instance.PlayerInfo.GID, SingletonBase<Player>.Instance.PlayerInfo.nickname, (int)SingletonBase<Player>.Instance.PlayerInfo.lv,
                                                        (ulong)SingletonBase<Player>.Instance.PlayerInfo.money, SingletonBase<Player>.Instance.PlayerInfo.PhotoNum,
                                                        SingletonBase<Player>.Instance.PlayerWeb.WebUid);
                AddRankExData(SingletonBase<Player>.Instance.PlayerInfo.GID, selfRankEx);
            }

            OnUpdatePanel();
        }

        /// <summary>
        /// The three string lengths are read before the fixed fields, and the strings themselves
        /// come last. The GID and UID are read with readC_String, while the nickname is read as UTF
        /// bytes.
        /// </summary>
        public void OnRankExData(FlashResponseBase prt)
        {
            int gidlen = prt.readC_StringLen();
            int nickNamelen = prt.readC_StringLen();

            int lv = prt.readC_WORD();
            ulong money = (ulong)prt.readC_LONGLONG();
            int iconID = prt.readByte();
            int uidLen = prt.readC_StringLen();

            string gid = prt.readC_String(gidlen);
            string nickName = prt.readUTFBytes(nickNamelen);
            string uid = prt.readC_String(uidLen);
            RankExData rankExData = new RankExData(gid, nickName, lv, money, iconID, uid);
            AddRankExData(gid, rankExData);

            // A profile that arrives late releases any overtake notice waiting for this GID. Only
            // the GG panel callback is fired here.
            ChkOvertakeList(gid);
            if (onUpdateGGRankPanel != null)
                onUpdateGGRankPanel();
        }

        public void OnRankOvertake(FlashResponseBase prt)
        {
            int nickNamelen = prt.readC_StringLen();
            uint rank = prt.readC_DWORD();
            string user = prt.readC_String(nickNamelen);

            // The string read from the packet is used as a profile key. If no profile exists yet,
            // it is queued once in the pending list for ChkOvertakeList.
            RankExData data = GetRankExData(user);
            if (data == null)
            {
                if (!_friendRankOvertake.Contains(user))
                    _friendRankOvertake.Add(user);
            }
            else
            {
                ShowFriendRankOvertake(user);
            }
        }

        public void OnMyRankOvertake(FlashResponseBase prt)
        {

            uint rank = prt.readC_DWORD();

            // Reads the GID count, then all the lengths, then the strings, in that order.
            int gidlen = prt.readC_WORD();
            int[] gidLens = new int[gidlen];
            string[] gids = new string[gidlen];



            for (int i = 0; i < gidlen; ++i)
                gidLens[i] = prt.readC_StringLen();

            for (int i = 0; i < gidlen; ++i)
            {
                gids[i] = prt.readC_String(gidLens[i]);
                // 不是好友的GID就送請求要求後端拿資訊回來
                if (!SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(gids[i]))
                    SingletonBase<Player>.Instance.PlayerFriend.DoGetFriendShareData(gids[i]);
            }

            // Keeps at most the first three GIDs. With 5 GIDs, only gids[0], gids[1] and gids[2]
            // are kept.
            if (gidlen <= 3)
                rankUpData = new RankUpData(rank, gids);
            else rankUpData = new RankUpData(rank, new string[3] { gids[0], gids[1], gids[2] });

            IsShowRankovertake = true;
        }

        /// <summary>
        /// Packet layout: type, id, own rank, own score, begin, end and name length. Then come the
        /// count records of (length, rank, score, reward), then the name, then the GID strings.
        /// </summary>
        public void OnRankStData(FlashResponseBase prt)
        {
            int rankType = prt.readC_WORD(); //C_RANK_ST_DATA_INFO
            int id = prt.readInt();

            uint myRank = prt.readC_DWORD();
            ulong myScore = prt.readC_DWORDLONG();

            ulong begin = prt.readC_DWORDLONG();
            ulong end = prt.readC_DWORDLONG();
            int nameLen = prt.readC_StringLen();

            int gidnum = prt.readC_WORD();
            List<int> len = new List<int>();
            List<uint> _rankList = new List<uint>();
            List<ulong> _scoreList = new List<ulong>();
            List<int> _rewardList = new List<int>();

            for (int i = 0; i < gidnum; i++)
            {
                len.Add(prt.readC_StringLen());
                _rankList.Add(prt.readC_DWORD());
                _scoreList.Add(prt.readC_DWORDLONG());
                _rewardList.Add(prt.readInt());
            }

            string name = prt.readUTFBytes(nameLen);

            // A new RankStData is created only when the type is new or its ID has changed. Keeping
            // the same object for the same ID lets the myRank setter compare against the best rank
            // seen so far.
            if (!_rankType2RankStData.ContainsKey(rankType))
            {
                RankStData data = new RankStData(id);
                _rankType2RankStData.Add(rankType,data);
            }
            else if(_rankType2RankStData[rankType].ID != id)
            {
                RankStData data = new RankStData(id);
                _rankType2RankStData[rankType] = data;
            }
            
            _rankType2RankStData[rankType].myRank = myRank;
            _rankType2RankStData[rankType].myScore = myScore;
            _rankType2RankStData[rankType].begin = begin;
            _rankType2RankStData[rankType].end = end;
            _rankType2RankStData[rankType].rankName = name;

            _rankType2RankStData[rankType].ladderData.Clear();
            for (int i = 0; i < gidnum; ++i)
            { 
                string gid = prt.readC_String(len[i]);
                RankData rankData = new RankData(gid, _rankList[i], _scoreList[i], _rewardList[i]);
                _rankType2RankStData[rankType].ladderData.Add(rankData);
            }

            // Sorts the ladder by ascending rank. Equal ranks compare as 0, and List.Sort does not
            // keep their order stable.
            _rankType2RankStData[rankType].ladderData.Sort(
                delegate (RankData x, RankData y) 
                {
                    if (x.Rank > y.Rank) { return 1; }
                    else if (x.Rank < y.Rank) { return -1; }
                    else { return 0; }
                }
            );

            if (onUpdateGGRankPanel != null)
                onUpdateGGRankPanel();
        }
    }
}
