/*
 * Critical-rate upgrade priced at 10 × 1.455^level. Upgrade sets the first critical-rate slot to
 * 50 plus the level and triggers no recalculation.
 */
using System;

public class WarriorUpgrade_CriRate : WarriorUpgrade_MakeTime {
	protected override void CheckMaxLevel(){
		if(_curLevel.Equals(_maxLevel)){
			_priceText.text = "Max";
			_nextInfoText.text = String.Format("{0:0.#}",(_initDataFloat + (_curLevel * _calculNumFloat)));
			_curInfoText.enabled = _buyBtn.interactable = false;
		}
		else{
			PriceCalculate();
			_priceText.text = _bigNumber.ChangeBigNumber(_price);
			
			// Values count from level 0: init 1 and step 0.5 at level 2 show 2 now and 2.5 next.
			_curInfoText.text = String.Format("{0:0.#}",(_initDataFloat + (_curLevel * _calculNumFloat)));
			_nextInfoText.text = String.Format("{0:0.#}",(_initDataFloat + ((_curLevel+1) * _calculNumFloat)));
		}
		
	}
	
	protected override void PriceCalculate(){
		double calculNum = Math.Pow(1.455, _curLevel);
		_price = Math.Round(10 * calculNum);
	}
	
	protected override void Upgrade(bool load){
		_playerState._criticalRate[0] = 50 + _curLevel;
	}
}
