/// <summary>
/// Shop and item type codes in steps of hundreds from 200 to 800. ITEM_TYPE_SYSTEM is 301, directly
/// after SHOP_TYPE_LUCKY_BAG.
/// </summary>
internal class DefShopType
{
    public const int SHOP_TYPE_FUNCTION = 200;
    public const int SHOP_TYPE_LUCKY_BAG = 300;
    public const int ITEM_TYPE_SYSTEM = 301;
    public const int SHOP_TYPE_PD = 500;
    public const int SHOP_TYPE_FURNITURE = 600;
    public const int SHOP_TYPE_FREE_GIFT = 700;
    public const int SHOP_TYPE_SLOTS_PLAYBET = 800;
}
