/// <summary>
/// Web login types are numbered 0 to 2. LOGIN_WEB_TYPE_NUM is their count, and LOGIN_WEB_TYPE_NONE
/// is -1, outside that range.
/// </summary>
internal class DefLoginType
{
    public const int LOGIN_WEB_TYPE_FACEBOOK = 0;
    public const int LOGIN_WEB_TYPE_CONSOLE = 1;
    public const int LOGIN_WEB_TYPE_EXTERNAL_ACC = 2;
    public const int LOGIN_WEB_TYPE_NUM = 3;
    public const int LOGIN_WEB_TYPE_NONE = -1;
}
