/// <summary>
/// Sent login protocol codes, all even. DefLoginProtocolRecv uses each value plus one for the
/// matching code.
/// </summary>
internal class DefLoginProtocolSend
{
    public const int CREATE_ACCOUNT = 2;
    public const int EXTERNAL_INFO = 4;
    public const int FACEBOOK_INFO = 6;
    public const int FACEBOOK_BIND_REQUEST = 100;
}
