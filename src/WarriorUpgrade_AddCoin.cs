/*
 * Coin-gain upgrade. Upgrade sets the first coin-rate slot to _calculNum times the level, for
 * example 5 × 4 = 20. On a purchase it also has the generator recompute monster coins.
 */
using UnityEngine;

public class WarriorUpgrade_AddCoin : WarriorUpgrade_MakeBonus{
	protected Generator _generator;
	
	protected override void Awake(){
		base.Awake();
		_generator = transform.root.GetComponent<ParentComponent>()._generator;
	}
	
	protected override void Upgrade(bool load){
		_gameManager._getCoinRate[0] = _calculNum * _curLevel;
		
		if(!load){
			_generator.MonsterCoinCalculate();	
		}		
	}
}
