/*
 * Makes the device vibrate through Android's vibrator system service. The service is looked up
 * once from Unity's current activity and cached in a static field. A settable default duration, 30
 * at first, is what the parameterless Vibrate passes to the Java vibrate call, which takes
 * milliseconds.
 */
using UnityEngine;


namespace Game.Core.Util
{
	public class VibrateHelper
	{
		private static AndroidJavaObject _adrJavaObj;

		static long _time = 30;

		/// <summary>
		/// Referencing Handheld.Vibrate makes Unity's Android build request the vibrate permission,
		/// which the Java call needs.
		/// </summary>
		void __NoCallMe() 
		{
			Handheld.Vibrate();
		}
		public static void SetTime(long time)
		{
			VibrateHelper._time = time;
		}
		public static void Vibrate()
		{
			VibrateHelper.Vibrate(VibrateHelper._time);
		}
		
		public static void Vibrate(long time)
		{
			AndroidVibrate(time);
		}
		
		static void AndroidVibrate(long time)
		{
			if (_adrJavaObj == null)
			{
				using (AndroidJavaClass adrJavaCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject adrActivity = adrJavaCls.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						_adrJavaObj = adrActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
					}
				}
			}
			
			// If the service lookup gave null, the call is skipped and a later call tries the
			// lookup again.
			if (_adrJavaObj != null)
				_adrJavaObj.Call("vibrate",time);
		}
	}
}
