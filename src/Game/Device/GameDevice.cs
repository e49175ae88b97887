/*
 * Maps the running Unity platform to a numeric login device type: Android gives 2000, iPhone gives
 * 3000, and every other platform gives 1000.
 */
using UnityEngine;

namespace Game.Device
{
	public sealed class GameDevice
	{
		public enum GameDeviceMCC { mcc_unknow = -1 }
		public enum GameDeviceMNC { mnc_unknow = -1 }
		public enum GameDeviceInteg { integ_unknow = -1 }

		public GameDevice()
		{

		}

		public static int GetLoginDeviceType()
		{

			if (Application.platform == RuntimePlatform.Android) {
				return 2000;
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return 3000;
			}

			return 1000;
		}
	}
}
