/*
 * Coin-paid attack-speed upgrade. A purchase deducts coins, raises the level, refreshes the
 * labels, applies the new rate and saves, with the price growing as 10 × 1.49^level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_AttackSpeed : WarriorUpgrade_MakeFastRatePlus{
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
		// Example: level 0 costs 10, level 1 costs round(14.9) = 15, and level 2 costs round(22.2)
		// = 22.
		double calculNum = Math.Pow(1.49, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		// The rate is assigned rather than added, so repeated calls at one level give the same
		// value. Load calls skip the recalculation.
		_playerState._attackSpeedRate[0] = _calculNumFloat * _curLevel;
		if(!load){
			_playerState.AttackSpeedCalculate();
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
}
