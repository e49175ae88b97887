/*
 * Exception type for panel building and loading failures. It defines numeric codes 34 to 39 and
 * turns each code plus its arguments into a readable message. An unknown code yields an empty
 * message.
 */
using Game.Core.Common;

namespace Game.Core.Gui.Panel
{
    public class PanelException : ExceptionBase
    {
        public const int FAILED_INITIATE_PANEL_CTRL = 34;
        public const int FAILED_GET_PANEL_BASE = 35;
        public const int FAILED_BUILDER_TIMEOUT = 38;
        public const int FAILED_BUILDER_ERROR = 39;
        public const int FAILED_ASSET_INTERNAL_ERROR = 37;
        public const int FAILED_UNHANDLED_INTERNAL_ERROR = 36;

        public PanelException(int no, params object[] args) : base(no, args)
        {
        }

        protected override string ToMessage(int no, params object[] args)
        {
            switch (no)
            {
                case FAILED_BUILDER_TIMEOUT:
                    return "Builder async operation timeout";
                case FAILED_BUILDER_ERROR:
                    // Every formatted case reads args by position. Initiate failures expect the
                    // instance first and the cause text second, as thrown by
                    // PanelBuilder.BuildFromLoadedAsset.
                    return string.Format("Builder async operation error: {0}", args[0]);
                case FAILED_INITIATE_PANEL_CTRL:
                    return string.Format("Failed to initiate ctrl of '{0}': '{1}'", args[0], args[1]);
                case FAILED_GET_PANEL_BASE:
                    return string.Format("Failed to get panel base from ctrl of '{0}'", args[0]);
                case FAILED_ASSET_INTERNAL_ERROR:
                    return string.Format("Internal asset error: {0}", args[0]);
                case FAILED_UNHANDLED_INTERNAL_ERROR:
                    return string.Format("Internal unhandled error: {0}", args[0]);
                default:
                    return string.Empty;
            }
        }
    }
}
