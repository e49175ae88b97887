/*
 * BroadCastData keeps race facts in static fields that other code sets: leading horses, the
 * followed horse, the hot and top-odds horses. Its commentary properties format those fields each
 * time they are read. HorseTrigger reparents each horse's two trigger objects under that horse's
 * rider so they move with it. After a delay it adds OutrideCtrl to the outride triggers.
 */
using UnityEngine;

namespace Game.StringData
{
	public static class BroadCastData
	{
		public static int firstHorse = 0;
		public static int secondHorse = 0;
		public static int addGodHorse = 0;
		public static bool isDoubleLine = false;
		public static int myfollowHorseNumber = 0;
		public static int myfollowHorseFristRank = 0;
		public static int theFirstOdds = 0;
		public static int theHotHorseNumber = 0;
		/// <summary>
		/// Two fixed opening lines, so callers pick one with index 0 or 1.
		/// </summary>
		public static string[] broadcast_0 = { "槍聲響起 ,比賽正式開始", "比賽開始 ,馬匹出閘啦~!!"};

		public static string broadcast_1_3 = "這，這是神馬!!!!!";
		/// <summary>
		/// A property, not a field, so each read formats the current firstHorse value rather than
		/// the value at startup.
		/// </summary>
		public static string broadcast_1_1   //first_1
		{
			get {return string.Format("{0}號馬以驚人的爆發力暫居第一!!", firstHorse);}
		}
		public static string broadcast_1_2   //first_2
		{
			get {return string.Format("{0}號馬一馬當先的衝了出去!!", firstHorse);}
		}

		public static string broadcast_2_1   //Second_1
		{
			get {return string.Format("本場的大熱門是{0}號馬", theHotHorseNumber);}
		}
		
		public static string broadcast_2_2   //Second_2
		{
			get {return string.Format("本場賠率最高是{0}號馬", theFirstOdds);}
		}
		public static string broadcast_2_3 = "進入彎道了，比賽將邁入後半段";   //Second_3
		public static string broadcast_3_1   //Myfollow_1
		{
			get {return string.Format(" 競爭白熱化，{0}號馬(關注)，努力迎頭趕上", myfollowHorseNumber);}
		}
		public static string broadcast_3_2   //Myfollow_2
		{
			// The only line that uses two numbers, placing firstHorse in {0} and secondHorse in
			// {1}.
			get {return string.Format("{0}號馬保持領先，但{1}號馬緊追在後", firstHorse, secondHorse);}
		}

		public static string broadcast_4_1 = "要進入決勝的關鍵期了";  //Final_1
		public static string broadcast_4_2 = "最後500公尺，馬匹們開始加速";  //Final_2
		
		public static string broadcast_5_1  //Completed_1
		{
			get {return string.Format("{0}號馬是否可以保住第一呢??", firstHorse);}
		}
		public static string broadcast_5_2  //Completed_2
		{
			get {return string.Format("{0}號馬(關注)，是否可以在最後逆轉戰局呢?", myfollowHorseNumber);}
		}

		public static string broadcast_6_1   //End_1
		{
			get{return string.Format("恭喜{0}號馬得到冠軍", firstHorse);}
		}
		public static string broadcast_6_2   //End_2
		{
			get{return string.Format("恭喜{0}號馬贏得比賽", firstHorse);}
		}
		public static string broadcast_6_3 = "神馬輕鬆的拿下第一";   //End_3
		
		public static string broadcast_6_4 = "兩批馬同時抵達終點!";   //End_4
		public static string broadcast_End = "現在來看一下重播畫面!";
	}
}


public class HorseTrigger : MonoBehaviour
{
	private string _outrideTriggerName;

	void Start()
	{

		// Names are built for i = 1 to 6, for example rider_03, HorseTrigger_3 and
		// outrideTrigger3. A missing object makes GameObject.Find return null, and the transform
		// access then throws.
		for(int i = 1; i <= 6; i++)
		{
			string _horseName = string.Format("rider_0{0}", i);
			string _horseTriggerName = string.Format("HorseTrigger_{0}", i);
			 _outrideTriggerName = string.Format("outrideTrigger{0}", i);
			GameObject.Find(_horseTriggerName).transform.parent = GameObject.Find(_horseName).transform;
			GameObject.Find(_outrideTriggerName).transform.parent = GameObject.Find(_horseName).transform;
		}

		// Invoke finds the method by its string name, so renaming SetOutrideTriggerScript stops
		// this call without a compile error.
		Invoke("SetOutrideTriggerScript", 9.5f);
	}

	void GetGodHorseTrigger()
	{
		// Attaches a seventh trigger to a seventh rider, the same way Start handles the first six.
		GameObject.Find("HorseTrigger_7").transform.parent = GameObject.Find("rider_07").transform;
	}
	

	void SetOutrideTriggerScript()
	{
		for(int i = 1; i <= 6; i++)
			{
				_outrideTriggerName = string.Format("outrideTrigger{0}", i);
				GameObject.Find(_outrideTriggerName).AddComponent<OutrideCtrl>();
			}
	}

	
	
}
