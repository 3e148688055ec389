/*
 * The price is fixed at 2000. Upgrade sets the master speed to 15 × level, for example 30 at
 * level 2. On a purchase it then recomputes attack, move and make speed.
 */
using UnityEngine;

public class WarriorUpgrade_GameSpeed : WarriorUpgrade_MakeBonus{
	protected override void PriceCalculate(){
		_price = 2000;
	}
	
	protected override void Upgrade(bool load){
		_playerState._masterSpeed = 15 * _curLevel;
		if(!load){
			_playerState.AttackSpeedCalculate();
			_playerState.MoveSpeedCalculate();
			_gameManager.MakeSpeedCalculate();
		}
	}
}
