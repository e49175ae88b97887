/*
 * Net agent error codes 1 to 6 cover connect failure, receive and require function registration,
 * and unknown protocols or request types.
 */
namespace Game.Core.TcpNet
{
  public static class NetAgentExceptionNo
  {
    public const int CONNECT_FAIL = 1;
    public const int RECVD_FUNC_UNREGISTER = 2;
    public const int RECVD_FUNC_DUPLICATE = 3;
    public const int UNKNOWN_PROTOCOL = 4;
    public const int REQUIRE_FUNC_DUPLICATE = 5;
    public const int UNKNOWN_REQ_TYPE = 6;
  }
}
