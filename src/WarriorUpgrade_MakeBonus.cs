/*
 * Sets the make bonus to the level. The price is 5 per next level, capped at 100.
 */
using UnityEngine;

public class WarriorUpgrade_MakeBonus : WarriorUpgrade_Int
{
    protected override void PriceCalculate()
    {
        _price = 5 * (_curLevel + 1);

        if (_price > 100) _price = 100;
    }

	protected override void Upgrade(bool load)
	{
		_gameManager._makeBonus = _curLevel;
    }
}
