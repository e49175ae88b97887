/*
 * Overrides the connect, close, error and message hooks with empty bodies, so none of these events
 * triggers login, reconnect or UI here.
 */
using TcpNet;

namespace Game.Net.NetReceiver
{
    public class NetReceiverInit : Core.Net.NetReceiverBase
    {
        public NetReceiverInit()
        {
        }

        public override void OnSvrConnectSuccess()
        {
        }

        public override void OnSvrConnectClose(bool isClientDrive)
        {
        }

        public override void OnSvrConnectError(string errorMsg)
        {
        }

        public override void ShowMessage(string sAddMessage)
        {
        }
    }
}
