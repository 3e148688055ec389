/*
 * The starter pack's coins: ShopManager grants them through Upgrade, which first works out the
 * coin amount for the current progress, then pays it like any coin pack.
 */
public class SpecialShopItem : ShopItem
{
    public override void Upgrade()
    {
        CheckCoin();
        base.Upgrade();
    }
}
