/*
 * Wraps one panel build in a managed asynchronous operation so callers can wait on it or read a
 * timeout or failure as a PanelException. OnExecute hands the PanelBuilder's callback-based Build
 * a private callback. That callback either stores the result and completes the operation, or, if
 * the operation manager no longer tracks this Id, destroys the late panel. Error derives its
 * PanelException from InternalError on first read.
 */
using Game.Core.Common;
using Game.Core.Async;

namespace Game.Core.Gui.Panel
{
    public sealed class BuildPanelRequest : AsyncOpBase
    {

        private PanelCtrl _panelCtrl = null;
        private PanelException _panelException = null;

        public BuildPanelRequest(ulong id, float timeout) : base(id, timeout)
        {
            _panelCtrl = null;
            _panelException = null;
        }

        public PanelCtrl PanelCtrl
        {
            get { return _panelCtrl; }
        }

        /// <summary>
        /// Built lazily and cached. An internal error numbered 4 becomes FAILED_BUILDER_TIMEOUT.
        /// Any other number becomes FAILED_BUILDER_ERROR with the internal error's text. An
        /// exception already stored by Done takes precedence.
        /// </summary>
        public PanelException PanelException
        {
            get
            {
                if(_panelException == null && InternalError != null)
                {
                    switch(this.InternalError.No)
                    {
                        case 4:
                            _panelException = new PanelException(PanelException.FAILED_BUILDER_TIMEOUT);
                            break;
                        default:
                            _panelException = new PanelException(PanelException.FAILED_BUILDER_ERROR, InternalError.ToString());
                            break;                            
                    }
                }

                return _panelException;
            }
        }

        public override ExceptionBase Error
        {
            get { return PanelException; }
        }

        //  callback builded panel from builder

        public void Done(PanelCtrl panelCtrl, PanelException panelException)
        {
            _panelCtrl = panelCtrl;
            _panelException = panelException;

            Done(null);
        }

        protected override void OnExecute(params object[] args)
        {
            // args[0] must be a PanelBuilder; PanelBuilder.Build() passes itself through Execute.
            var panelBuilder = args[0] as PanelBuilder;
            panelBuilder.Build(CbBuildPanelRequest);
        }

        private void CbBuildPanelRequest(PanelCtrl panelCtrl, PanelException panelException, params object[] args)
        {
            // When the manager no longer tracks this request, nobody will read the result, so a
            // built panel is destroyed here instead of being handed over.
            if (!SingletonBase<AsyncOpManager>.Instance.HasManagedAsyncOp(Id))
            {
                if (panelCtrl != null)
                {
                    panelCtrl.Destroy();
                }
                return;
            }

            Done(panelCtrl, panelException);
        }
    }
}
