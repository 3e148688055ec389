/*
 * Price is 10 × 1.43^level. Upgrade sets the weapon state's upgrade bonus to the level and
 * recomputes totals on a purchase.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_Magic : WarriorUpgrade_MakeMax{
	protected override void PriceCalculate(){
		double calculNum = Math.Pow(1.43, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		_playerWpState._upGradeBonus = _curLevel;
		if(!load){
			_playerWpState.TotalValue();
		}
	}
}
