/*
 * Coin-paid upgrade for a float value that starts at _initDataFloat and grows by _calculNumFloat
 * per level; its own effect sets the game manager's default make time. With _makeTime set, the
 * labels show that time reduced by the summed starter, master and artifact speed percentages. It
 * is also the coin-based parent of the other float-valued upgrades.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeTime : WarriorUpgrade
{
    public int _maxLevel;
    public float _initDataFloat;
    public float _calculNumFloat;

    public Text _priceText;
	public Button _buyBtn;

	public bool _makeTime;

	protected virtual void Start()
	{
		_buyBtnImage = _buyBtn.GetComponent<Image>();
	}

	/// <summary>
	/// Public entry that only reruns CheckMaxLevel to redraw the labels and price.
	/// </summary>
	public void CalCulText()
	{
		CheckMaxLevel();
	}

	protected override void CheckMaxLevel()
	{
		if (_curLevel.Equals(_maxLevel))
		{
			_priceText.text = "Max";

			if(_makeTime)
			{
				float nextTime = _initDataFloat + _curLevel * _calculNumFloat;
				// The speeds are percentages. A time of 5 with speeds summing to 20 displays 5 ×
				// (1 - 0.2) = 4.
				float reduceNextTime = nextTime * (1f - 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed));
				// Time labels keep up to three decimals; the non-time labels keep two.
				_nextInfoText.text = string.Format("{0:0.###}", (reduceNextTime));
			}
			else
			{
				_nextInfoText.text = string.Format("{0:0.##}", _initDataFloat + _curLevel * _calculNumFloat);
			}
			_curInfoText.enabled = _buyBtn.interactable = false;
		}
		else
		{
			PriceCalculate();

			_priceText.text = _bigNumber.ChangeBigNumber(_price);

			if(_makeTime)
			{
				float curTime = _initDataFloat + _curLevel * _calculNumFloat;
				float nextTime = _initDataFloat + (_curLevel + 1) * _calculNumFloat;

				float reduceCurTime = curTime * (1f - 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed));
				float reduceNextTime = nextTime * (1f - 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed));

				_curInfoText.text = string.Format("{0:0.###}", (reduceCurTime));
				_nextInfoText.text = string.Format("{0:0.###}", (reduceNextTime));
			}
			else
			{
				_curInfoText.text = string.Format("{0:0.##}", (_initDataFloat + _curLevel * _calculNumFloat));
				_nextInfoText.text = string.Format("{0:0.##}", (_initDataFloat + (_curLevel + 1)* _calculNumFloat));
			}
		}
	}

    public override void CheckPrice()
    {
        if (_gameManager._coin >= _price)
        {
            _soundManager._upgrade.PlaySound();
            if (_fxObjPool != null)
            {
                _fxObjPool.ShowFx(_upGradeTr);
            }
            // Coins are deducted before the level rises. Save then stores the new level together
            // with the reduced coin total.
            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);
            ++_curLevel;
            _curLevelText.text = _curLevel.ToString();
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

    protected virtual void PriceCalculate()
    {
        // Rounded 10 × 1.688^level: 10, 17, 28 at levels 0, 1, 2.
        _price = System.Math.Round(10 * System.Math.Pow(1.688, _curLevel));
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
		// Stores the unreduced time for the current level. With _initDataFloat 10 and
		// _calculNumFloat -0.5, level 4 gives 8.
		_gameManager._defaultMakeTime = _initDataFloat + _curLevel * _calculNumFloat;

		if(!load)
		{
			//최초로딩에 스피드를 또 계산해버리니.
			_gameManager.MakeSpeedCalculate();
		}
    }

    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._coin, _saveFileName + "Coin");
    }
}
