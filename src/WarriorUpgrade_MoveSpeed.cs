/*
 * Inherits the coin purchase and color check of the attack-speed upgrade. The price grows as 10 ×
 * 1.51^level, and the level sets the first move-speed slot.
 */
using System;

public class WarriorUpgrade_MoveSpeed : WarriorUpgrade_AttackSpeed{
	protected override void PriceCalculate(){
		double calculNum = Math.Pow(1.51, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		_playerState._moveSpeedRate[0] = _calculNumFloat * _curLevel;
		if(!load){
			_playerState.MoveSpeedCalculate();
		}
	}
}
