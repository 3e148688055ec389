/*
 * Coin-paid integer upgrade. Purchase, tint and save use _coin instead of the base's diamonds. The
 * effect sets the make count to _initData plus the level and shows it.
 */
using UnityEngine;

public class WarriorUpgrade_MakeMax : WarriorUpgrade_Int
{
    public override void CheckPrice()
    {
        if (_gameManager._coin >= _price)
        {
            _soundManager._upgrade.PlaySound();
            if (_fxObjPool != null)
            {
                _fxObjPool.ShowFx(_upGradeTr);
            }
            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);
            ++_curLevel;
            _curLevelText.text = _curLevel.ToString();
            // Labels and price refresh before Upgrade, so the button already shows the next
            // level's cost.
            CheckMaxLevel();
            Upgrade(false);
			_checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else
        {
            _popUpManager.CautionPopUp(0);
        }
    }

    protected override void PriceCalculate()
    {
		// Rounded 10 × 5.3^level: 10, 53, 281 at levels 0, 1, 2.
		_price = System.Math.Round(10 * System.Math.Pow(5.3, _curLevel));
    }

	protected override void CheckColor(Color buyColor, Color notBuyColor)
	{
		if (_buyBtnImage != null)
		{
			if (_gameManager._coin >= _price)
			{
                _buyBtnImage.color = buyColor;
            }
			else 
			{
                _buyBtnImage.color = notBuyColor;
            }
        }
	}

	protected override void Upgrade(bool load)
	{
		_gameManager._makeNum = _initData + _curLevel;
		_gameManager._makeNumText.text = _gameManager._makeNum.ToString();
    }

    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        // Coins are saved with the level, so the spend is stored along with the purchase.
        ES2.Save(_gameManager._coin, _saveFileName + "Coin");
    }
}
