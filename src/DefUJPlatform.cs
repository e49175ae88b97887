/// <summary>
/// UJ平台的定義
/// </summary>
class DefUJPlatform
{
    /// <summary>
    /// Codes are not consecutive; 4 is not defined here.
    /// </summary>
    public const int REDIRECT_PAYMENT = 3;  // 導向儲值頁面
    public const int REDIRECT_CONTACT_US = 5;  // 導向聯絡我們付款的地方
    public const int REDIRECT_EXCHANGE = 6; // 導向兌換優惠券
}
