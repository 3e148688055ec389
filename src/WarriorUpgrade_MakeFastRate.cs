/*
 * Stores ten times the level as the fast-make rate. The price is 10 per next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeFastRate : WarriorUpgrade_MakeFastRatePlus
{
    protected override void PriceCalculate()
    {
        _price = 10 * (_curLevel + 1);
    }

	protected override void Upgrade(bool load)
	{
		_gameManager._makeFastRateUp = _curLevel * 10;
    }
}
