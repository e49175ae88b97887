/*
 * Declares two callback interfaces for a TCP link. INetEvent gets raw connection events (close,
 * connect, error, data and first packet). INetReceiver gets higher-level notices, including a
 * receive type with each response.
 */
namespace TcpNet
{
    public interface INetEvent
    {
        void onClose();
        void onConnected();
        void onError(string error_msg);
        void onData(FlashResponseBase r);
        void onFirstPacket();
    }

    public interface INetReceiver
    {
        void OnInit();
        void OnSvrConnectClose(bool isClientDrive);
        void OnSvrConnectError(string errorMsg);
        void OnSvrConnectSuccess();
        void OnSvrNetEvent(uint recvType, FlashResponseBase prt);
        void ShowMessage(string sAddMessage);
    }
}
