/// <summary>
/// A gun in the shop. Properties.prepareResources fills one per gun; Price is in coins.
/// </summary>
public class ShopItem
{
    public string Name;
    public int Price;
    public int LoadLimit;
    public int MinBulletToReloadDisplay;
    public float FaultPercentage;
    public float ZoomPercentage;
    public int BulletsPerTrigger;
}
