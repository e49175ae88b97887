/*
 * Runs an FxBuilder build as a managed async operation, so callers get a request object instead of
 * passing their own callback. OnExecute takes the builder from args[0] and starts the build. The
 * build callback completes the request only while AsyncOpManager still tracks this Id. Otherwise
 * it destroys any control that was built, so nothing is left unowned.
 */
using Game.Core.Async;
using Game.Core.Common;
using Game.Core.Asset;
using UnityEngine;
using TitanUtil;

namespace Game.Core.Fx
{
	public sealed class BuildFxRequest : AsyncOpBase
	{
		FxCtrl _fxCtrl;
		FxException _fxException;
		
		public BuildFxRequest(ulong id, float timeout) : base(id, timeout)
		{
			_fxCtrl = null;
			_fxException = null;
		}
		
		public FxCtrl FxCtrl {
			get{
				return _fxCtrl;
			}
		}
		
		public FxException FxException {
			get{
				// An error set by Done takes priority. An internal async error is converted only
				// once and cached, so repeated reads return the same FxException.
				if(_fxException == null && InternalError != null){
					switch(InternalError.No){
					case AsyncOpExceptionNo.OP_TIMEOUT :
						_fxException = new FxException(FxExceptionNo.BUILDER_ASYNC_OP_TIMEOUT);
					break;
					default :
						_fxException = new FxException(FxExceptionNo.BUILDER_ASYNC_OP_ERROR, new object[]{InternalError.ToString()});
					break;
					}
				}
				
				return _fxException;
			}
		}
		
		public override ExceptionBase Error {
			get{
				return FxException;
			}
		}
		
		public void Done(FxCtrl fxCtrl, FxException fxException)
		{
			_fxCtrl = fxCtrl;
			_fxException = fxException;
			
			Done(null);
		}
		
		protected override void OnExecute(params object[] args)
		{
			FxBuilder fxBuilder = args[0] as FxBuilder;
			fxBuilder.Build(CbBuildFxRequest);
		}
		
		void CbBuildFxRequest(FxCtrl fxCtrl, FxException fxException, params object[] args)
		{
			if(!SingletonBase<AsyncOpManager>.Instance.HasManagedAsyncOp(Id)){
				if(fxCtrl != null){
					fxCtrl.Destroy();
				}
				
				return;
			}
			
			Done(fxCtrl, fxException);
		}
	}
}
