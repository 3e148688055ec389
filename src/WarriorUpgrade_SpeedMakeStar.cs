/*
 * Sells a booster for 50 diamonds. A purchase locks the button, spawns 20 items over about two
 * seconds, and runs a countdown once per second that shows mm:ss until the button unlocks and
 * shows the price again. The remaining seconds live in _delayTime. Save writes that value out. The
 * time-load handlers read it back and subtract the time that passed while the game was closed or
 * paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class WarriorUpgrade_SpeedMakeStar : WarriorUpgrade{
	public EquipStar _equipStar;

	/// <summary>
	/// Seconds left on the lock. The countdown coroutine reads this field on every tick, so setting
	/// it elsewhere changes a running timer.
	/// </summary>
	protected float _delayTime;
	/// <summary>
	/// One hour in seconds, copied into _delayTime on every purchase.
	/// </summary>
	protected float _oriDelayTime = 3600.0f;

	public GameObject _lockBtn;
	public Text _timerText;

	/// <summary>
	/// Cached so the coroutines do not create a new wait object at each step.
	/// </summary>
	WaitForSeconds makeStarTime = new WaitForSeconds(0.1f);
	WaitForSeconds timerTime = new WaitForSeconds(1f);
	
	protected override void OnEnable (){
		SaveLoadData.TimeLoadEvent += new SaveLoadData.LoadTimeEventHandler(TimeLoad);
		SaveLoadData.TimeSaveEvent += new SaveLoadData.SaveEventHandler(Save);
		SaveLoadData.PauseOnLoadEvent += new SaveLoadData.LoadTimeEventHandler(PauseOnLoad);
		CheckPriceColor.CheckPriceColorEvent += new CheckPriceColor.ColorEventHandler(CheckColor);
	}

	protected override void OnDisable (){
		SaveLoadData.TimeLoadEvent -= new SaveLoadData.LoadTimeEventHandler(TimeLoad);
		SaveLoadData.TimeSaveEvent -= new SaveLoadData.SaveEventHandler(Save);
		SaveLoadData.PauseOnLoadEvent -= new SaveLoadData.LoadTimeEventHandler(PauseOnLoad);
		CheckPriceColor.CheckPriceColorEvent -= new CheckPriceColor.ColorEventHandler(CheckColor);
	}

	/// <summary>
	/// The diamond price, used by CheckPrice and by the label shown once the lock ends.
	/// </summary>
	protected void Start(){
		_price = 50;
	}

	public override void CheckPrice(){
		if (_gameManager._diamond >= _price){
			_soundManager._upgrade.PlaySound();

			if(_fxObjPool != null){
				_fxObjPool.ShowFx(_upGradeTr);
			}

			_gameManager._diamond -= _price;
			_gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);

			Upgrade(false);

			_checkPriceColor.CheckColor(_checkPriceColor._buyColor,_checkPriceColor._notBuyColor);

			ES2.Save(_gameManager._diamond,_saveFileName+"Dia");
			Save();
		}
		else{
			_popUpManager.CautionPopUp(1);
		}
	}
	
	/// <summary>
	/// No level is raised here. Each purchase restarts the full hour and starts both coroutines.
	/// </summary>
	protected override void Upgrade(bool load){

		_gameManager.ClickBackBtn();
		_lockBtn.SetActive(true);
		_delayTime = _oriDelayTime;

		StartCoroutine(MakeStarCoroutine());
		StartCoroutine(TimerCountCoroutine());
	}
	
	IEnumerator MakeStarCoroutine(){
		// Twenty spawns 0.1 s apart, each for the current tab.
		for(int i = 0 ; i < 20 ; i++){
			yield return makeStarTime;
			_equipStar.CreateDefultEquip(_gameManager._curTap,0);
		}
	}
	
	IEnumerator TimerCountCoroutine(){
		while (true) {

			// Example: 3599 s splits into 59 and 59 and shows 59:59. The first tick after a
			// purchase shows 60:00.
			float minutes = Mathf.Floor(_delayTime / 60);
			float seconds = _delayTime % 60;

			_timerText.text = string.Format("{0:D2}:{1:D2}", (int)minutes, (int)seconds);
			yield return timerTime;
			// The decrement comes after the wait, so the loop ends one tick after 00:00 is shown,
			// when the value reaches -1, and then clamps it to zero.
			_delayTime--;
			if(_delayTime < 0){
				_delayTime = 0;
				_lockBtn.SetActive(false);
				_timerText.text = _price.ToString();
				
				_checkPriceColor.CheckColor(_checkPriceColor._buyColor,_checkPriceColor._notBuyColor);
				
				yield break;
			}

		}
	}
	protected override void Save(){
		ES2.Save(_delayTime,_saveFileName+_saveName+_saveNum);
	}
	/// <summary>
	/// Left empty because the saved timer is read through TimeLoad and PauseOnLoad.
	/// </summary>
	protected override  void Load(ES2Data es2data){}
	
	protected void TimeLoad(ES2Data es2data, float time){
		LoadCommon(es2data, time, false);
	}

	protected void PauseOnLoad(ES2Data es2data, float time){
		LoadCommon(es2data, time, true);
	}

	/// <summary>
	/// Example: 1800 s saved and 600 s elapsed leaves 1200, so the button stays locked and a new
	/// countdown starts at 20:00. With pauseLoad set, no coroutine is started, and a countdown that
	/// is already running reads the updated field.
	/// </summary>
	protected void LoadCommon(ES2Data es2data, float time, bool pauseLoad){
		if(es2data.TagExists(_saveName+_saveNum)){
			_delayTime = es2data.Load<float>(_saveName+_saveNum);
			_delayTime = _delayTime - time;

			if(_delayTime > 0){
				_lockBtn.SetActive(true);
				if(!pauseLoad){
					StartCoroutine(TimerCountCoroutine());
				}
			}
			else{
				_delayTime = 0;
				_lockBtn.SetActive(false);
				_timerText.text = _price.ToString();
			}
		}
	}
	/// <summary>
	/// A running countdown reaches -1 on its next tick and ends.
	/// </summary>
	public void Cheat(){
		_delayTime = 0;
		_lockBtn.SetActive(false);
		_timerText.text = _price.ToString();
	}
}
