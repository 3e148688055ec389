/*
 * Coin upgrade that sets the star rate to 50 plus the level with the monkey pack, or 20 plus the
 * level without.
 */
using UnityEngine;

public class WarriorUpgrade_MakeStar : WarriorUpgrade_MakeTime
{
    protected override void PriceCalculate()
    {
        // Rounded 10 × 25^level: 10, 250, 6250.
        _price = System.Math.Round(10 * System.Math.Pow(25, _curLevel));
    }

    protected override void Upgrade(bool load)
    {
        if (_gameManager._monkeyPack)
        {
            _gameManager._starRate = (50 + _curLevel);
        }
        else
        {
            _gameManager._starRate = (20 + _curLevel);
        }

        //원숭이 Manager 급에서 원숭이팩 사는 것 처럼 초기에 다시 적용시켜줘야한다.
    }

    public void SetMonkey()
    {
        Upgrade(false);
    }
}
