/*
 * Two-digit codes whose tens digit groups members by name prefix: IosPay 32 / 10 = 3, as does
 * IosFree 31.
 */
namespace Game.Common
{
    public enum BuildPlatform
    {
        AndroidFree = 11,
        AndroidPay = 12,
        Mycard = 21,
        IosFree = 31,
        IosPay = 32,
    }
}
