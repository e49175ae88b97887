/*
 * Holds integer error codes for billing platforms; the unknown-error code stands apart at 255.
 */
using UnityEngine;

namespace Game.Core.Billing
{
  public static class BillingPlatformExceptionNo
  {
    public const int GOOGLE_IAB_ERROR = 1;
    public const int IOS_IAP_ERROR = 2;
    public const int UNKNOW_ERROR = 255;
  }
}
