/*
 * Exception type for resource loading whose message is chosen by error number, with args filling
 * the message placeholders.
 */
using Game.Core.Common;

namespace Game.Core.Res
{
	/// <summary>
	/// Res异常类
	/// </summary>
	public sealed class ResException : ExceptionBase
	{
		public ResException(int no, params object[] args)
			: base(no, args)
		{
		}

		/// <summary>
		/// Numbers 2, 4 and 5 read one argument, 3 and 6 read two, and 1 reads none; a shorter args
		/// array makes the format step throw. Unknown numbers give an empty message.
		/// </summary>
		protected override string ToMessage(int no, params object[] args)
		{
			switch (no)
			{
				case 1:
					{
						return "Async operation timeout";
					}
				case 2:
					{
						return string.Format("Async operation error: {0}", args[0]);
					}
				case 3:
					{
						return string.Format("Async operation abort since the scene has been changed from '{0}' to '{1}'", args[0], args[1]);
					}
				case 4:
					{
						return string.Format("Failed to load asset: {0}", args[0]);
					}
				case 5:
					{
						return string.Format("Failed to build resource: {0}", args[0]);
					}
				case 6:
					{
						return string.Format("Failed to cast resource object from '{0}' type to '{1}' type", args[0], args[1]);
					}
				default:
					{
						return string.Empty;
					}
			}
		}
	}
}
