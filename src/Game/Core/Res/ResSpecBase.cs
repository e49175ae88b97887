namespace Game.Core.Res
{
	/// <summary>
	/// Base of the specs a Res builder is given.
	/// </summary>
	public abstract class ResSpecBase
	{
	}
}
