/// <summary>
/// Shop page group indices 0 to 3. SHOP_PAGE_GROUP_NUM gives their count of 4.
/// </summary>
internal class DefShopPageGroup
{
    public const int SHOP_PAGE_GROUP_PD = 0;
    public const int SHOP_PAGE_GROUP_ITEM = 1;
    public const int SHOP_PAGE_GROUP_FREE_GIFT = 2;
    public const int SHOP_PAGE_GROUP_SLOTS_PLAYBET = 3;
    public const int SHOP_PAGE_GROUP_NUM = 4;
}
