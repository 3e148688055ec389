/*
 * Coin-paid upgrade for a timed mode that starts locked at level 0 and opens at level 1 through
 * CheckOpen. The level sets the shared _autoMakeOnOff._delayTime as _initDataFloat plus
 * _calculNumFloat for each level above one. TimeLoad restores that delay and the remaining time,
 * minus the time spent away.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_CrazyMode : Upgrade_Auto {
	public float _initDataFloat = 0;
	public float _calculNumFloat = 0;
	public float _priceFloat = 0;

	public GameObject _lockBtn;

	/// <summary>
	/// Unlocks the mode without charging and clears any remaining time.
	/// </summary>
	public void CheckOpen(){
		_lockBtn.SetActive(false);
		_curLevel = 1;
		_curLevelText.text = _curLevel.ToString();
		CheckMaxLevel();
		Save();

		_autoMakeOnOff._remainTime = 0;
	}

	protected override void CheckMaxLevel(){
		// Level 0 means locked: the purchase panel stays hidden, but the price is still computed.
		if(_curLevel.Equals(0)){
			_totalBtn.SetActive(false);
			PriceCalculate();
			_priceText.text = _bigNumber.ChangeBigNumber(_price);
		}
		else{
			_totalBtn.SetActive(true);
			_lockBtn.SetActive(false);
			if(_curLevel.Equals(_maxLevel)){
				_priceText.text = "Max";
				// Example: init 10 and step 2 at level 3 show 14 now and 16 next. At max level the
				// current value moves into the next slot.
				_nextInfoText.text = String.Format("{0:0.#}",(_initDataFloat + ((_curLevel-1) * _calculNumFloat)));				
				_curInfoText.enabled = _buyBtn.interactable = false;
			}
			else{
				PriceCalculate();
				_priceText.text = _bigNumber.ChangeBigNumber(_price);
				
				_curInfoText.text = String.Format("{0:0.#}",(_initDataFloat + ((_curLevel-1) * _calculNumFloat)));
				_nextInfoText.text = String.Format("{0:0.#}",(_initDataFloat + (_curLevel * _calculNumFloat)));
			}
		}
	}

	public override void CheckPrice(){
		if (_gameManager._coin >= _price){
			_soundManager._upgrade.PlaySound();
			
			if(_fxObjPool != null){
				_fxObjPool.ShowFx(_upGradeTr);
			}
			_gameManager._coin -= _price;
			_gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);
			
			_curLevel++;
			_curLevelText.text = _curLevel.ToString();
			CheckMaxLevel();
			
			Upgrade(false);
			
			_checkPriceColor.CheckColor(_checkPriceColor._buyColor,_checkPriceColor._notBuyColor);
			Save();
		}		
		else{
			_popUpManager.CautionPopUp(0);
		}
	}
	
	protected override void PriceCalculate(){
		// Example: a _priceFloat of 1.2 at level 2 gives round(10 × 1.44) = 14.
		double calculNum = Math.Pow(_priceFloat, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		_autoMakeOnOff._delayTime = _initDataFloat + ((_curLevel-1) * _calculNumFloat);

		// When the remaining time already reaches the new delay, switching the timer object off
		// and on re-runs its components' OnDisable and OnEnable.
		if(_autoMakeOnOff._remainTime >= _autoMakeOnOff._delayTime){
			_timerBtn.SetActive(false);
			_timerBtn.SetActive(true);
		}
	}

	protected override void CheckColor(Color buyColor, Color notBuyColor){
		if(_buyBtnImage != null){
			if(_gameManager._coin >= _price){
				_buyBtnImage.color = buyColor;
			}
			else{
				_buyBtnImage.color = notBuyColor;
			}
		}
	}

	protected override void Save(){
		ES2.Save(_curLevel,_saveFileName+_saveName+_saveNum);
	}
	
	protected override void TimeLoad(ES2Data es2data, float time){
		if(_curLevel != 0){
			_autoMakeOnOff._delayTime = _initDataFloat + ((_curLevel-1) * _calculNumFloat);

			if(es2data.TagExists(_saveName+_saveNum+"RT")){
				_autoMakeOnOff._remainTime = es2data.Load<float>(_saveName+_saveNum+"RT");
			}

			// Example: 120 s remaining and 45.5 s away gives floor(74.5) = 74. Being away 200 s
			// gives 0.
			if(time < _autoMakeOnOff._remainTime){
				_autoMakeOnOff._remainTime = Mathf.Floor(_autoMakeOnOff._remainTime - time);
			}
			else{
				_autoMakeOnOff._remainTime = 0;
			}
			
			// A remaining time longer than the delay is discarded.
			if(_autoMakeOnOff._remainTime > _autoMakeOnOff._delayTime){
				_autoMakeOnOff._remainTime = 0;
			}
		}
	}
}
