/// <summary>
/// Login device type codes: LOGIN_DEVICE_TYPE_ALL is 0, and the others are spaced 1000 apart, from
/// 1000 to 4000.
/// </summary>
internal class DefDeviceType
{
    public const int LOGIN_DEVICE_TYPE_ALL = 0;
    public const int LOGIN_DEVICE_TYPE_PC_WEB = 1000;
    public const int LOGIN_DEVICE_TYPE_ANDROID = 2000;
    public const int LOGIN_DEVICE_TYPE_IOS = 3000;
    public const int LOGIN_DEVICE_TYPE_KINDLE = 4000;
}
