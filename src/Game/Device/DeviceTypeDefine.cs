/*
 * Login device type codes: 0 stands for all, and each platform is a multiple of 1000 from 1000 to
 * 4000.
 */
using UnityEngine;

namespace Game.Device
{
  public static class DeviceTypeDefine
  {
    //登入定義全數
    public const int LOGIN_DEVICE_TYPE_ALL = 0;

    //登入定義平台
    public const int PcWeb = 1000;
    public const int Android = 2000;
    public const int Ios = 3000;
    public const int Kindle = 4000;
  }
}
