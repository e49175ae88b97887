/*
 * Constants for the lobby; the colors are given as 0–255 channel values divided by 255, e.g.
 * 112/255 is about 0.44.
 */
using UnityEngine;

namespace Game.Lobby
{
	public static class LobbyDefine
	{					
		public const int MAIN_LOBBY = 1;
		public const int FB_PHOTO_NUMBER = 1;
		public const int DEFAULT_PHOTO_NUMBER = 2;
		public const int MIN_STAKE_RATE_ALLOW_INTO_TABLE = 1;
		public static Color WHR_LAST_TIME_COLOR = new Color(0, (float)112/255, (float)190/255, 1);
		public static Color WHR_WILL_OPEN_COLOR = new Color((float)54/255, (float)54/255, (float)54/255, 1);
	}
	
}
