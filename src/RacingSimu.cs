public static class RacingSimu
{
	/// <summary>
	/// Values of RacingMgr.horseAniState; RabbitCtrl sets 1 on a straight and 2 at a corner bait.
	/// </summary>
	public static class HorseAniState
	{
		public const int STATE_STRIAGHTLINE = 1;
		public const int STATE_ENTRANCE_CURVE = 2;
		public const int STATE_EXISTENCE_CURVE = 3;
	}
}
