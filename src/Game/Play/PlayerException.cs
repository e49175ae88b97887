/*
 * Exception whose message depends on its code: code 1 formats its first two arguments as an update
 * type above a max type, and any other code gives empty text.
 */
using Game.Core.Common;

namespace Game.Play
{
	public class PlayerException : ExceptionBase
	{
		public PlayerException (int no, params object[] args)
			: base (no, args)
		{

		}

		protected override string ToMessage (int no, params object[] args)
		{
			string message = string.Empty;

			switch (no) {
			default:
				break;
			case 1:
				message = string.Format ("update type({0}) more than max type({1})", args [0], args [1]);
				break;
			}

			return message;
		}
	}
}
