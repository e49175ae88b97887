using Game.Core.TcpNet;

namespace Game.Play.Info
{
	/// <summary>
	/// 自定义类：当前玩家平台定义（CS游戏）
	/// </summary>
	public static class PlayerAppraiseDefine
	{
		/// <summary>
		/// 玩家所在渠道：FB
		/// </summary>
		public const int APPRAISE_TYPE_FB = 1;

		/// <summary>
		/// 玩家所在渠道：Andriod
		/// </summary>
		public const int APPRAISE_TYPE_GOOGLE_PLAY = 2;

		/// <summary>
		/// 玩家所在渠道：IphoneOS
		/// </summary>
		public const int APPRAISE_TYPE_IOS = 3;

		/// <summary>
		/// Indexed by the APPRAISE_TYPE constants. Index 0 is the empty entry.
		/// </summary>
		public static string[] APPRAISE_WEB_NAME = { string.Empty, "FaceBook按讚", "Google Play 評五星", "Apple Store 評五星" };
	}
}
