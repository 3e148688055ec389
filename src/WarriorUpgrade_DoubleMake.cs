/*
 * Coin upgrade whose level becomes the game manager's double rate. Labels show at most one
 * decimal, and the price grows by a factor of 1.48 per level.
 */
using UnityEngine;

public class WarriorUpgrade_DoubleMake : WarriorUpgrade_MakeTime
{
    protected override void CheckMaxLevel()
	{
		if (_curLevel.Equals(_maxLevel))
		{
			_priceText.text = "Max";
			_nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
			_curInfoText.enabled = _buyBtn.interactable = false;
		}
		else
		{
			PriceCalculate();

			_priceText.text = _bigNumber.ChangeBigNumber(_price);
			_curInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
			_nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel + 1) * _calculNumFloat);
		}
	}

    protected override void PriceCalculate()
    {
		// Rounded 10 × 1.48^level: 10, 15, 22 at levels 0, 1, 2.
		_price = System.Math.Round(10 * System.Math.Pow(1.48, _curLevel));
    }

	protected override void Upgrade(bool load)
	{
        _gameManager._doubleRate = _curLevel;
    }
}
