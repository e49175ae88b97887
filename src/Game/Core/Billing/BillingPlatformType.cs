/*
 * Enumerates billing platforms from 1 to 3, so an unset field holding 0 matches no member.
 */
namespace Game.Core.Billing
{
  public enum BillingPlatformType
  {
    ANDROID =1,
    IOS = 2,
    UJ = 3
  }
}
