/*
 * Diamond-paid variant of the level upgrade. Power per level is ten times the base value, and a
 * purchase updates only the progress bar and the weapon bonuses. It skips the leaderboard report,
 * the map check and the mode unlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WarriorUpgrade_LvFast : WarriorUpgrade_Level {
	public override void CheckPrice(){
		if (_gameManager._diamond >= _price){
			_soundManager._upgrade.PlaySound();

			if(_fxObjPool != null){
				_fxObjPool.ShowFx(_upGradeTr);
			}

			_gameManager._diamond -= _price;
			_gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);

			_curLevel++;
			_curLevelText.text = _curLevel.ToString();

			CheckMaxLevel();
			Upgrade(false);

			_checkPriceColor.CheckColor(_checkPriceColor._buyColor,_checkPriceColor._notBuyColor);
			Save();
		}		
		else{
			_popUpManager.CautionPopUp(1);
		}
	}

	protected override void PriceCalculate(){
		// Example: level 0 costs 5 and level 10 costs 55. From level 19 on, the price stays at
		// 100.
		_price = 5 * (_curLevel+1);
		if(_price > 100){
			_price = 100;
		}
	}

	public override double EquipPowerCalculate(int lv, int root){
		double calculNum = 10 * lv * Math.Pow(2,root);
		return calculNum;
	}

	protected override void PowerRootUpgrade(bool load){
		for(int j = 0 ; j < _playerWp.Length ; j++){
			// Stores ten per level and, outside loading, recomputes only totals, not root values.
			_playerWp[j]._warriorBonus[_saveNum] = _curLevel * 10;
			if(!load){
				_playerWp[j].TotalValue();
			}
		}
	}

	protected override void Upgrade(bool load){
		if(_curRoot > 0){
			_bonusProgressBar.fillAmount = 0.04f * (_curLevel - (_curRoot * 25));
		}
		else{
			_bonusProgressBar.fillAmount = 0.04f * _curLevel;
		}

		PowerRootUpgrade(load);
	}
	
	protected override void CheckColor(Color buyColor, Color notBuyColor){
		if(_buyBtnImage != null){
			if(_gameManager._diamond >= _price){
				_buyBtnImage.color = buyColor;
			}
			else{
				_buyBtnImage.color = notBuyColor;
			}
		}
	}
}
