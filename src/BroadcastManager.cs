/*
 * Ranks six racing horses by the distance from each horse trigger to its paired distance marker,
 * and publishes the results to the static BroadCastData. Start reads the odds and bets from
 * GambleData, records which horses were bet on, finds the scene transforms by name and stores the
 * odds extremes, so it must run before either ranking call. BroadcastRankMsg and
 * GetRankWhanOutride both measure the distances, rank them through RankByValue into _horseRank,
 * and then ask a panel to redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Gamble;
using Game.Gui.Panel;
using Game.Core.Gui.Panel;
using Game.StringData;

public class BroadcastManager : MonoBehaviour
{
	/// <summary>
	/// 引入豬怪鞍位置Transfrom，設有兩個Layer_RankingIgnoreRay、Layer_RankingRayTarget
	/// </summary>
	private Transform[] _horseTransform = new Transform[7];
	/// <summary>
	/// 引入豬怪屁股的Distance位置Transform，設有兩個Layer_RankingIgnoreRay、Layer_RankingRayTarget
	/// </summary>
	private Transform[] _distanceCubeTransform = new Transform[7];
	/// <summary>
	/// 賽馬數量
	/// </summary>
	private  int _horseQuantity = 6;
	/// <summary>
	/// 每隻賽馬到目標點的距離
	/// </summary>
	private Dictionary<int, float> _horseDistance = new Dictionary<int, float>();
	/// <summary>
	/// 排名，由距離小排到距離大
	/// </summary>
	public Dictionary<int, int> _horseRank = new Dictionary<int, int>();
	/// <summary>
	/// 每個賽馬的下注金額
	/// </summary>
	private Dictionary<string, int> _myBet = new Dictionary<string, int>();
	/// <summary>
	/// 每個賽馬的賠率
	/// </summary>
	private Dictionary<string, float> _odds = new Dictionary<string, float>();
	/// <summary>
	/// 區別賽馬下注
	/// </summary>
	private List<int> _myfollowHorseNumber = new List<int>();
	/// <summary>
	/// 將賽馬距離排序
	/// </summary>
	private List<float> _horseDistanceValue = new List<float>();
	/// <summary>
	/// 用於更改鍵與值的位置處理重複值
	/// </summary>
	private Dictionary<float, int> _changeKeyValueFormHorseDistance = new Dictionary<float, int>();
	//=================================================
	void Start ()
	{
		//把DistanceMain掛到rider_04底下
		GameObject.Find("DistanceMain").transform.parent = GameObject.Find("rider_04").transform;
		//取得賠率
		_odds = SingletonBase<GambleData>.Instance.odds;
		//取得我下注的馬號
		_myBet = SingletonBase<GambleData>.Instance.bets;
		//將下注的馬號存入_myfollowHorseNumber
		GetMyBetHorseNumber();
		//取得賽馬的Transform
		GetHorseTransform();
		//取得賠率
		GetMaxAndMinOdds();
	}
	/// <summary>
	/// 取得賽馬的Transform
	/// </summary>
	private void GetHorseTransform()
	{
		// Scene names count from 1, so index 0 holds HorseTrigger_1 and Distance_1.
		// GameObject.Find only finds active objects and returns null otherwise, and the .transform
		// access then throws.
		for (int _number = 0; _number < _horseQuantity; _number ++)
		{
			//取得名稱字串 = GameObject名稱 + _number
			string horseName = string.Format("HorseTrigger_{0}",(_number + 1));
			//取得名稱字串 = GameObject名稱 + _number
			string distanceName = string.Format("Distance_{0}",(_number + 1));
			//將賽馬的Transform放進陣列_horseTransform
			_horseTransform[_number] = GameObject.Find(horseName).transform;
			_distanceCubeTransform[_number] = GameObject.Find(distanceName).transform;
		}
	}

	/// <summary>
	/// 主要是讓BroadCastCode叫它，他會執行RankByValue()、ShowRankOnUI()、SetMyfollowHorse();
	/// </summary>
	public void BroadcastRankMsg()
	{
		//清空以免資料越來越多
		_horseDistance = new Dictionary<int, float>();
		// _horseDistance is rebuilt because Add throws on an existing key. _horseRank is then
		// replaced by the dictionary that RankByValue returns.
		_horseRank.Clear();

		//取得每隻賽馬目前距離起點的長度
		for (int s = 0; s < _horseQuantity; s ++)
		{
			//獲得兩點之間的距離
			float _theDistance = Vector3.Distance(_distanceCubeTransform[s].position,_horseTransform[s].position);
			//加入Dictionary
			_horseDistance.Add(s+1,_theDistance);
		}
		//將賽馬距離由小到大排列再存入變數_horseRank
		_horseRank = RankByValue(_horseDistance);

		//顯示前兩名賽馬到BroadcastStringData(靜態資料)
		BroadCastData.firstHorse = _horseRank[1];
		BroadCastData.secondHorse = _horseRank[2];
		//將我下注賽馬時的那隻馬的名次存BroadcastStringData(靜態資料)
		SetMyfollowHorse();
		
		//把Code的資料顯示到Panel
		PanelBroadcastBoard _panel = SingletonBase<PanelManager>.Instance.GetPanel("panel_broadcast_board") as PanelBroadcastBoard;
		// The as cast gives null for a missing panel or for a panel of another type, and in that
		// case the board is not refreshed.
		if (_panel != null)
		{
			//顯示《比賽版面上方》即時資訊
			_panel.ShowRankOnUI();
		}
	}

	/// <summary>
	/// Ranks are scanned from first down, and every bet horse is compared at each rank, so the
	/// stored horse is the best-placed one that was bet on. With no bets, nothing is written.
	/// </summary>
	private void SetMyfollowHorse()
	{
		//當我下注時
		if(_myfollowHorseNumber != null)
		{
			//名次
			for (int _rank = 1; _rank <= 6; _rank ++)
			{
				//迭代我下注的馬號碼((我下注的肯可能有好幾隻))
				for (int _followHorseNumber = 0; _followHorseNumber < _myfollowHorseNumber.Count; _followHorseNumber ++)
				{
					//名次為_rank的那隻馬 => 與我下注的那隻馬是否相同
					int _followHorseName = _myfollowHorseNumber[_followHorseNumber];
					// Example: with bets on horses 2 and 5, rank 1 held by horse 4 and rank 2 by
					// horse 5, rank 2 matches and stores horse 5 with rank 2.
					if(_horseRank[_rank] == _followHorseName)
					{
						//儲存資料到BroadcastStringData(靜態資料)
						BroadCastData.myfollowHorseNumber = _followHorseName;
						BroadCastData.myfollowHorseFristRank = _rank;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// 排名，由距離小排到距離大，依_horseDistance排名名次
	/// </summary>
	private Dictionary<int, int> RankByValue (Dictionary<int, float> horseDistance)
	{
		//開始位置處理重複值
		_horseDistanceValue.Clear();
		// Keys must run from 1 to Count without gaps. The swapped map uses the values as keys, so
		// each repeated value is raised by 0.01 until it is unique, which also changes the
		// caller's dictionary.
		_changeKeyValueFormHorseDistance.Clear();

		//將值改為鍵，並將值放進List _horseDistanceValue
		for(int _horseNumber = 0; _horseNumber < horseDistance.Count; _horseNumber ++)
		{
			//開始
			int _No = _horseNumber + 1;

            // Example: horses 1 to 3 at 3.0, 5.0 and 5.0; horse 3 becomes 5.01, which gives ranks
            // 1, 2 and 3 to horses 1, 2 and 3.
            while (_changeKeyValueFormHorseDistance.ContainsKey(horseDistance[_No]))
            {
                horseDistance[_No] += 0.01f;
            }
            _changeKeyValueFormHorseDistance.Add(horseDistance[_No], _No);

			//將horseDistance._horseNumber + 1的值放進List _horseDistanceValue
			_horseDistanceValue.Add(horseDistance[_No]);
		}
		//排序List _horseDistanceValue
		_horseDistanceValue.Sort();

		//重新排名
		Dictionary<int, int> _rank = new Dictionary<int, int>();
		// The sorted values are mapped back to their horses, so rank 1 is the smallest value: the
		// horse closest to its marker, or the horse with the lowest odds.
		for(int _number = 0; _number < horseDistance.Count; _number ++)
		{
			//排序
			int _sorting = _number + 1;
			//獲得_changeKeyValueFormHorseDistance的馬名
			int _horseName = _changeKeyValueFormHorseDistance[_horseDistanceValue[_number]];
			//加進新的Dictionary為了排名
			_rank.Add(_sorting,_horseName);
		}
		return _rank;
	}

	/// <summary>
	/// 用於處理_myfollowHorseNumber的方法
	/// </summary>
	private void GetMyBetHorseNumber()
	{
		//名單雖然是要跟賽馬同樣數，賽中會拿掉大於賽馬數量的部分
		for (int _horseNumber = 1; _horseNumber <= 6; _horseNumber ++)
		{
			// Bets are keyed "1" to "6". A missing key throws KeyNotFoundException, and any
			// nonzero amount counts as a bet.
			string _horse = _horseNumber.ToString();
			//我有下注
			if (_myBet[_horse] != 0)
			{
				//將他的馬號加到名單
				_myfollowHorseNumber.Add(_horseNumber);
			}
		}
	}

	/// <summary>
	/// 賽馬勝利顯示名次
	/// </summary>
	public void GetRankWhanOutride()
	{
		//清空以免資料越來越多
		_horseDistance = new Dictionary<int, float>();
		// Measures and ranks the same way as BroadcastRankMsg, but writes nothing to BroadCastData
		// before RankingPrint is called.
		_horseRank.Clear();
		//把比賽Code裡的資料加到Dictionary
		for (int s = 0; s < _horseQuantity; s ++)
		{
			//得知兩個點的距離
			float _theDistance = Vector3.Distance(_distanceCubeTransform[s].position,_horseTransform[s].position);
			//加入Dictionary
			_horseDistance.Add(s+1,_theDistance);
		}
		//將賽馬距離由小到大排列再存入變數_horseRank
		_horseRank = RankByValue(_horseDistance);
		
		//顯示名次
		PanelRacing _panel = SingletonBase<PanelManager>.Instance.GetPanel("panel_racing") as PanelRacing;
		if(_panel)
		{
			_panel.RankingPrint();
		}
	}

	/// <summary>
	/// 取出 the firstOdds 和 the hotHorseNumber(頭馬號碼，賠率的值最低)
	/// </summary>
	private void GetMaxAndMinOdds()
	{
		Dictionary<int,float> _legalOdds = new Dictionary<int, float>();
		for(int _horseNumber = 1; _horseNumber <= 6; _horseNumber ++)
		{
			string _horse = _horseNumber.ToString();
			_legalOdds.Add(_horseNumber,_odds[_horse]);
		}
		// Both entries are horse numbers: rank 6 has the highest odds and rank 1 the lowest. The
		// odds are keyed "1" to "6", like the bets.
		BroadCastData.theFirstOdds = RankByValue(_legalOdds)[6];
		BroadCastData.theHotHorseNumber = RankByValue(_legalOdds)[1];
	}
}
