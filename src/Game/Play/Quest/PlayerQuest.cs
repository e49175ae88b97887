/*
 * Keeps the client's copy of the quests the server reports, along with the set of quests whose
 * goal is reached, and turns reached quests into completion banners. OnQuest reads each quest
 * record from a packet and either stores it through AddQuestData, which also fills the name and
 * description from the design table, or removes it. It then moves the id into or out of the
 * reached set. Adding a reached id fires the callbacks and tries to show a banner; outside the
 * lobby, a banner raised while the player state is not Normal waits in a queue until
 * TryShowQuestBanner() drains it. Confirming a banner sends a finish action to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TcpNet;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Design.Row;
using Game.Net.NetCmd;
using Game.Play.Info;
using Game.Table.Define;

namespace Game.Play.Quest
{
	public class PlayerQuest 
	{
		public delegate void updateDelegate();
		public delegate void questDelegate(int id);

		/// <summary>
		/// These values are sent as the action type in SendQuestAction: open is 0, close is 1,
		/// finish is 1&lt;&lt;1 = 2 and add-progress is 1&lt;&lt;2 = 4.
		/// </summary>
		public static readonly int ACT_TYPE_OPEN = 0;
		public static readonly int ACT_TYPE_CLOSE = 1;
		public static readonly int ACT_TYPE_FINISH = 1<<1;
		public static readonly int ACT_TYPE_ADDPROGRESS = 1<<2;


		/// <summary>
		/// The dictionary and questIdList are kept in step, with one entry per id in each. The list
		/// keeps insertion order, and re-adding an id moves it to the end.
		/// </summary>
		private Dictionary<int, QuestData> id2questDataDic = null;
		private List<int> questIdList = null;

		/// <summary>
		/// Holds the ids whose goal is reached and that still have a reward. It has no duplicates,
		/// so the reach callbacks fire once per id until it is removed.
		/// </summary>
		private List<int> _reachQuestIdList = null;
        /// <summary>
        /// Holds the ids of banners raised outside the lobby while the player state was not Normal,
        /// in arrival order.
        /// </summary>
        private Queue<int> _reachQuestQueue = null;

		public updateDelegate onGetQuest = null;
		public questDelegate onReachQuest = null;
		public questDelegate onReachQuestAtSetting = null;
		private Vector3 _pos;

		public Vector3 EffectPos {
			get {return _pos;}
			set {_pos = value;}
		}

		public PlayerQuest()
		{
			id2questDataDic = new Dictionary<int, QuestData>();
			questIdList = new List<int>();
			_reachQuestIdList = new List<int>();
            _reachQuestQueue = new Queue<int>();
		}

		/// <summary>
		/// Both callbacks get the same id. An id of 0 means the reached set has emptied, and it
		/// never produces a banner, because AddQuestData rejects id 0, so GetQuestData(0) returns
		/// null.
		/// </summary>
		private void OnReachQuest(int id)
		{
			if(onReachQuest != null)
				onReachQuest(id);

			if(onReachQuestAtSetting != null)
				onReachQuestAtSetting(id);
            
            TryShowQuestBanner(id);            
		}

		private void OnGetQuest()
		{
			if(onGetQuest != null)
				onGetQuest();
		}

		public void AddQuestData(int id, QuestData questData)
		{
			// Id 0 is never stored. This is what lets 0 serve as the empty-set signal in
			// RemoveReachQuestID.
			if(id == 0)
				return;

			QuestDesignData designData = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Design.Table.QuestDesignTable>().GetDesignData(id);

			if(designData == null)
			{
				Debug.LogWarning (string.Format("Quest id({0}) is not exists.", id));
				return;
			}

			// Dictionary.Add throws on a duplicate key, so any old entry is dropped first. The
			// list removal does the same job for questIdList.
			if(id2questDataDic.ContainsKey(id))
				id2questDataDic.Remove(id);

			if(questIdList.Contains(id))
				questIdList.Remove(id);

			// The Taiwan language uses questName; every other language uses questName_EN.
			if(SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
			   questData.questName = designData.questName;
			else questData.questName = designData.questName_EN;

			questData.questDescribe = designData.questDescribe;

			id2questDataDic.Add(id, questData);
			questIdList.Add(id);
		}

		public void RemoveQuestData(int id)
		{
			if(id2questDataDic.ContainsKey(id))
			{
				questIdList.Remove(id);
				id2questDataDic.Remove(id);
			}
		}

		public QuestData GetQuestData(int id)
		{
			if(id2questDataDic.ContainsKey(id))
				return id2questDataDic[id];
			return null;
		}

		public List<int> GetQuestIdList()
		{
			return questIdList;
		}

		/// <summary>
		/// A repeated id is ignored, so the callbacks and the banner do not fire twice for one
		/// quest.
		/// </summary>
		public void AddReachQuestID(int id)
		{
			if(!_reachQuestIdList.Contains(id))
			{
				_reachQuestIdList.Add(id);
				OnReachQuest(id);
			}
		}

		public void RemoveReachQuestID(int id)
		{
			if(_reachQuestIdList.Contains(id))
				_reachQuestIdList.Remove(id);

			// This also fires when the id was not in the set and the set was already empty.
			// OnQuest therefore signals 0 again for each unreached quest while nothing is reached.
			if(_reachQuestIdList.Count == 0)
				OnReachQuest(0);
		}

		public int ReachQuestCount()
		{
			return _reachQuestIdList.Count;
		}
        
        /// <summary>
        /// Shows every queued banner in arrival order. DoShowQuestBanner skips any id whose quest
        /// data was removed while it waited.
        /// </summary>
        public void TryShowQuestBanner()
        {            
            while (_reachQuestQueue.Count > 0)
            {
                int questId = _reachQuestQueue.Dequeue();
                DoShowQuestBanner(questId);
            }                    
        }

        public void TryShowQuestBanner(int id)
        {
            // In the lobby (game type 0) the banner is dropped and not queued.
            if (SingletonBase<Player>.Instance.PlayerInfo.gameType != TableTypeDefine.LOBBY && SingletonBase<Player>.Instance.PlayerInfo.playerState ==PlayerInfo.PlayerState.Normal)
            {
                DoShowQuestBanner(id);
            }
            else if (SingletonBase<Player>.Instance.PlayerInfo.gameType != TableTypeDefine.LOBBY && SingletonBase<Player>.Instance.PlayerInfo.playerState != PlayerInfo.PlayerState.Normal)
            {
                _reachQuestQueue.Enqueue(id);
                Debug.Log("Enqueue:" + id);
            }
        }
        
        public void DoShowQuestBanner(int id)
        {
            QuestData questData = GetQuestData(id);

            if (questData == null)
                return;

            // The quest id is passed as the parameter that OnConfirm later reads back as args[0].
            // The 5f value is passed through to the scene manager unchanged.
            SingletonBase<SceneManager>.Instance.ShowCbSysMsgWithParam(SysMsgID.QuestNotifyComplete, questData.questName, 5f, OnConfirm, id);
        }        
        
        private void OnConfirm(params object[] args)
        {
            int id = 0;
            // args[0] is the quest id supplied in DoShowQuestBanner.
            id = System.Convert.ToInt32(args[0]);
            Debug.Log(string.Format("show effect({0})", id));
            // The finish action goes out through the Player singleton's PlayerQuest instance.
            // EffectPos is then reset, so a later OnQuestAck draws at Vector3.zero unless a caller
            // sets EffectPos again.
            SingletonBase<Player>.Instance.PlayerQuest.SendQuestAction(ACT_TYPE_FINISH, id);
            EffectPos = Vector3.zero;
        }

		/// <summary>
		/// The packet holds a count as a C_WORD, followed by five ints per quest in this order: id,
		/// reward type, reward amount, progress and goal.
		/// </summary>
		public void OnQuest(FlashResponseBase prt)
		{
			int num = prt.readC_WORD();
			for(int i=0; i<num; i++)
			{
				QuestData data = new QuestData();
                data.questID = prt.readInt();
				data.rewardtype = prt.readInt();
				data.rewardnum = prt.readInt();
				data.progress = prt.readInt();
				data.goal = prt.readInt();
				
				// A reward type of 0 means the quest is removed; any other value adds the quest or
				// replaces it.
				if(data.rewardtype == 0)
					RemoveQuestData(data.questID);
				else AddQuestData(data.questID, data);

				Debug.Log(string.Format("QuestID({0}),rewardtype({1}),rewardnum({2}),progress({3}),goal({4})",
				                        data.questID, data.rewardtype, data.rewardnum, data.progress, data.goal));

				// A quest counts as reached only if progress >= goal and the reward amount is
				// positive. For example, progress 10, goal 10 and reward 500 adds the id; the same
				// numbers with reward 0 remove it.
				if(data.rewardtype == 0)
					RemoveReachQuestID(data.questID);
				else if(data.progress >= data.goal && data.rewardnum>0)
					AddReachQuestID(data.questID);
				else RemoveReachQuestID(data.questID);
			}

			// Fires once after every record has been applied, even when the count is 0.
			OnGetQuest();
		}
        
        /// <summary>
        /// The ack value is not read. The amount and the coin effect are drawn at the position last
        /// stored in EffectPos.
        /// </summary>
        public void OnQuestAck(int ack,int value)
		{
			SingletonBase<SceneManager>.Instance.ShowEffectLabel(value.ToString(), _pos);
			SingletonBase<SceneManager>.Instance.ShowCoinEffect(_pos);
		}
        
        /// <summary>
        /// Packet layout: the CMD_ACTION command, the player-quest subcommand as a short, then the
        /// action type and the quest id as ints.
        /// </summary>
        public void SendQuestAction(int nActType, int questID)
		{
			FlashRequestWithStr frws = new FlashRequestWithStr((UInt32)NetSendCmd.CMD_ACTION);
			frws.writeShort((UInt16)NetSendSubCmd.ACT_TYPE_PLAYER_QUEST);
			frws.writeInt(nActType);
			frws.writeInt(questID);
			
			SingletonBase<NetAgent>.Instance.Send(frws.getPacketData());
		}
	}

	public class QuestData
	{
		public int questID;
		public string questName;
		public string questDescribe;
		public int rewardtype;
		public int rewardnum;
		public int goal;
		public int progress;
	}
}
