/*
 * Sets the first bonus-star slot to twice the level: level 3 gives 6.
 */
using UnityEngine;

public class WarriorUpgrade_BonusStar : WarriorUpgrade_MakeFastRatePlus
{
    public EquipStar _equipStar;
    
	protected override void Upgrade(bool load)
	{
        _equipStar._bonusStar[0] = _curLevel * 2;
	}
}
