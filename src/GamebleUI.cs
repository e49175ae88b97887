/*
 * On Awake, seeds the GambleData singleton with zeroed bets and random odds for six single-horse
 * keys and every pair key. The IMGUI helpers read those entries, show a racing-type picker, and
 * start a race by storing the chosen type in GambleData and asking the current SceneGamble to
 * switch scenes. OnGUI calls only GUI_GM_RacingFinal, and only while openGmMode is true.
 */
using System;
using UnityEngine;
using Game.Core.Asset;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Event;
using Game.Core.Scene;
using Game.Core.Net;
using Game.Core.Util;
using Game.Design.Table;
using Game.Design.Row;
using Game.Scene;
using Game.Play;
using Game.Gamble;

public class GamebleUI : MonoBehaviour 
{
	public int gameTypeIndex = 0;

	private bool gmMode = false;
	private bool openGmMode = false;

	/// <summary>
	/// Number of horses, which sets both the single keys "1" to "6" and the pair keys built from
	/// them.
	/// </summary>
	private int _horseMax = 6;
	
	/// <summary>
	/// The selected index is cast straight to GambleData.RacingType, so the position of each label
	/// must match the enum value it stands for.
	/// </summary>
	string[] mRacingTypeStr = new string[]{"一般比賽","同時抵達","神馬","雙重賠率"};

	public GamebleUI()
	{

	}

	void Awake () 
	{
		GetAllPoint ();
	}
	
	void Start () 
	{
		
	}

	/// <summary>
	/// Gets all point.
	/// </summary>
	private void GetAllPoint()
	{
		string aloneKey = string.Empty;
		float odd = UnityEngine.Random.Range (1.1f, 32f);
		GambleData data = SingletonBase<GambleData>.Instance;
		// With 6 horses this makes 6 single keys plus 15 pairs, 21 entries in total; for example,
		// i = 3 adds "3", then CombineKey(1,3) and CombineKey(2,3).
		for (int i = 1; i <= _horseMax; i++) 
		{
			aloneKey = i.ToString();
			if(!data.bets.ContainsKey(aloneKey))
				data.bets.Add(aloneKey, 0);
			if(!data.odds.ContainsKey(aloneKey))
				data.odds.Add(aloneKey, 0.0f);
			// Existing entries are reset as well, so calling this again clears earlier bets and
			// re-rolls the odds.
			data.bets[aloneKey] = 0;
			odd = UnityEngine.Random.Range (1.1f, 32f);
			// Random.Range returns a float from 1.1 to 32, rounded to one decimal, for example
			// 7.46 becomes 7.5.
			data.odds[aloneKey] = (float)Math.Round(odd,1);
			
			for (int j = 1; j < i; j++) 
			{
				aloneKey = data.CombineKey(j, i);
				if(!data.bets.ContainsKey(aloneKey))
					data.bets.Add(aloneKey, 0);
				if(!data.odds.ContainsKey(aloneKey))
					data.odds.Add(aloneKey, 0.0f);
				data.bets[aloneKey] = 0;
				odd = UnityEngine.Random.Range (1.1f, 32f);
				data.odds[aloneKey] = (float)Math.Round(odd,1);
			}
		}
	}

	void OnGUI ()
	{
		if(!gmMode)
		{
		}

		if(openGmMode)
			GUI_GM_RacingFinal();
	}

	private void GUI_GM_Mode()
	{
		openGmMode = GUILayout.Toggle(openGmMode, "GM");
	}

	private void GUI_GM_Tool()
	{
		// Redrawn every frame; the returned index becomes the new selection.
		gameTypeIndex = GUILayout.SelectionGrid(gameTypeIndex, mRacingTypeStr, mRacingTypeStr.Length);
		switch ((GambleData.RacingType)gameTypeIndex)
		{
		case GambleData.RacingType.Normal:
			break;
		case GambleData.RacingType.GodHorse:
				break;
		case GambleData.RacingType.DoubleLine:
			break;
		case GambleData.RacingType.DoubleOdds:
			break;
		}
	}

	private void GUI_GM_RacingFinal()
	{

	}

	private void GUI_Start()
	{
		// A 200 by 200 area whose corner sits 300 px from the right edge and 200 px from the
		// bottom.
		Rect btnContainer = new Rect (Screen.width - 300, Screen.height - 200, 200, 200);
		GUILayout.BeginArea (btnContainer);
		
		if(GUILayout.Button ("開始比賽", GUILayout.Width (100), GUILayout.Height (80)))
		{
			SingletonBase<GambleData>.Instance.racingType = (GambleData.RacingType)gameTypeIndex;

			// The type test keeps the cast from yielding null when another scene is current.
			if(SingletonBase<SceneManager>.Instance.CurScene is SceneGamble)
				(SingletonBase<SceneManager>.Instance.CurScene as SceneGamble).Switch2RacingScene();
		}
		
		GUILayout.EndArea ();
	}

	private void GUI_Bet()
	{
		GambleData data = SingletonBase<GambleData>.Instance;
		Rect guiZone = new Rect (Screen.width/4, 0, Screen.width, Screen.height);
		GUILayout.BeginArea (guiZone);

		GUILayout.BeginHorizontal(GUILayout.Width(20));
		{
			for (int i = 1; i <= _horseMax; i++) 
			{
				GUILayout.BeginVertical();
				string key = i.ToString();
				// Indexing with [] throws if GetAllPoint has not added the key yet; Awake runs it
				// before any OnGUI call.
				string lableText = string.Format("[{0}] {1} \n {2}", key, data.odds[key], data.bets[key]);

				if( GUILayout.Button(lableText, GUILayout.Width (100), GUILayout.Height (50)))
				{ }
				
				for (int j = 1; j < i; j++) 
				{
					// Same j < i order as in GetAllPoint, so every key looked up here exists.
					key = data.CombineKey(j, i);
					lableText = string.Format("[{0}] {1} \n {2}", key, data.odds[key], data.bets[key]);
					if( GUILayout.Button(lableText, GUILayout.Width (100), GUILayout.Height (50)))
					{ }
					
				}
				GUILayout.EndVertical();
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space (50);
		GUILayout.Label ("Money : " + SingletonBase<Player>.Instance.PlayerInfo.money.ToString ());
		
		GUILayout.EndArea ();
	}
}
