
namespace Game.Play.Award
{
	/// <summary>
	/// 顯示大獎資訊callback
	/// </summary>
	public delegate void cbShowWinnerMsg(bool success,AwardQueneData aqd);
}
