/*
 * Fills NGUI panels for the six lanes using HorseDataDesignTable, which Awake fetches and which
 * every Show method needs. GambleData.horseNumber maps a lane (index lane-1) to a horse id in that
 * table. ShowHorseInfo writes names and stat levels, and ShowHotInfo shows the three lowest single
 * odds and the three lowest pair odds. ShowHistory decodes one six-digit result per history row
 * and adds to per-lane record strings, which it starts over at history 1 and writes to the screen
 * at history 7, so the rows must be fed in order from 1 to 7.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Design;
using Game.Common;
using Game.Play;
using Game.Gamble;
using Game.Design.Table;

public class HorseInfo : MonoBehaviour 
{
	private HorseDataDesignTable _horseInformationDataTable;

	[SerializeField]
	private GameObject groupAloneWin1;
	[SerializeField]
	private GameObject groupAloneWin2;
	[SerializeField]
	private GameObject groupAloneWin3;

	[SerializeField]
	private GameObject groupDoubleWin1;
	[SerializeField]
	private GameObject groupDoubleWin2;
	[SerializeField]
	private GameObject groupDoubleWin3;

	[SerializeField]
	private GameObject groupHorseInfo;

	/// <summary>
	/// One record string per lane; ShowHoreseRecord appends to these across ShowHistory calls.
	/// </summary>
	private string[] _horseHistoryRecord = {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};

	// Use this for initialization
	private void Awake() 
	{
		_horseInformationDataTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<HorseDataDesignTable>();
	}

	/// <summary>
	/// 設定賽馬介紹資訊
	/// </summary>
	public void ShowHorseInfo()
	{
		// Position j in this array is also the stat index passed to GetHorseDataValue, so label
		// order and table columns must agree.
		string[] theStrings = { "Label_Speed",    "Label_StartRun",    "Label_Sprint",    "Label_Curve",    "Label_BreakOut" };
		var data = SingletonBase<GambleData>.Instance;
		for (int i = 1; i <= 6; i++) 
		{
			int index = i - 1;
			int horseId = data.horseNumber [index];

			string theObjPath = string.Format ("Group_Road{0}/Label_Name", i);
			GameObject theLable = gameObject.transform.FindChild (theObjPath).gameObject;
			theLable.GetComponent<UILabel>().text = _horseInformationDataTable.GetHorseDataName(horseId);
			for (int j = 0; j <= 4; j++) 
			{
				theObjPath = string.Format ("Group_Road{0}/{1}", i,theStrings[j]);
				theLable = gameObject.transform.FindChild (theObjPath).gameObject;
				// Expected to be 1 to 3, the range SetLevelLableColor can index.
				int levelNumber = _horseInformationDataTable.GetHorseDataValue(horseId, j);
				SetLevelLableColor(theLable, levelNumber);
			}
		}
	}


	/// <summary>
	/// 設定比賽中熱門馬資訊
	/// </summary>
	public void ShowHotInfo()
	{
		Dictionary<string, float> newDic = new Dictionary<string, float>();
		newDic = SingletonBase<GambleData>.Instance.odds;

		// Copies are made because the selection helpers remove entries, which leaves
		// GambleData.odds untouched.
		Dictionary<string, float> aloneDic = new Dictionary<string, float>();
		Dictionary<string, float> doubleDic = new Dictionary<string, float>();
		for (int i = 1; i <= 6; i++) 
		{
			string key = i.ToString();
			
			aloneDic.Add(key, newDic[key]);
		}
		for (int i = 1; i < 6; i++) 
		{
			for (int j = i+1; j <= 6; j++) 
			{
				// Only pairs with i < j are read, for example "2|5"; the lookup throws unless
				// GambleData.odds holds keys in exactly this form.
				string doubleKey = string.Format("{0}|{1}", i, j);
				doubleDic.Add(doubleKey, newDic[doubleKey]);
			}
		}

		// Each call removes the lowest remaining entry, so the three calls show the first, second
		// and third lowest odds in that order.
		SetAloneHotHorseAndShow (ref aloneDic, groupAloneWin1);
		SetAloneHotHorseAndShow (ref aloneDic, groupAloneWin2);
		SetAloneHotHorseAndShow (ref aloneDic, groupAloneWin3);
		
		SetDoubleHotHorseAndShow (ref doubleDic, groupDoubleWin1);
		SetDoubleHotHorseAndShow (ref doubleDic, groupDoubleWin2);
		SetDoubleHotHorseAndShow (ref doubleDic, groupDoubleWin3);

	}

	/// <summary>
	/// 設定歷史資料
	/// </summary>
	/// <param name="historyNum">第幾前歷史</param>
	public void ShowHistory(int historyNum, int racingMod, int rank, float aloneOdd, float doubleOdd)
	{
		string gameObjName = string.Format ("Group_Stage{0}", historyNum);
		Transform theTransform = base.transform.FindChild (gameObjName);
		string rankString = string.Empty;
		int rankNumber = rank;
		// Reads the six decimal digits from left to right by dividing by 100000, then 10000, down
		// to 1; for example, 315264 gives digits 3,1,5,2,6,4 and the label "3-1-5-2-6-4".
		int divisor = 100000;
		int[] horseRecord = new int[6];
		for (int i = 1; i <= 6; i++) 
		{
			int number = rankNumber / divisor;
			rankNumber = rankNumber - (number * divisor);
			divisor = divisor / 10;
			if(i == 6)
				rankString = string.Format ("{0}{1}", rankString, number);
			else
				rankString = string.Format ("{0}{1}-", rankString, number);
			// Digit i-1 belongs to lane i; the code expects the digits to be distinct values from
			// 1 to 6, or all zero.
			horseRecord[i-1] = number;
		}

		// Runs even for rank 0, where every digit is zero and every lane is skipped.
		ShowHoreseRecord (historyNum, horseRecord);

		// A zero rank means no result, so the row's labels are blanked and the mode icon hidden.
		if(rank == 0)
		{
			theTransform.FindChild ("Label_Rank").GetComponent<UILabel>().text = string.Empty;
			theTransform.FindChild ("Label_AloneOdd").GetComponent<UILabel>().text = string.Empty;
			theTransform.FindChild ("Label_DoubleOdd").GetComponent<UILabel>().text = string.Empty;
			theTransform.FindChild ("Sprite_RacingMod").gameObject.SetActive(false);
		}
		else
		{
			theTransform.FindChild ("Label_Rank").GetComponent<UILabel>().text = string.Format ("[b]{0}[/b]",rankString);
			theTransform.FindChild ("Label_AloneOdd").GetComponent<UILabel>().text = aloneOdd.ToString();
			theTransform.FindChild ("Label_DoubleOdd").GetComponent<UILabel>().text = doubleOdd.ToString();
			SetRacingModSpriteName(theTransform, racingMod);
		}
	}
	
	private void ShowHoreseRecord(int historynum, int[] horseRecord)
	{
		Dictionary<int, int> resultDic = new Dictionary<int, int> ();
		for (int i = 0; i < 6; i++) 
		{
			int horseId = i+1;
			int raceResult = horseRecord[i];
			if(raceResult == 0) continue;
			// Builds a reverse map from digit to lane; a repeated digit would make Add throw, and
			// a missing digit from 1 to 6 makes the lookup below throw.
			resultDic.Add(raceResult, horseId);
		}

		for (int i = 0; i < 6; i++) 
		{
			int resultNumber = i+1;
			// Entry i receives the lane whose digit is i+1; with 315264 entry 0 gets 2, because
			// lane 2 holds digit 1.
			if(horseRecord[i] == 0) continue;
			
			// History 1 replaces the old text and later histories append with "-", giving strings
			// like "2-4-1".
			if(historynum == 1)
				_horseHistoryRecord[i] = string.Format("{0}", resultDic[resultNumber]);
			else
				_horseHistoryRecord[i] = string.Format("{0}-{1}", _horseHistoryRecord[i], resultDic[resultNumber]);
		}

		// Only the seventh call pushes the accumulated strings to the labels, wrapped in NGUI bold
		// tags.
		if(historynum == 7)
		{
			for (int i = 1; i <= 6; i++) 
			{	
				string gameObjName = string.Format ("Group_Road{0}/Label_Record", i);
				groupHorseInfo.transform.FindChild (gameObjName).GetComponent<UILabel>().text =
					string.Format ("[b]{0}[/b]",_horseHistoryRecord[i-1]);;
			}
		}
	}
	
	private void SetAloneHotHorseAndShow( ref Dictionary<string, float> odds, GameObject groupObj)
	{
		UILabel name = groupObj.transform.FindChild ("Label_Name").GetComponent<UILabel> ();
		UISprite number = groupObj.transform.FindChild ("Sprite_Number").GetComponent<UISprite> ();
		UILabel oddLabel = groupObj.transform.FindChild ("Label_Odd").GetComponent<UILabel> ();
		UILabel star = groupObj.transform.FindChild ("Label_Star").GetComponent<UILabel> ();
		
		string key = string.Empty;
		// Starting at 100 means only odds below 100 can be chosen, and with strict < a tie keeps
		// the first key enumerated; if none qualifies, key stays empty and Convert.ToInt32 below
		// throws.
		float odd = 100.0f;
		foreach (string okey in odds.Keys)
		{
			float gambleNumber = odds[okey];
			if(gambleNumber < odd)
			{
				odd = gambleNumber;
				key = okey;
			}
		}
		odds.Remove (key);
		int horseOfNumber = System.Convert.ToInt32 (key);
		// Zero-based lane index used to read horseNumber; for example, key "4" gives index 3.
		int horseId = horseOfNumber - 1;
		
		oddLabel.text = odd.ToString ();
		// Produces sprite names such as "number_4".
		number.spriteName = SetTheSpriteName (horseOfNumber, "number_");

		int horseNumber = SingletonBase<GambleData>.Instance.horseNumber[horseId];
		name.text = _horseInformationDataTable.GetHorseDataName(horseNumber);
		SetAloneStarLevel (star, horseNumber);
	}
	
	private void SetDoubleHotHorseAndShow(ref Dictionary<string, float> odds, GameObject groupObj)
	{
		UILabel nameTop = groupObj.transform.FindChild ("Label_NameTop").GetComponent<UILabel> ();
		UILabel nameDown = groupObj.transform.FindChild ("Label_NameDown").GetComponent<UILabel> ();
		UISprite numberTop = groupObj.transform.FindChild ("Sprite_NumberTop").GetComponent<UISprite> ();
		UISprite numberDown = groupObj.transform.FindChild ("Sprite_NumberDown").GetComponent<UISprite> ();
		UILabel oddLabel = groupObj.transform.FindChild ("Label_Odd").GetComponent<UILabel> ();
		UILabel star = groupObj.transform.FindChild ("Label_Star").GetComponent<UILabel> ();
		
		string doubleKey = string.Empty;
		float odd = 100.0f;
		foreach (string dkey in odds.Keys)
		{
			float gambleNumber = odds[dkey];
			if(gambleNumber < odd)
			{
				odd = gambleNumber;
				doubleKey = dkey;
			}
		}
		odds.Remove (doubleKey);

		// Keys come from the pair dictionary, so they always split into two numbers, for example
		// "2|5" into 2 and 5.
		string[] doubleString = doubleKey.Split ('|');
		string topString = doubleString [0];
		string downString = doubleString [1];
		int topNumber = System.Convert.ToInt32 (topString);
		int downNumber = System.Convert.ToInt32 (downString);
		int topHorseId = topNumber - 1;
		int downHorseId = downNumber - 1;

		oddLabel.text = odd.ToString ();
		numberTop.spriteName = SetTheSpriteName (topNumber, "number_");
		numberDown.spriteName = SetTheSpriteName (downNumber, "number_");

		int topHorseNumber = SingletonBase<GambleData>.Instance.horseNumber[topHorseId];
		int downHorseNumber = SingletonBase<GambleData>.Instance.horseNumber[downHorseId];
		nameTop.text = _horseInformationDataTable.GetHorseDataName(topHorseNumber);
		nameDown.text = _horseInformationDataTable.GetHorseDataName(downHorseNumber);
		SetDoubleStarLevel (star, topHorseNumber,downHorseNumber);
	}

	#region 數值樣式設定
	private void SetLevelLableColor(GameObject theLableObj, int levelNumber)
	{
		UILabel theLabel = theLableObj.GetComponent<UILabel> ();
		string[] msgText = new string[3] { Game.Common.SysMsg.GetMsgTextByIndex (301), 
			Game.Common.SysMsg.GetMsgTextByIndex (302),
			Game.Common.SysMsg.GetMsgTextByIndex (303) };
		Color[] theColor = new Color[3] {HorseInfoDefine.COLOR_RED, 
					HorseInfoDefine.COLOR_BLUE,
					HorseInfoDefine.COLOR_GREEN };

		// Level 1 shows message 301 in red, 2 shows 302 in blue and 3 shows 303 in green; a level
		// outside 1 to 3 throws IndexOutOfRangeException.
		theLabel.text = msgText [levelNumber - 1];
		theLabel.color = theColor [levelNumber-1];

		// The font size is changed only for English and is never set back for other languages.
		if(Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerSetting.Language == BuildLanguage.English)
			theLabel.fontSize = 15;
	}
	
	private string SetTheSpriteName(int number, string SpriteName)
	{
		string spriteName = string.Format ("{0}{1}", SpriteName, number);
		return spriteName;
	}
	
	private void SetAloneStarLevel(UILabel starLable, int horseId)
	{
		int starNumber = _horseInformationDataTable.GetHorseStarLevel (horseId);
		// Maps a star level to a six-character pattern with more 1s as the level rises; for
		// example, 11 falls in 11 to 12 and gives "001111". Above 18 no branch matches and the
		// label keeps its old text.
		if(starNumber <= 7)
		{
			starLable.text = "000000";
		}
		else if((starNumber > 7) && (starNumber <= 8))
		{
			starLable.text = "000001";
		}
		else if((starNumber > 8) && (starNumber <= 9))
		{
			starLable.text = "000011";
		}
		else if((starNumber > 9) && (starNumber <= 10))
		{
			starLable.text = "000111";
		}
		else if((starNumber > 10) && (starNumber <= 12))
		{
			starLable.text = "001111";
		}
		else if((starNumber > 12) && (starNumber <= 15))
		{
			starLable.text = "011111";
		}
		else if((starNumber > 15) && (starNumber <= 18))
		{
			starLable.text = "111111";
		}
	}
	
	private void SetDoubleStarLevel(UILabel starLable, int firstHorseId, int secondHorseId)
	{
		int firstStarNumber = _horseInformationDataTable.GetHorseStarLevel (firstHorseId);
		int secondStarNumber = _horseInformationDataTable.GetHorseStarLevel (secondHorseId);
		// The thresholds apply to the sum of both horses' levels; for example, 9 + 11 = 20 gives
		// "001111". Above 36 the label is left unchanged.
		int starNumber = firstStarNumber + secondStarNumber;
		
		if(starNumber <= 14)
		{
			starLable.text = "000000";
		}
		else if((starNumber > 14) && (starNumber <= 16))
		{
			starLable.text = "000001";
		}
		else if((starNumber > 16) && (starNumber <= 17))
		{
			starLable.text = "000011";
		}
		else if((starNumber > 17) && (starNumber <= 19))
		{
			starLable.text = "000111";
		}
		else if((starNumber > 19) && (starNumber <= 23))
		{
			starLable.text = "001111";
		}
		else if((starNumber > 23) && (starNumber <= 29))
		{
			starLable.text = "011111";
		}
		else if((starNumber > 29) && (starNumber <= 36))
		{
			starLable.text = "111111";
		}
	}

	private void SetRacingModSpriteName(Transform stageTransform, int racingMod)
	{
		string spriteName = string.Empty;
		UISprite racingModSprite = stageTransform.FindChild ("Sprite_RacingMod").GetComponent<UISprite> ();
		// The sprite is shown first and hidden again by the default case, so only the three
		// special types show an icon.
		racingModSprite.gameObject.SetActive (true);
		switch ((GambleData.RacingType)racingMod)
		{
		case GambleData.RacingType.GodHorse:
				spriteName = "icon_horse";
				break;
		case GambleData.RacingType.DoubleOdds:
				spriteName = "icon_bet";
				break;
		case GambleData.RacingType.DoubleLine:
				spriteName = "icon_arrival";
				break;
		default:
			spriteName = string.Empty;
			racingModSprite.gameObject.SetActive (false);
			break;
		}
		racingModSprite.spriteName = spriteName;
		// Resizes the sprite to its source size after the name changes.
		racingModSprite.MakePixelPerfect ();
	}
	#endregion
}
