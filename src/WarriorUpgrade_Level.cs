/*
 * Main coin-paid level upgrade, priced at 10 × 1.07^level. Every 25 levels a free bonus can be
 * claimed; it raises _curRoot, and power is level × 2^root. A bar tracks progress toward the next
 * bonus. Each level is written into every weapon state, and levels 25, 50, 75 and 100 open the
 * four mode upgrades. Level and root are saved locally and copied into a dictionary for backup. A
 * purchase also reports the level to a Google Play Games leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GooglePlayGames;

public class WarriorUpgrade_Level : WarriorUpgrade_MakeMax {
	public StageManager _stageManager;
	public PlayerWpState[] _playerWp;
	public WarriorUpgrade_CrazyMode[] _modes;
	public GameObject _bonusBtn;
	public Image _bonusProgressBar;
	/// <summary>
	/// Number of bonuses claimed. A bonus is pending while floor(level / 25) exceeds this value.
	/// </summary>
	public int _curRoot = 0;
	
	protected override void CheckMaxLevel(){
		if(_curLevel >= _maxLevel){
			// Integer division happens before Floor, so level 49 gives 1 and level 50 gives 2.
			if(Mathf.Floor(_curLevel / 25) > _curRoot){
				_bonusBtn.SetActive(true);
			}
			_priceText.text = "Max";
			_nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
			_curInfoText.enabled = _buyBtn.interactable = false;
		}
		else{
			PriceCalculate();
			_priceText.text = _bigNumber.ChangeBigNumber(_price);
			_curInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
			// While a bonus is pending, the next value previews the claim instead of the next
			// level. For example, level 50 at root 1 shows 100 now and 200 next.
			if(Mathf.Floor(_curLevel / 25) > _curRoot){
				_bonusBtn.SetActive(true);
				_nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot+1));
			}
			else{
				_nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel+1, _curRoot));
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
			CheckAchieve(_curLevel);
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
		// Example: level 10 gives round(10 × 1.967) = 20.
		_price = Math.Round(10*(Math.Pow(1.07,_curLevel)));
	}

	/// <summary>
	/// Doubles with each claimed bonus: level 30 at root 1 gives 60.
	/// </summary>
	public virtual double EquipPowerCalculate(int lv, int root){
		double calculNum = lv * Math.Pow(2,root);
		return calculNum;
	}
	
	/// <summary>
	/// Labels are refreshed after the root changes so the preview moves on. Then each weapon state
	/// recomputes its root and total values.
	/// </summary>
	public virtual void ClickBonus(){
		if(_fxObjPool != null){
			_fxObjPool.ShowFx(_upGradeTr);
		}
		_soundManager._popUp.PlaySound();

		_curRoot++;
		_bonusProgressBar.fillAmount = 0;
		_bonusBtn.SetActive(false);
		Save();

		CheckMaxLevel();
		for(int j = 0 ; j < _playerWp.Length ; j++){
			_playerWp[j].RootValue();
			_playerWp[j].TotalValue();
		}
	}
	
	protected override void Upgrade(bool load){
		if(_curRoot > 0){
			// Each level fills 4%, so 25 levels after the last claim fill the bar. For example,
			// level 30 at root 1 gives 0.2.
			_bonusProgressBar.fillAmount = 0.04f * (_curLevel - (_curRoot * 25));
		}
		else{
			_bonusProgressBar.fillAmount = 0.04f * _curLevel;
		}

		PowerRootUpgrade(load);

		_stageManager.CheckMapLevel();

		// Only purchases open modes. HideBtsCheck opens a mode only while that mode's level is
		// still 0.
		if(!load){
			if(_curLevel >= 100){
				HideBtsCheck(3);
			}
			if(_curLevel >= 75){
				HideBtsCheck(2);
			}
			if(_curLevel >= 50){
				HideBtsCheck(1);
			}
			if(_curLevel >= 25){
				HideBtsCheck(0);
			}
		}
	}

	void HideBtsCheck(int num){
		if(_modes[num]._curLevel.Equals(0)){
			_modes[num].CheckOpen();
		}
	}

	protected virtual void PowerRootUpgrade(bool load){
		for(int j = 0 ; j < _playerWp.Length ; j++){
			_playerWp[j]._warriorBonus[_saveNum] = _curLevel;
			if(!load){
				_playerWp[j].RootValue();
				_playerWp[j].TotalValue();
			}
		}
	}

	void CheckAchieve(int level){
		if (Social.localUser.authenticated){
			GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(level, "LEADERBOARD_ID_PLACEHOLDER", null);			
		}
	}

	protected override void Save(){
		base.Save();
		ES2.Save(_curRoot,_saveFileName+_saveName+_saveNum+"Root");
	}
	protected override void Load(ES2Data es2data){
		// Without a saved level, only the default labels are shown and Upgrade is not applied.
		if(es2data.TagExists(_saveName+_saveNum)){
			_curLevel = es2data.Load<int>(_saveName+_saveNum);
			_curLevelText.text = _curLevel.ToString();

			if(es2data.TagExists(_saveName+_saveNum+"Root")){
				_curRoot = es2data.Load<int>(_saveName+_saveNum+"Root");
			}
			CheckMaxLevel();
			Upgrade(true);
		}
		else{
			_curLevelText.text = _curLevel.ToString();
			CheckMaxLevel();
		}
	}

	protected override void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic){
		// Adds nothing when no level is saved. Dictionary.Add throws if these keys are already
		// present.
		if(es2data.TagExists(_saveName+_saveNum)){
			dic.Add(_saveName+_saveNum, _curLevel.ToString());
			dic.Add(_saveName+_saveNum+"Root", _curRoot.ToString());
		}
	}

	protected override void RenreviaLoad(Dictionary<string, string> dic){
		
		// Both keys must be present and hold integers, because the indexer and int.Parse throw
		// otherwise.
		if (dic.ContainsKey (_saveName + _saveNum)) {
			ES2.Save (int.Parse (dic [_saveName + _saveNum].ToString ()), _saveFileName + _saveName + _saveNum);
			ES2.Save (int.Parse (dic [_saveName + _saveNum + "Root"].ToString ()), _saveFileName + _saveName + _saveNum + "Root");
		}
	}

	public void BuyShopPack(){
		// Raises lower levels to 800 with root 32. Since 800 / 25 = 32, no bonus is left pending
		// and the bar starts empty. Higher levels keep their values but are still saved.
		if(_curLevel <= 800){
			_curLevel = 800;
			_curRoot = 32;
			_curLevelText.text = _curLevel.ToString();

			_price = Math.Round(10*(Math.Pow(1.07,_curLevel)));
			_priceText.text = _bigNumber.ChangeBigNumber(_price);
			_curInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel, _curRoot));
			_nextInfoText.text = _bigNumber.ChangeBigNumber(EquipPowerCalculate(_curLevel + 1, _curRoot));

			_bonusProgressBar.fillAmount = 0;

			if(_bonusBtn.activeInHierarchy){
				_bonusBtn.SetActive(false);
			}

			for(int j = 0 ; j < _playerWp.Length ; j++){
				_playerWp[j].RootValue();
				_playerWp[j].TotalValue();
			}

			for(int n = 0 ; n < 4 ; n++){
				HideBtsCheck(n);
			}
			CheckAchieve(_curLevel);			
		}

		for(int i = 0 ; i < 4 ; i++){
			_stageManager.CheckMapLevel();
		}

		Save();
	}
}
