/// <summary>
/// Received login protocol codes. Each one is one more than the matching code in
/// DefLoginProtocolSend.
/// </summary>
internal class DefLoginProtocolRecv
{
    public const int CREATE_ACCOUNT = 3;
    public const int EXTERNAL_INFO = 5;
    public const int FACEBOOK_INFO = 7;
    public const int FACEBOOK_BIND_REQUEST = 101;
}
