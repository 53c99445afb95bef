/// <summary>
/// Shop entry point, logged as entry_point by ShopStart and ShopItemFocus.
/// </summary>
public enum AmplitudeShopEntryPoint
{
    shop_button,
    purchasable_item
}
