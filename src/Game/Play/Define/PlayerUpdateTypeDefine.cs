using UnityEngine;

namespace Game.Play.Define
{
	/// <summary>
	/// 玩家可用更新類型常數控管
	/// </summary>
	public static class PlayerUpdateTypeDefine
	{
		/// 金錢
		public const uint UPDATE_DATA_MONEY = 1;
		/// 點數
		public const uint UPDATE_DATA_POINTS = 2;
		/// 點數獎金
		public const uint UPDATE_DATA_POINTSBONUS = 3;
		/// 籌碼 已捨棄
		public const uint UPDATE_DATA_CHIPS = 4;
		/// 完成成就
		public const uint UPDATE_DATA_FINISH_ACHIEVEMENT = 5;
		/// 主要等級
		public const uint UPDATE_DATA_MAIN_EXP = 6;
		/// 冠冕
		public const uint UPDATE_DATA_CROWN = 7;
		/// 成就點數
		public const uint UPDATE_DATA_ACHIEVEMENT_POINT = 8;
		/// 成就氣泡 開關
		public const uint UPDATE_DATA_SHOW_ACHI_BUBBLE = 9;
		/// 玩家進入遊戲桌
		public const uint UPDATE_DATA_GAMETABLE_ID = 10;
		/// <summary>
		/// 最大當前更新數目
		/// </summary>
		public const uint MAX_UPDATE_DATA_NUM = 11;
	}
}
