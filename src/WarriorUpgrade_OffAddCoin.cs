/*
 * Computes an offline coin reward. The first computation, triggered after the news pop-up, uses
 * the time recorded at startup. Later pause loads use the pause time. ClickGet credits the reward
 * and doubles it for the ad choice.
 */
using UnityEngine;
using System;

public class WarriorUpgrade_OffAddCoin : WarriorUpgrade_AddCoin{
	StageManager _stageManager;
	
	float _firstTime;
	float _pasueTime;
	double _totalCoin;
	/// <summary>
	/// True until the first reward computation. It selects the startup time over the pause time.
	/// </summary>
	bool _first = true;

	protected override void Awake(){
		base.Awake();
		_stageManager = transform.root.GetComponent<ParentComponent>()._stageManager;
	}
	
	
	protected override void OnEnable (){
		base.OnEnable();
		SaveLoadData.TimeLoadEvent += new SaveLoadData.LoadTimeEventHandler(TimeLoad);
		SaveLoadData.PauseOnLoadEvent += new SaveLoadData.LoadTimeEventHandler(PauseTimeLoad);
	}

	protected override void OnDisable (){
		base.OnDisable();
		SaveLoadData.TimeLoadEvent -= new SaveLoadData.LoadTimeEventHandler(TimeLoad);
		SaveLoadData.PauseOnLoadEvent -= new SaveLoadData.LoadTimeEventHandler(PauseTimeLoad);
	}
	
	protected override void Upgrade(bool load){
		float totalTime = 0;

		if(_first){
			totalTime = _firstTime;
			_first = false;
		}
		else{
			totalTime = _pasueTime;
		}

		// A reward needs more than one minute away and is capped at 1440 minutes.
		if(load && totalTime > 60){
			
			float totalMinute = totalTime / 60;
			
			if(totalMinute > 1440){
				totalMinute = 1440;				
			}
			
			int pageNum = 0;
			int chapNum = _stageManager._chapNum;
			
			// Sums 1 through chapNum − 1. Chapter 3 gives 3, so 10 stages in chapter 3 make a map
			// number of 300 + 30 = 330.
			for(int i=1 ; i < chapNum ; i++){
				pageNum += i;
			}
			
			int curMapNum = (100 * pageNum) + (chapNum * _generator._chapterMaxStage[chapNum - 1]);
			
			double calculate = Math.Pow(1.048, curMapNum - 1);
			double monsterGetRate = Math.Round(30 * calculate * chapNum);
			
			monsterGetRate = Math.Round(monsterGetRate * (1 + (0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1] + _gameManager._rewardCoin))));
			
			// Example: 120 minutes at a rate of 100 and level 2 gives 120 × 100 × 0.15 × 1.2 × 3 =
			// 6480.
			_totalCoin = totalMinute * monsterGetRate * 0.15 * (1+(0.1 * _curLevel));			
			_totalCoin = _totalCoin * 3;			
			_totalCoin = Math.Round(_totalCoin);
			// _first is already false at this point, so every call that reaches this line shows
			// the pop-up.
			if(!_first){
				_popUpManager.OffLineRewardPopUp(_bigNumber.ChangeBigNumber(_totalCoin));
			}			
		}
	}

	public void ClickGet(bool ad){
		int num = 0;
		
		if(ad){
			_gameManager._coin += _totalCoin * 2;
			num = 5;
		}
		else{
			_gameManager._coin += _totalCoin;
			num = 3;
		}

		_gameManager.StartItemMoveAniCoroutine(num, _gameManager._boxCoinPrefab[_gameManager._PrefabNum], _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
	}
	
	/// <summary>
	/// Reads only the level. No reward is computed here.
	/// </summary>
	protected override void Load(ES2Data es2data){
		if(es2data.TagExists(_saveName+_saveNum)){
			_curLevel = es2data.Load<int>(_saveName+_saveNum);
		}		
		_curLevelText.text = _curLevel.ToString();
		CheckMaxLevel();
	}

	void TimeLoad(ES2Data es2data, float time){
		_firstTime = time;
	}

	void PauseTimeLoad(ES2Data es2data, float time){
		if(!_first){
			_pasueTime = time;
			Upgrade(true);
		}		
	}

	public void NewsPopUpEnd(){
		if(_first){
			Invoke("ShowPopUp", 1.0f);
		}
	}

	void ShowPopUp(){
		Upgrade(true);
	}
}
