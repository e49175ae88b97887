/// <summary>
/// Message source codes, numbered 0 to 2, that tell client strings, server strings and client input
/// apart.
/// </summary>
internal class DefMsgSource
{
    public const int MSG_SOURCE_FROM_CLIENT_STR = 0;
    public const int MSG_SOURCE_FROM_SERVER_STR = 1;
    public const int MSG_SOURCE_FROM_CLIENT_INPUT = 2;
}
