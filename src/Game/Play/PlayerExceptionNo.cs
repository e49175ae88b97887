/*
 * Holds the player error code for a failed update type, which is 1.
 */
namespace Game.Play
{

	public static class PlayerExceptionNo
	{
		public const int UPDATE_TYPE_FAIL = 1;

	}
}
