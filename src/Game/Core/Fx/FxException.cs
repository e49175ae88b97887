/*
 * Effect-system exception whose message is derived from its number. Each code reads exactly the
 * arguments its format needs; CTRL_INITIATE_FAILED reads two, the formatted others read one.
 */
using Game.Core.Common;

namespace Game.Core.Fx
{
	public sealed class FxException : ExceptionBase
	{
		public FxException(int no, params object[] args) : base(no, args)
		{
		}
		
		protected override string ToMessage (int no, params object[] args)
		{
			switch(no){
			case FxExceptionNo.BUILDER_ASYNC_OP_TIMEOUT :
				return "Builder async operation timeout";
			case FxExceptionNo.BUILDER_ASYNC_OP_ERROR :
				return string.Format("Builder async operation error: {0}", args[0]);
			case FxExceptionNo.INTERNAL_ASSET_ERROR :
				return string.Format("Internal asset error: {0}", args[0]);
			case FxExceptionNo.CTRL_INITIATE_FAILED :
				return string.Format("Failed to initiate ctrl of '{0}': '{1}'", args[0], args[1]);
			case FxExceptionNo.INTERNAL_UNHANDLED_ERROR :
				return string.Format("Internal unhandled error: {0}", args[0]);
			}
			
			// An unrecognised number yields an empty message instead of throwing.
			return string.Empty;
		}
	}
}
