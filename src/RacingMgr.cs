/*
 * Runs a scripted horse race. After a five-second countdown, InitRacingData builds horse
 * controllers and path points from child objects and picks a strategy per race mode
 * (RacingFuncBase, DoubleLine or GodHorse). It then starts HorseRunning, which every _Horsetimer
 * seconds sends each horse's target gap (diffZ) and sideways shift to the rabbit controller and
 * scales that horse's animation speed. Path points the rabbit reaches switch shared flags such as
 * corner, slow change and final stretch. GetLine releases the camera, and the call for the
 * last-ranked horse leads to a slow-motion replay from a saved snapshot. After two flash cuts the
 * scene switches to settlement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Scene;
using Game.Core.Scene;
using Game.Core.Gui.Panel;
using Game.Gamble;
using Game.Core.Data;
using Game.Play;
using Game.Core.Common;
using Game.Core.Event;
using Game.Net;
using Game.Gui.Panel;
using Game.Racing;
public class RacingMgr : MonoBehaviour
{
	/// <summary>
	/// Width of the leading-pack band below maxLeadingPackDiff; with the default max of 60 the band
	/// starts at 10.
	/// </summary>
	private const int DiffRangeForLeadingPack = 50;

	/// <summary>
	/// Extra width below the leading pack for the hind group; with the defaults minHindGroupDiff is
	/// 10 - 20 = -10.
	/// </summary>
	private const int DiffRangeForHindGroup = 20;

	public int minLeadingPackDiff
	{
		get { return maxLeadingPackDiff - DiffRangeForLeadingPack; }
	}
	
	public int minHindGroupDiff
	{
		get { return minLeadingPackDiff - DiffRangeForHindGroup; }
	}

	public delegate void ReplayReady();

	/// <summary>
	/// Horse controllers keyed by the number parsed from each "rider_" child name.
	/// </summary>
	public Dictionary<int,HorseCtrl> _horses = new Dictionary<int,HorseCtrl>();
	
	/// <summary>
	/// 最後的差異
	/// </summary>
	private Dictionary<int, float> _finalDiffZ = new Dictionary<int, float>();

	[SerializeField]
	private Transform _roadMain;
	[SerializeField]
	private Transform _horseMain;

	public int maxLeadingPackDiff = 60;
	 
	public float changeAniSpeedRate = 0.05f;

	/// <summary>
	/// Path points keyed by the number after the first '_' in each child name under _roadMain.
	/// </summary>
	private Dictionary<int, Bait> _baitsForRabbit = new Dictionary<int, Bait>();

	[SerializeField]
	private RabbitCtrl _rabbitCtrl;
	
	public List<int> ranking = new List<int>();

	/// <summary>
	/// Below this field the camera follow speed and tick interval each come as a pair: the public
	/// value in use and a private target set by path points. LateUpdate moves the value in use
	/// toward the target.
	/// </summary>
	public int horseAniState = 1;

	public string _guifinalKey = string.Empty;
	
	private string _guiRealFinalKey = "最終排名：";

	public int _replayOreder = 0;

	public bool _isNeedRankingHorse = true;

	public float _followSpeed = 0.5f;

	private float _newfollowSpeed = 0.5f;

	private float _fdamp;

	private Vector3 _camSmoothDamp = Vector3.zero;

	public float _Horsetimer = 0.5f;

	private float _newHorsetimer = 0.5f;

	public int rabbitCtrlSpeed = 25;

	private int smoothChangeCountMax = 6;

	private int smoothChangeCount = 0;

	private int order;

	/// <summary>
	/// Number of animation-speed bands between minHindGroupDiff and maxLeadingPackDiff.
	/// </summary>
	private int aniSpeedSplit = 10;

	private int aniSpeedRange = 0;

	/// <summary>
	/// These two fields are overwritten by GetNextDiffZNormal on every call, so each horse's value
	/// depends on the branch taken for it or for an earlier horse.
	/// </summary>
	private int basicRandRange = 16;
	private int minusIfExceed = -7;

	private bool _isCameraEnd = false;

	private ReplayData _replayData;

	private bool _settedReplay = false;

	private bool _startReplay = false;

	private int _replayCutTime = 0;

	/// <summary>
	/// Fixed world position that EndCameramove eases the camera toward once the camera is detached.
	/// </summary>
	private Vector3 _CamaerEndPlace = new Vector3(53.11672f,0f,75.37926f);

	/// <summary>
	/// Set only in StartGame, so pausing the app before the race starts never sends the leave
	/// request.
	/// </summary>
	private bool _isEnableCheckPause = false;

	/// <summary>
	/// 通過拉開差異帶
	/// </summary>
	private bool _throughTheDecbait = false;

	/// <summary>
	/// 切換到最終變化
	/// </summary>
	private bool _isChangeToFinalDiffZ = false;

	/// <summary>
	/// 在轉彎中
	/// </summary>
	private bool _isCorner = false;

	private bool _finish = false;

	private bool _slowChange = false;

	private bool IsNeedShowFianlRank = true;

	public  int _selectGameType;

	private RacingFuncBase _gameTypeFunc;
	
	public GameObject godHorse;

	/// <summary>
	/// 攝影機事件
	/// </summary>
	public CameraEvent _camEvent;

	private GameObject _camFollowPoint;

	private RacingSoundBase _racingSound;

	private BroadcastManager _broadcastManager;

	private bool trys = false;

	/// <summary>
	/// Copies the inspector values into the targets so LateUpdate has nothing to blend until a path
	/// point sets new ones.
	/// </summary>
	void Start()
	{
		_newfollowSpeed = _followSpeed;
		_newHorsetimer = _Horsetimer;
		_replayData = new ReplayData();
	}

	/// <summary>
	/// Does nothing while the racing panel is absent, so the camera neither follows nor ends before
	/// the race UI exists.
	/// </summary>
	void LateUpdate()
	{
		var panel = SingletonBase<PanelManager>.Instance.PanelIsExist("panel_racing");
		if (!panel)
		{
			return;
		}

		Camera_Follow();

		if(_isCameraEnd)
		{
			EndCameramove();
		}

		// Follow speed eases toward its target with a smooth time of 2 seconds, but the tick
		// interval takes its new value at once.
		_followSpeed = Mathf.SmoothDamp(_followSpeed, _newfollowSpeed, ref _fdamp, 2);
		_Horsetimer = _newHorsetimer;
	}

	private void OnGUI()
	{
		// Reacts once after FinishReplay sets _finish; trys stops the settlement switch from
		// repeating on later GUI events.
		if (_finish && !trys)
		{
			if (SingletonBase<SceneManager>.Instance.CurScene is SceneRacing)
			{
				(SingletonBase<SceneManager>.Instance.CurScene as SceneRacing).SwitchToSubSceneSettle();
			}
			trys = true;
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Only a player who has finished the tutorial, is in the racing state and whose race
			// has started is sent back to the lobby.
			if (SingletonBase<Player>.Instance.PlayerTeaching.isTeachingDone &&
				SingletonBase<Player>.Instance.PlayerInfo.playerState == Game.Play.Info.PlayerInfo.PlayerState.racing &&
				_isEnableCheckPause)
			{
				// 遊戲暫停，回到大廳
				ReturnToLobbyWhenPause();
			}
			else
			{
				// 遊戲暫停
			}
		}
		else
		{
			// 遊戲繼續
		}
	}

	/// <summary>
	/// 遊戲暫停回到大廳
	/// </summary>
	void ReturnToLobbyWhenPause()
	{
		SingletonBase<Player>.Instance.PlayerLobby.isNeedShowRacingStopMsg = true;
		SingletonBase<CommonSendAgent>.Instance.RequestAction(Game.Net.NetCmd.NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
	}


	/// <summary>
	/// 攝影機跟隨
	/// </summary>
	void Camera_Follow()
	{
		if(_camFollowPoint == null)
		{
			return;
		}
		// The follow point trails the rabbit with _followSpeed as the smooth time, and the camera
		// is parented to it in Init_Camera.
		_camFollowPoint.transform.position = Vector3.SmoothDamp(_camFollowPoint.transform.position, _rabbitCtrl.transform.position, ref _camSmoothDamp, _followSpeed);
	}

	public void RacingMgrGetPanel()
	{
	}

	private void Init_Ranking()
	{
		// Uses the rank list held by GambleData, so its order decides both the text built below
		// and the diffZ targets per rank.
		ranking = SingletonBase<GambleData>.Instance.inGameRank;

		int times = 1;
		//最後排名
		foreach (var h in ranking)
		{
			// Builds one line per horse, e.g. "第1名  3號馬" for the first entry 3.
			_guifinalKey += string.Format("第{0}名  {1}號馬", times, h);
			_guifinalKey += "\n";
			times++;
		}

		PanelRacing panel = PanelManager.Instance.GetPanel("panel_racing") as PanelRacing;

		if(panel!=null && panel.GM_lottery)
		{
			panel.lotteryNumCtrl(ranking);
		}
	}
	
	private void Init_SpeedRange()
	{
		// With the defaults: (60 + |-10|) / 10 = 7, so each animation-speed band covers 7 diffZ
		// units.
		aniSpeedRange = (Mathf.Abs(maxLeadingPackDiff) + Mathf.Abs(minHindGroupDiff)) / aniSpeedSplit;
	}

	private void Init_GameType()
	{
		switch (SingletonBase<GambleData>.Instance.racingType)
		{
			case GambleData.RacingType.Normal:
			{
				_gameTypeFunc = new RacingFuncBase(this);
				break;
			}
			case GambleData.RacingType.DoubleLine:
			{
				_gameTypeFunc = new DoubleLine(this);
				break;
			}
			case GambleData.RacingType.GodHorse:
			{
				_gameTypeFunc = new GodHorse(this);
				// Adds the god horse as a child of _horseMain, which must happen before InitHorses
				// scans that parent.
				Init_GodHorse();
				break;
			}
			default:
			{
				_gameTypeFunc = new RacingFuncBase(this);
				break;
			}
		}
	}

	private void InitBaitsForRabbit()
	{
		foreach (Transform child in _roadMain)
		{
			// Needs every child name to hold an integer after its first '_'; a duplicate number
			// makes Dictionary.Add throw.
			int id = System.Convert.ToInt32(child.name.Split('_')[1]);
			
			Bait bait = child.gameObject.GetComponent<Bait>();
			
			if(bait == null )
			{
				bait = child.gameObject.AddComponent<Bait>();
			}
			
			bait.SetPathAndID(0,id);
			_baitsForRabbit.Add(id, bait);
		}
	}
	
	private void InitHorses()
	{
		foreach (Transform child in _horseMain)
		{
			// Only children whose names contain "rider_" become horses; "rider_07" parses to id 7,
			// the id IsGodHorse checks.
			if(child.name.Contains("rider_"))
			{
				int id = System.Convert.ToInt32(child.name.Split('_')[1]);//只有日後要拆解bait跟horse才需要這行
				
				HorseCtrl hc = child.gameObject.AddComponent<HorseCtrl>();
				
				HorseData hd = new HorseData();
				hd.id = id;
				hd.racingMgr = this;
				
				hc.SetData(hd);
				_horses.Add(id, hc);
			}
		}
	}

	private void InitFinalDiffZ()
	{
		// Depends on ranking, so it must run after Init_Ranking.
		_finalDiffZ = _gameTypeFunc.GetFinalDiffZ(maxLeadingPackDiff, minHindGroupDiff, ranking.Count);
	}
	
	private void Init_RabbitCtrl()
	{
		_rabbitCtrl.Init();
	}

	private void Init_Camera()
	{
		// Creates a bare follow point at the rabbit and hangs the camera under it; Camera_Follow
		// then moves only the point.
		_camFollowPoint = new GameObject();
		_camFollowPoint.transform.position = _rabbitCtrl.transform.position;
		_camEvent.transform.parent = _camFollowPoint.transform;
	}

	private void Init_GodHorse()
	{
		Vector3 point_1 = new Vector3(-12, 0, -1.5f);
		// Spawned far off-screen and inactive, then moved to its local start position under
		// _horseMain and switched on.
		GameObject obj = (GameObject)GameObject.Instantiate(godHorse, new Vector3(0, 10000, 10000), Quaternion.identity);
		obj.SetActive(false);
		obj.name = "rider_07";
		obj.transform.parent = _horseMain.transform;
		obj.transform.localPosition = point_1;
		obj.transform.rotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
	}

	/// <summary>
	/// 兔子的跑法
	/// </summary>
	/// <param name="isFirst">是否第一次</param>
	/// <returns></returns>
	IEnumerator Running(bool isFirst)
	{
		// Ranks run from 1 in ranking order. The first pass uses random starting gaps, later
		// passes step toward the final targets after the decisive point, and otherwise take normal
		// random gaps. The coroutine schedules itself again after each wait.
		int rank = 1;

		foreach (var horseID in ranking)
		{
			int nextDiffZ;

			if (isFirst)
			{
				nextDiffZ = GetInitialDiffZ(horseID);
			}
			else if (_throughTheDecbait)
			{
				nextDiffZ = GetNextDiffZWhenThroughDecBait(horseID, rank);
			}
			else
			{
				nextDiffZ = GetNextDiffZNormal(horseID, rank);
			}

			Running_SetHorseAniSpeed(horseID, nextDiffZ);
			ChangeRabbitDiffZ(horseID, nextDiffZ, horseID);

			rank++;
		}

		foreach (var horseID in ranking)
		{
			AddRabbitDiffX(horseID, GetDiffX(horseID));
		}
		
		yield return new WaitForSeconds(_Horsetimer);

		StartCoroutine( Running(false) );
	}



	/// <summary>
	/// 馬的跑法
	/// </summary>
	/// <param name="isFirst">是否第一次</param>
	/// <returns></returns>
	IEnumerator HorseRunning(bool isFirst)
	{
		// order starts at 0, so the first tick reads data row 1.
		order++;

		// Counts ticks spent in the final stretch for GetSmoothChangeFinalDiffZ.
		if (_isChangeToFinalDiffZ)
		{
			smoothChangeCount++;
		}

		foreach (var horseID in ranking)
		{
			int nextDiffZ;

			if (_isChangeToFinalDiffZ)
			{
				nextDiffZ = GetSmoothChangeFinalDiffZ(horseID, smoothChangeCount);
			}
			else
			{
				nextDiffZ = SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().GetDiffZ(order, horseID);
			}

			Running_SetHorseAniSpeed(horseID, nextDiffZ);
			ChangeRabbitDiffZ(horseID, nextDiffZ, horseID);
		}

		foreach (var horseID in ranking)
		{
			AddRabbitDiffX(horseID, GetDiffX(horseID));
		}

		yield return new WaitForSeconds(_Horsetimer);

		// Stops rescheduling once order reaches the size of the diffZ data.
		if (order < SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().GetDiffZDataSize())
		{
			StartCoroutine(HorseRunning(false));
		}
	}

	/// <summary>
	/// 取得平滑轉換的最終差異值
	/// </summary>
	/// <returns></returns>
	private int GetSmoothChangeFinalDiffZ(int horseId, int smoothChangeCount)
	{
		// Blends linearly from the last normal diffZ to the final one over smoothChangeCountMax
		// ticks. For example, with last 20, final 50 and tick 2 of 6: 30 / 6 * 2 = 10, giving 30.
		// From tick 6 on, the final value is returned.
		int finalDiffZ = SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().GetFinalDiffZ(horseId);
		int lastNormalDiffZ = SingletonBase<DataContainerManager>.Instance.GetDataContainer<RacingData>().GetLastNomalDiffZ(horseId);
		int smoothChangeDiff = 0;

		if (smoothChangeCount >= smoothChangeCountMax)
		{
			smoothChangeDiff = finalDiffZ;
		}
		else if (finalDiffZ >= lastNormalDiffZ)
		{
			float diff = finalDiffZ - lastNormalDiffZ;
			float smoothChangeTime = (diff / smoothChangeCountMax) * smoothChangeCount;
			int smoothChangeTimeInt = System.Convert.ToInt32(smoothChangeTime);
			smoothChangeDiff = lastNormalDiffZ + smoothChangeTimeInt;
		}
		else
		{
			float diff = lastNormalDiffZ - finalDiffZ;
			float smoothChangeTime = (diff / smoothChangeCountMax) * smoothChangeCount;
			int smoothChangeTimeInt = System.Convert.ToInt32(smoothChangeTime);
			smoothChangeDiff = lastNormalDiffZ - smoothChangeTimeInt;
		}

		return smoothChangeDiff;
	}

	/// <summary>
	/// 設定與兔子差異x
	/// </summary>
	/// <param name="rabbitID"></param>
	/// <returns></returns>
	private float GetDiffX(int rabbitID)
	{
		float diff = 0f;

		// Rabbit 1 leads and keeps its lateral offset; other rabbits drift relative to it.
		RabbitCtrl.Rabbit rabbit = _rabbitCtrl.rabbits[rabbitID];

		if (rabbitID == 1) // 兔子1為領頭兔
		{
			return 0;
		}

		if (!_isCorner)
		{
			if (rabbit.curDiffX == rabbit.oriDiffX)
			{
				return diff;
			}

			// 非轉彎時回到自己原始的橫移
			diff = -0.2f;
			if (rabbit.curDiffX + diff < rabbit.oriDiffX)
			{
				diff = rabbit.oriDiffX - rabbit.curDiffX;
			}
		}
		else
		{
			// 轉彎時持續橫移
			diff = 0.3f;

			foreach (var tmpRabbitId in _rabbitCtrl.rabbits.Keys)
			{
				var tmpRabbit = _rabbitCtrl.rabbits[tmpRabbitId];

				if (rabbit.curDiffX + diff > _rabbitCtrl.rabbits[1].curDiffX)
				{
					//不應超過領頭兔的橫移
					diff = 0.0f;
					break;
				}

				float differenceX = tmpRabbit.curDiffX - rabbit.curDiffX;
				if (differenceX > 0 && differenceX < 0.5f)
				{
					diff = 0.0f;
					break;
				}
			}
		}

		return diff;
	}

	/// <summary>
	/// 取得初始的兔子diffz
	/// </summary>
	/// <param name="horseID"></param>
	/// <returns></returns>
	private int GetInitialDiffZ(int horseID)
	{
		if (IsGodHorse(horseID))
		{
			// 神馬第一次diffz特別處理
			return Random.Range(10, 15);
		}
		else
		{
			return Random.Range(-10, 30);
		}
	}

	/// <summary>
	/// 取得在穿越diffzone的兔子的下一個diffz
	/// </summary>
	/// <param name="horseID"></param>
	/// <param name="rank"></param>
	/// <returns></returns>
	private int GetNextDiffZWhenThroughDecBait(int horseID, int rank)
	{
		int lastDiffZ = _rabbitCtrl.GetRabbitDiffZ(horseID);
		int nextDiff = lastDiffZ;

		// Moves one unit per tick toward this rank's target. For example, last 30 and target 24.5
		// gives 29.
		if (lastDiffZ > _finalDiffZ[rank])
		{
			nextDiff = lastDiffZ - 1;
		}
		else if (lastDiffZ < _finalDiffZ[rank])
		{
			nextDiff = lastDiffZ + 1;
		}

		return nextDiff;
	}

	/// <summary>
	/// 取得一般直行的兔子下一個diffz
	/// </summary>
	/// <param name="horseID"></param>
	/// <param name="rank"></param>
	/// <returns></returns>
	private int GetNextDiffZNormal(int horseID, int rank)
	{
		int nextDiff;
		int lastDiffZ = _rabbitCtrl.GetRabbitDiffZ(horseID);
		int slowChange = 0;
		// On a corner the gap is frozen at its current value.
		if (_isCorner)
		{
			// 轉彎道不斷差diff
			return lastDiffZ;
		}
		else if (lastDiffZ < minLeadingPackDiff)
		{
			// 不斷差回到領頭包
			slowChange = lastDiffZ;
			// A horse behind the leading pack keeps its gap as the floor and gets a narrow range
			// of 5.
			basicRandRange = 5;
		}
		else
		{
			if (!_slowChange)
			{
				// 通過一般的差異帶
				basicRandRange = 16;
				minusIfExceed = -7;
			}
			else
			{
				// 通過平緩去的狀態
				basicRandRange = 10;
				minusIfExceed = -5;
			}

			// The top two ranks are floored at the leading pack and the others at the hind group.
			// For example, last 30 with no slow change: 30 - 7 = 23, the cap is min(39, 60) = 39,
			// and the result is 23 to 38.
			if (rank <= 2)
			{
				slowChange = (lastDiffZ + minusIfExceed) < minLeadingPackDiff ? minLeadingPackDiff : (lastDiffZ + minusIfExceed);
			}
			else
			{
				slowChange = (lastDiffZ + minusIfExceed) < minHindGroupDiff ? minHindGroupDiff : (lastDiffZ + minusIfExceed);
			}
		}

		int max = (slowChange + basicRandRange) > maxLeadingPackDiff ? maxLeadingPackDiff : (slowChange + basicRandRange);

		if (IsGodHorse(horseID))
		{
			// 神馬特別處理
			slowChange = lastDiffZ;//神速的
			// The god horse never drops below its current gap and is capped by the first-place
			// target.
			max = (slowChange + basicRandRange) > _finalDiffZ[1] ? (int)_finalDiffZ[1] : (slowChange + basicRandRange);
		}

		nextDiff = Random.Range(slowChange, max);
		
		return nextDiff;
	}

	/// <summary>
	/// 馬的動畫根據差異進行速度調節
	/// </summary>
	/// <param name="_horseID"></param>
	/// <param name="_spec"></param>
	private void Running_SetHorseAniSpeed(int _horseID,int _spec)
	{
		int range = 1;
		// Picks the band that holds _spec. With band width 7 and minimum -10, a _spec of 5 first
		// falls below 3 * 7 - 10 = 11, so the band is 2 and the speed is 1 + 2 * 0.05 = 1.1.
		for (int i = 1; i <= aniSpeedSplit; i++)
		{
			if (_spec < i * aniSpeedRange + minHindGroupDiff)
			{
				range = i - 1;
				break;
			}
		}
		
		float instHorseAnimationSpeed = 1 + range * changeAniSpeedRate;
		_horses[_horseID].SetAnimationSpeed(instHorseAnimationSpeed);
	}
	
	void ChangeRabbitDiffZ(int rabbitID, int diffZ, float lane)
	{
		_rabbitCtrl.ChangeRabbitDiffZ(rabbitID,diffZ, lane);
	}
	
	void AddRabbitDiffX(int rabbitID, float diff)
	{
		_rabbitCtrl.AddRabbitDiffX(rabbitID, diff);
	}

	public void InitRacingData()
	{
		// Order matters: the strategy (and god horse) come before horses are scanned, and ranking
		// comes before the final targets.
		Init_GameType();
		Init_SpeedRange();

		InitBaitsForRabbit();

		InitHorses();

		Init_Ranking();

		InitFinalDiffZ();
		Init_RabbitCtrl();
		StartRacing();
		StartBroadCast();
		Init_Camera();
	}

	/// <summary>
	/// 賽馬開始
	/// </summary>
	public void StartGame()
	{
		Debug.Log("RacingMgr::StartGame()");
		_isEnableCheckPause = true;

		// The coroutine reaches its first sound check only after the countdown waits, so
		// _racingSound is assigned below before it is used.
		StartCoroutine(CountToRacing());

		_racingSound = SingletonBase<DataContainerManager>.Instance.GetRacingSound();
		_broadcastManager = FindObjectOfType<BroadcastManager>();

		if (_racingSound == null)
		{
			return;
		}

		_racingSound.PlayReciprocalSound();
	}


	IEnumerator CountToRacing()
	{
		PanelRacing panelRacing = PanelManager.Instance.GetPanel("panel_racing") as PanelRacing;

		// Polls once per frame until the racing panel exists.
		while (panelRacing == null)
		{
			panelRacing = PanelManager.Instance.GetPanel("panel_racing") as PanelRacing;
			if (panelRacing == null)
			{
				yield return null;
			}
		}
		
		StartCoroutine(panelRacing.CountDownOnStartCtrl());
		
		int countdown = 5;
		
		// Waits once for each count from 5 to 1, five seconds in all; count 0 goes straight to the
		// start gun.
		while (countdown >= 0)
		{
			if (countdown > 0)
			{
				yield return new WaitForSeconds(1f);
			}
			countdown--;
		}
		
		if (_racingSound != null)
		{
			_racingSound.PlaygunSound();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		if (_racingSound != null)
		{
			_racingSound.MusicStart();
			_racingSound.PlaycheerSound();
		}
		
		InitRacingData();

		if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.DoubleOdds)
		{
			yield return new WaitForSeconds(1.5f);
			panelRacing.SendMessage("DoubleOddsBannerShow");
		}else if(SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse)
		{
			yield return new WaitForSeconds(1.5f);
			panelRacing.DoGodHorseShow();
		}
	}

	public void StartRacing()
	{
		StartRun();
		StartCoroutine(HorseRunning(true));
	}

	void StartRun()
	{
		foreach (var hID in _horses.Keys)
		{
			_horses[hID].StartRun();
		}

		_rabbitCtrl.StartRacing();
	}

	void StartBroadCast() 
	{
		PanelBroadcastBoard broadCastPanel = PanelManager.Instance.GetPanel("panel_broadcast_board") as PanelBroadcastBoard;
		
		if (broadCastPanel)
		{
			broadCastPanel.StartGameBroadCast();
		}
	}

	private void PassTheSpecialPoint(Bait bait)
	{
		// Slow-change mode, once set, stays on for the rest of the race.
		if (bait.slowChangePoint)
		{
			_slowChange = true;
		}

		// Only the first decisive point sets the flag and shortens closeToRabbitTime to 0.5 on
		// every child of _horseMain.
		if (bait.deciPoint && !_throughTheDecbait)
		{
			_throughTheDecbait = bait.deciPoint;

			//第一次過終點拉快點過終點訊號
			foreach (Transform child in _horseMain)
			{
				child.GetComponent<HorseCtrl>().closeToRabbitTime = 0.5f;
			}
		}

		// Each point overrides the corner state, so a corner lasts only until a point without the
		// flag is reached.
		_isCorner = bait.isCorner;

		if (bait.settingPoint)
		{
			// A zero timer on a setting point keeps the current target.
			if (bait._horseTimer != 0)
			{
				_newHorsetimer = bait._horseTimer;
			}

			if (bait._followTimer != 0)
			{
				_newfollowSpeed = bait._followTimer;
			}
		}

		if (bait.isFinalRoad)
		{
			_isChangeToFinalDiffZ = true;
		}
	}


	private bool IsGodHorse(int _horsesID)
	{
		return _horsesID == 7 &&
			SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse;
	}
	
	public Bait GetNextBaitForRabbit(Bait bait)
	{
		// A null point returns the point numbered 0.
		if (bait == null)
		{
			//如果輸入的障礙為空 回偱道的第一個
			return _baitsForRabbit[0];
		}
		
		int nextId = bait.ID + 1;
		
		// Special-point effects apply when the rabbit advances onto the next point. At the last
		// point the same point is returned and nothing fires again.
		if (_baitsForRabbit.ContainsKey(nextId))
		{
			PassTheSpecialPoint(_baitsForRabbit[nextId]);
			return _baitsForRabbit[nextId];
		}

		return bait;
	}
	
	
	public Bait GetNextBaitForHorse(int _horseID, Bait _point)
	{
		return _rabbitCtrl.GetBaitOnRabbit(_horseID);
	}

	public void ShowFinalRank()
	{
		if (!IsNeedShowFianlRank)
		{
			return;
		}

		IsNeedShowFianlRank = false;

		// Fills broadcast ranks 1 to 6. In god-horse mode the first inGameRank entry is skipped,
		// so entries 1 to 6 are read.
		for (int i =  0; i < 6; i++)
		{
			int realRankIDIn6 = 0;
			if(SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse)
			{
				realRankIDIn6 = i +1;
			}
			else
			{
				realRankIDIn6 = i;
			}
			_broadcastManager._horseRank[(i + 1)] = SingletonBase<GambleData>.Instance.inGameRank[realRankIDIn6];
		}

		PanelRacing panelRacing = PanelManager.Instance.GetPanel("panel_racing") as PanelRacing;
		if (panelRacing)
		{
			panelRacing.RankingPrint();
		}
	}

	public void SetReplayData()
	{
		// Only the first call takes a snapshot; later calls keep the first one.
		if (_settedReplay)
		{
			return;
		}

		Dictionary<int, Vector3> horseLocalPos = new Dictionary<int, Vector3>();

		foreach (int id in _horses.Keys)
		{
			horseLocalPos.Add(id, _horses[id].transform.localPosition);
		}

		_replayData.EditReplayData(_horseMain.transform.position, horseLocalPos, _rabbitCtrl.transform.position);
		_settedReplay = true;
	}

	public void StartReplay()
	{
		if (_startReplay)
		{
			return;
		}

		_startReplay = true;
		_replayCutTime = 0;
		// Replay settings are taken once per replay; _replayCutTime restarts so CutFlash counts
		// its two cuts from zero.
		_gameTypeFunc.SetReplayCutHorse();

		//Replay
		_horseMain.transform.position = _replayData._horseMainPos;

		_rabbitCtrl.transform.position = _replayData._rabbitMainPos;

		foreach (int id in _replayData._horseLocalPos.Keys)
		{
			_horses[id].transform.localPosition = _replayData._horseLocalPos[id];
		}
		
		// Runs the replay at one fifth of normal speed until FinishReplay restores 1.
		Time.timeScale = 0.2f;
	}

	public void GetLine(int _horseID)
	{
		// Detaching the camera lets LateUpdate run EndCameramove instead of following the rabbit.
		_camEvent.transform.parent = null;
		_isCameraEnd = true;

		_guiRealFinalKey += string.Format("{0} , ", _horseID);
		
		//for final key here
		_gameTypeFunc.GetFinalLineCut(_horseID);

		// The last-ranked horse starts the replay; in DoubleLine mode the first-ranked horse opens
		// the gift box immediately.
		if (_horseID == ranking[ranking.Count -1])
		{
			StartCoroutine(WaitToShowReplayText());
		}
		else if (_horseID == ranking[0] && SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.DoubleLine)
		{
			//直接開啟禮物(雙線舞)
			SingletonBase<PanelManager>.Instance.GetPanel<PanelRacing>("panel_racing").BoxOfBottomBetsCtrlForDoubleLine();
		}
	}
	
	private void EndCameramove()
	{
		// Closes 2% of the remaining arc toward the end place per frame.
		_camEvent.transform.position = Vector3.Slerp(_camEvent.transform.position,_CamaerEndPlace,0.02f);
	}

	IEnumerator WaitToShowReplayText()
	{
		yield return new WaitForSeconds(1.5f);
		//這一段是 等一定的時間後開始播重播的鏡頭
		//需要回調(倒數過後回調回去重播)
		ReplayReady _ready = delegate
		{
			//完成後返回的程序
			StartReplay();
		};

		PanelRacing panelRacing = PanelManager.Instance.GetPanel("panel_racing") as PanelRacing;

		if(panelRacing != null)
		{
			// WaitReplay receives the callback that starts the replay.
			panelRacing.WaitReplay(3, _ready);
		}
	}

	public void CutFlash()
	{
		foreach (int horse in _horses.Keys)
		{
			_horses[horse].Freeze(false);

			// 裁切畫面特效用，與實際用於播放重播結算速度的_started無關
			_horses[horse]._started = false;
		}

		// Horses and rabbit stop for the flash, and the callback restarts them once the camera is
		// in place.
		_rabbitCtrl.started = false;

		ReplayReady _rabbitFinish = delegate
		{
			// 在重播裁切時攝影機到位時的處理
			_rabbitCtrl.started = true;

			_replayCutTime++;
			foreach (int horse in _horses.Keys)
			{
				_horses[horse].Freeze(true);
				_horses[horse]._started = true;
			}

			// The second cut ends the replay.
			if (_replayCutTime >= 2)
			{
				//結束及其反覆
				FinishReplay();
			}
		};

		_camEvent.GetComponent<CameraFlash>().FinalFlash(_rabbitFinish);
	}

	private void FinishReplay()
	{
		Time.timeScale = 1f;
		// OnGUI sees this flag and switches to settlement.
		_finish = true;
		//這次賽馬結束
	}
}

/// <summary>
/// Holds the positions that StartReplay restores: the horse parent, each horse's local position and
/// the rabbit. EditReplayData accepts only the first set of values.
/// </summary>
public class ReplayData
{
	public Vector3 _horseMainPos;

	public Dictionary<int, Vector3> _horseLocalPos = new Dictionary<int, Vector3>();

	public Vector3 _rabbitMainPos;

	private bool _edited = false;

	public ReplayData()
	{

	}

	public void EditReplayData(Vector3 _horsePos, Dictionary<int, Vector3> _horseLocalPos, Vector3 _rabbitPos)
	{
		if (_edited)
		{
			return;
		}

		_horseMainPos = _horsePos;
		// Stores the caller's dictionary itself, not a copy.
		this._horseLocalPos = _horseLocalPos;
		_rabbitMainPos = _rabbitPos;

		_edited = true;
	}
}
/// <summary>
/// 雙線舞
/// </summary>
public class DoubleLine:RacingFuncBase
{
	public DoubleLine(RacingMgr mgr):base(mgr)
	{

	}
	
	/// <summary>
	/// 取得最終差異值(雙線舞用)
	/// </summary>
	/// <param name="_spacMax"></param>
	/// <param name="specMin"></param>
	/// <param name="rankingCount"></param>
	/// <returns></returns>
	public override Dictionary<int,float> GetFinalDiffZ(int _spacMax,int specMin,int rankingCount)
	{
		// Integer band width. With the defaults (60 + -10) / 6 = 8, so rank 1 gets an int from 52
		// to 59 and rank 3 from 36 to 43. An empty ranking makes this division throw.
		int max = (_spacMax + specMin) / rankingCount;
		Dictionary<int, float> findiffz = new Dictionary<int, float>();
		for (int i = 1; i <= mgr.ranking.Count; i++)
		{
			if (i == 2)
			{
				// Rank 2 is set just above rank 1, so the two top horses finish almost level.
				findiffz.Add(i, findiffz[1] + 0.0001f);
			}
			else
			{
				int max_1 = _spacMax - (i * max);
				int max_d1 = _spacMax - ((i - 1) * max);
				int rand = Random.Range(max_1,max_d1);
				findiffz.Add(i, rand);
			}
		}
		return findiffz;
	}
	
	public override void GetFinalLineCut(int _horseID)
	{
		// 雙線舞的話兩匹馬需要特寫
		if(_horseID == mgr.ranking[0] || _horseID == mgr.ranking[2])
		{
			// In this mode the first and third ranked horses get the flash.
			mgr._camEvent.GetComponent<CameraFlash>().StartFlash(null);
		}
	}
	
	public override void SetReplayCutHorse()
	{
		mgr._horses[mgr.ranking[0]].replay = true;
		mgr._horses[mgr.ranking[2]].replay = true;
	}
}

public class GodHorse:RacingFuncBase
{
	public GodHorse(RacingMgr mgr):base(mgr)
	{

	}

	//先決定好神馬排名第一
	public override List<int> GetRanking()
	{
		// The god horse must be id 7; without it the method returns null.
		List<int> allhorsesID = new List<int>(mgr._horses.Keys);

		int godId = 7;

		if (!allhorsesID.Contains(godId))
		{
			return null;
		}

		// Id 7 is removed, the rest are shuffled, and 7 is put first.
		allhorsesID.Remove(godId);

		UJ_ScriptTool.Shuffle(allhorsesID);

		List<int> ranking = new List<int>();

		ranking.Add(godId);

		foreach (var id in allhorsesID)
		{
			ranking.Add(id);
		}

		return ranking;
	}
}

public class RacingFuncBase : IGetFinalDiffZ, IGetFinalLine
{
	/// <summary>
	/// Race manager whose ranking, horses and camera every override reads and changes.
	/// </summary>
	protected RacingMgr mgr;
	
	public RacingFuncBase(RacingMgr _mgr)
	{
		mgr = _mgr;
	}

	public virtual List<int> GetRanking()
	{
		List<int> allhorsesID = new List<int>(mgr._horses.Keys);
		UJ_ScriptTool.Shuffle(allhorsesID);
		return allhorsesID;
	}

	/// <summary>
	/// 取得最終差異值
	/// </summary>
	/// <param name="maxDiff"></param>
	/// <param name="minDiff"></param>
	/// <param name="rankingCount"></param>
	/// <returns></returns>
	public virtual Dictionary<int, float> GetFinalDiffZ(int maxDiff, int minDiff, int rankingCount)
	{
		// The integer division is done before the conversion to float. With defaults (60 - -10) /
		// 6 = 11, rank 1 gets a value between 49 and 60 and rank 2 between 38 and 49; zero ranks
		// throw.
		float max = (maxDiff - minDiff) / rankingCount;

		Dictionary<int, float> findiffz = new Dictionary<int, float>();

		for (int i = 1; i <= mgr.ranking.Count; i++)
		{
			float max_1 = maxDiff - (i * max);

			float max_d1 = maxDiff - ((i - 1) * max);

			float rand = Random.Range(max_1, max_d1);

			findiffz.Add(i, rand);
		}

		return findiffz;
	}

	public virtual void SetReplayCutHorse()
	{
		// The top two ranked horses are the ones marked for the replay cut.
		mgr._horses[mgr.ranking[0]].replay = true;
		mgr._horses[mgr.ranking[1]].replay = true;
	}

	public virtual void GetFinalLineCut(int horseID)
	{
		if (horseID == mgr.ranking[0] || horseID == mgr.ranking[1])
		{
			mgr._camEvent.GetComponent<CameraFlash>().StartFlash(null);
		}
	}
}
