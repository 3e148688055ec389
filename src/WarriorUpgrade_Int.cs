/*
 * Integer-valued upgrade. Labels show _initData plus level × _calculNum for the current and next
 * level. At _maxLevel the price reads Max and buying is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_Int : WarriorUpgrade
{
    public int _initData;
    public int _calculNum;
    public int _maxLevel;

    public Text _priceText;
    public Button _buyBtn;

	protected virtual void Start()
	{
		_buyBtnImage = _buyBtn.GetComponent<Image>();
	}

    protected override void CheckMaxLevel()
	{
		if (_curLevel.Equals(_maxLevel))
		{
			_priceText.text = "Max";
			_nextInfoText.text = (_initData + _curLevel * _calculNum).ToString();
			_curInfoText.enabled = _buyBtn.interactable = false;
		}
		else
		{
			PriceCalculate();
			
			_priceText.text = _bigNumber.ChangeBigNumber(_price);
			_curInfoText.text = (_initData + _curLevel * _calculNum).ToString();
			_nextInfoText.text = (_initData + (_curLevel + 1) * _calculNum).ToString();
		}
	}

    protected virtual void PriceCalculate()
    {
		// Default price is 10 per next level: 10, 20, 30 at levels 0, 1, 2.
		_price = 10 * (_curLevel + 1);
    }
}
