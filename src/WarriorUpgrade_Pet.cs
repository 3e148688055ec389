/*
 * Price is 250 × level. The level sets how many pets can be placed and an upgrade bonus of 100 ×
 * (level − 1), for example 200 at level 3.
 */
using UnityEngine;

public class WarriorUpgrade_Pet : WarriorUpgrade_Int{
	public EquipPet _equipPet;
	
	
	protected override void PriceCalculate(){
		_price = 250*_curLevel;
	}
	
	protected override void Upgrade(bool load){
		_equipPet._maxPutPetNum = _curLevel;
		_equipPet.CheckFieldLevel(false);
		_playerWpState._upGradeBonus = 100*(_curLevel-1);
		if(!load){
			_playerWpState.TotalValue();
		}
	}
}
