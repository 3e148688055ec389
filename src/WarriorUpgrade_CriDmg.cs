/*
 * Price is 10 × 1.46^level. Upgrade sets critical damage to 50 plus the level, for example 55 at
 * level 5.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_CriDmg : WarriorUpgrade_MakeMax{
	protected override void PriceCalculate(){
		double calculNum = Math.Pow(1.46, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		_playerState._criticalDamage = 50 + _curLevel;
		if(!load){
			_playerWpState.TotalValue();
		}
	}
}
