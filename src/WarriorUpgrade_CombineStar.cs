/*
 * Sets every listed weapon's combine-star rate from the level, on a base of 50 with the monkey
 * pack or 20 without. SetMonkey reapplies it so the base follows that flag.
 */
using UnityEngine;

public class WarriorUpgrade_CombineStar : WarriorUpgrade_MakeFastRatePlus
{
    public EquipWeapon[] _equips;

    protected override void Upgrade(bool load)
    {
        for (int i = 0; i < _equips.Length; i++)
        {
            if(_gameManager._monkeyPack)
            {
                _equips[i]._combineStarRate = (50 + _curLevel);
            }
            else
            {
                _equips[i]._combineStarRate = (20 + _curLevel);
            }
        }
    }

    public void SetMonkey()
    {
        Upgrade(false);
    }
}
