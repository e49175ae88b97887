namespace Game.Play.AutoBet
{
	/// <summary>
	/// 自動下注的狀態
	/// </summary>
	public enum AutoBetState
	{
		/// <summary>
		/// 無自動下注 
		/// No Auto Bet
		/// </summary>
		None = 0,
		/// <summary>
		///  線上自動下注中
		///	OnlineAutoBet
		/// </summary>
		OnlineAutoBet = 1,
		/// <summary>
		///  離線自動下注中
		///	OfflineAutoBet
		/// </summary>
		OfflineAutoBet = 2,
	}
}
