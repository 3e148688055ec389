/*
 * Base for diamond-paid upgrades under the coin-paid MakeTime parent. It overrides purchase,
 * button tint and save to test and spend _diamond, and shows one-decimal labels. Its own Upgrade
 * does nothing, so subclasses supply the effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeFastRatePlus : WarriorUpgrade_MakeTime
{
    protected override void CheckMaxLevel()
	{
		// Ignores _makeTime, so no speed bonuses enter these labels; values show at most one
		// decimal.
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

    public override void CheckPrice()
    {
        if (_gameManager._diamond >= _price)
        {
            _soundManager._upgrade.PlaySound();
            if (_fxObjPool != null)
            {
                _fxObjPool.ShowFx(_upGradeTr);
            }
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            ++_curLevel;
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            Upgrade(false);
			_checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else
        {
            // Caution popup 1 is used on this diamond path, while the coin paths use 0.
            _popUpManager.CautionPopUp(1);
        }
    }

    protected override void PriceCalculate()
    {
        // 5 per next level, capped at 100: level 0 costs 5, and level 19 and up cost 100.
        _price = 5 * (_curLevel + 1);

        if (_price > 100) _price = 100;
    }

	protected override void CheckColor(Color buyColor, Color notBuyColor)
	{
		if (_buyBtnImage != null)
		{
			if (_gameManager._diamond >= _price)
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
    }

    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
    }
}
