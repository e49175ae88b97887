/*
 * Defines the name strings of six data containers and collects all six into dataContainers.
 */
namespace Game.Data
{
    public static class dataContainerDefine
    {
		public const string SIGN = "SignContainer";				// 每日登入.
		public const string RACING = "RacingData";				// 跑馬資訊.
		public const string ACC_CONTAINER = "AccContainer";		// 登入的帳號.
		public const string GAMBLE_SOUND = "GambleSound";       // 遊戲中的音效.
		public const string RACING_SOUND_ENGLISH = "RacingSoundEnglish";	// 賽馬音效 - 英文.
		public const string RACING_SOUND_TAIWAN = "RacingSoundTaiwan";		// 賽馬音效 - 中文.

		/// <summary>
		/// Keeps the constants in declaration order. A new container key has to be added both as a
		/// constant and in this array.
		/// </summary>
		public static string[] dataContainers = {
			SIGN, RACING, ACC_CONTAINER, GAMBLE_SOUND,
			RACING_SOUND_ENGLISH, RACING_SOUND_TAIWAN
		};
    }
}
