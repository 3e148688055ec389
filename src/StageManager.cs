/*
 * Drives chapter selection, stage backgrounds and a timed special dungeon. Chapter buttons unlock
 * once three weapons and the warrior reach per-chapter levels; ClickStart or ClickStartDungen then
 * updates the shared generator fields and runs StageChange. The dungeon can be entered once per
 * seven-hour window: an enter time, an out time and the seconds left are kept in fields and saved
 * through ES2 under the "Save.txt?tag=" prefix. Save and Load run on SaveLoadData events, and
 * RenreviaSave and RenreviaLoad copy the same tags through a string dictionary.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StageManager : MonoBehaviour {

	/// <summary>
	/// Filled in Awake from the parent's equips; indexes 0 to 2 are the weapons checked for chapter
	/// unlocks, and index 3 gates the dungeon against _unlockPtLv.
	/// </summary>
	EquipWeapon[] _equipWeapon = new EquipWeapon[4];
	private BigNumber _bigNumber;
	private GameManager _gameManager;
	private Generator _generator;
	private PopUpManager _popUpManager;
	private AdManager _adManager;
	public WarriorUpgrade_Level _warriorUpgrade;
	public DungenTimer _dungenTimer;
	public RankingManager _rankingManager;

	public Animator _stageChangeAni;
	public Text _stageText;
	public GameObject[] _fires;	//0 = special, 1 = chap6
	public Sprite _specialBgFrontImages;
	public Sprite[] _specialBgBackImages;
	public string _specialEnterTime;
	public bool _todaySpecial;
	public float _specialTime;
	public float _specialRemainTime;
	public Sprite[] _chap01BgFrontImages;
	public Sprite[] _chap01BgBackImages;
	public Sprite[] _chap02BgFrontImages;
	public Sprite[] _chap02BgBackImages;
	public Sprite[] _chap03BgFrontImages;
	public Sprite[] _chap03BgBackImages;
	public Sprite[] _chap04BgFrontImages;
	public Sprite[] _chap04BgBackImages;
	public Sprite[] _chap05BgFrontImages;
	public Sprite[] _chap05BgBackImages;
	public Sprite[] _chap06BgFrontImages;
	public Sprite[] _chap06BgBackImages;
	public Sprite[] _chap07BgFrontImages;
	public Sprite[] _chap07BgBackImages;
	public GameObject _specialBgUp;
	public SpriteRenderer[] _bgFront;
	public SpriteRenderer _bgBack;
	public Text[] _chapterNameText;
	public int[] _unlockWarriorLv;
	public int[] _unlockWpLv;
	public int _unlockPtLv;
	public Sprite[] _unlockWpImage;
	public Sprite[] _unlockSdImage;
	public Sprite[] _unlockHmImage;
	public Sprite[] _chapterImage;
	/// <summary>
	/// Index into the per-chapter sprite arrays. It starts at 2 and cycles 2, 0, 1, 2 on each
	/// background change, so every chapter array needs at least three sprites.
	/// </summary>
	private int _dayTime = 2;
	/// <summary>
	/// "NULL" is the value used when no dungeon exit has been recorded; Load and RenreviaLoad
	/// restore this same sentinel.
	/// </summary>
	private string _specialOutTime = "NULL";
	private string _saveFileName = "Save.txt?tag=";
	private WaitForSeconds waitTime = new WaitForSeconds(3.0f);
	/// <summary>
	/// One-based chapter picked in the last unlocked popup, consumed later by ClickStart.
	/// </summary>
	private int _clickChapNum;
	public GameObject[] _chapMark;
	public GameObject _specialMark;
	public GameObject _bossBar;
	/// <summary>
	/// Zero-based index of the next chapter whose unlock is checked by CheckMapLevel, capped at 7
	/// and saved as "ChapNum".
	/// </summary>
	public int _chapNum = 0;

	void Awake () {
		this._bigNumber = transform.parent.GetComponent<BigNumber> ();
		
		this._gameManager = transform.parent.GetComponent<ParentComponent> ()._gameManager;
		this._generator = transform.parent.GetComponent<ParentComponent> ()._generator;
		this._popUpManager = transform.parent.GetComponent<ParentComponent> ()._popUpManager;
		this._adManager = transform.parent.GetComponent<ParentComponent>()._adManager;

		// Copies four equips, so ParentComponent._equips must have at least four entries.
		for (int i = 0; i < this._equipWeapon.Length; i++) {
			this._equipWeapon [i] = transform.parent.GetComponent<ParentComponent> ()._equips [i];
		}
	}

	void OnEnable () {
		BossTimer.StageBack += StageBack;
		
		SaveLoadData.TimeSaveEvent += Save;
		SaveLoadData.TimeLoadEvent += Load;
		SaveLoadData.PauseOnLoadEvent += Load;
		RenreViaManager.RenreviaSaveEvent += RenreviaSave;
		RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
	}

	void OnDisable () {
		BossTimer.StageBack -= StageBack;
		SaveLoadData.TimeSaveEvent -= Save;
		SaveLoadData.TimeLoadEvent -= Load;
		SaveLoadData.PauseOnLoadEvent -= Load;
		RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
	}

	public void ChangeStageBackground () {
		// The kill count is zero-based, so with stage 3 and 4 kills the label reads "3-5".
		int num = this._generator._curMonKillCount + 1;
		this._stageText.text = this._generator._curStage + "-" + num.ToString ();	//show stage

		this._fires [0].SetActive (false);
		this._fires [1].SetActive (false);

		// The dungeon uses one front sprite for every phase and only varies the back sprite by
		// _dayTime.
		if (this._generator._special == true) {
			RandomBackgroundTime (this._specialBgFrontImages, this._specialBgBackImages [this._dayTime]);
			this._specialBgUp.SetActive (true);
			this._fires [0].SetActive (true);
			this._dungenTimer.gameObject.SetActive (true);
		} else {
			this._specialBgUp.SetActive (false);
			switch(this._generator._curChapter) { 

			case 1:
				RandomBackgroundTime (this._chap01BgFrontImages[this._dayTime], this._chap01BgBackImages [this._dayTime]);
				// Chapter 1 shows fire 0 only when _dayTime is 1 or 2; chapter 6 always shows fire
				// 1.
				if (this._dayTime != 0)
					this._fires [0].SetActive (true);
				break;

			case 2:
				RandomBackgroundTime (this._chap02BgFrontImages[this._dayTime], this._chap02BgBackImages [this._dayTime]);
				break;

			case 3:
				RandomBackgroundTime (this._chap03BgFrontImages[this._dayTime], this._chap03BgBackImages [this._dayTime]);
				break;

			case 4:
				RandomBackgroundTime (this._chap04BgFrontImages[this._dayTime], this._chap04BgBackImages [this._dayTime]);
				break;
				
			case 5:
				RandomBackgroundTime (this._chap05BgFrontImages[this._dayTime], this._chap05BgBackImages [this._dayTime]);
				break;

			case 6:
				RandomBackgroundTime (this._chap06BgFrontImages[this._dayTime], this._chap06BgBackImages [this._dayTime]);
				this._fires [1].SetActive (true);
				break;

			case 7:
				RandomBackgroundTime (this._chap07BgFrontImages[this._dayTime], this._chap07BgBackImages [this._dayTime]);
				break;
			}
		}
		// The counter advances after the sprites are chosen, so the next change uses the next
		// phase.
		this._dayTime++;
		if (this._dayTime > 2) {
			this._dayTime = 0;
		}
	}

	void RandomBackgroundTime (Sprite frontSp, Sprite backSp) {
		for (int i = 0; i < this._bgFront.Length; i++) {
			this._bgFront [i].sprite = frontSp;
		}
		this._bgBack.sprite = backSp;
	}

	public void ClickChapterBtn (int chapNum) {
		// chapNum is one-based; all per-chapter arrays are indexed from zero.
		int i = chapNum - 1;
		//mark
		if (this._chapMark [i].activeInHierarchy == true) {
			this._chapMark [i].SetActive (false);
			CheckMark ();
		}
		
		int makeTearLvWp1 = this._equipWeapon [0]._maxMakeTearLevel;
		int makeTearLvWp2 = this._equipWeapon [1]._maxMakeTearLevel;
		int makeTearLvWp3 = this._equipWeapon [2]._maxMakeTearLevel;
		int warriorLv = this._warriorUpgrade._curLevel;
		int unlockNumber = 0;
		
		// Each of the three weapon checks uses the same required level. For example, with a
		// requirement of 5 and weapon levels 6, 5, 4, only two checks pass and the chapter stays
		// locked.
		if (this._unlockWpLv [i] <= makeTearLvWp1)
			unlockNumber++;
		if (this._unlockWpLv [i] <= makeTearLvWp2)
			unlockNumber++;
		if (this._unlockWpLv [i] <= makeTearLvWp3)
			unlockNumber++;
		if (this._unlockWarriorLv [i] <= warriorLv)
			unlockNumber++;
		
		// All four conditions must hold. Only then is _clickChapNum set, so a locked chapter
		// cannot be started.
		if (unlockNumber.Equals (4)) {
			this._popUpManager.StagePopUp (true, chapNum, this._chapterNameText [i].text, this._chapterImage [i]);
			this._clickChapNum = chapNum;
		} else {
			this._popUpManager.StagePopUp (false, chapNum, this._chapterNameText [i].text, this._chapterImage [i]);
			// The three weapon requirement boxes all show the same number; box 3 shows the warrior
			// level.
			for (int j = 0; j < 3; j++) {
				this._popUpManager._stageLockBoxText [j].text = this._unlockWpLv [i].ToString ();
			}
			this._popUpManager._stageLockBoxText [3].text = this._unlockWarriorLv [i].ToString ();			
			this._popUpManager._stageUnLockBoxImage [0].sprite = this._unlockWpImage [i];
			this._popUpManager._stageUnLockBoxImage [1].sprite = this._unlockSdImage [i];
			this._popUpManager._stageUnLockBoxImage [2].sprite = this._unlockHmImage [i];
		}
	}

	public void ClickStart () {
		// Leaving the dungeon records the exit time, so ClickDungenBtn can later deduct the time
		// spent outside from the seconds left. The method then falls through and switches chapter
		// even if it is the current one.
		if (this._generator._special == true) {
			this._specialOutTime = UnbiasedTime.Instance.Now ().ToString();
			ES2.Save<string> (this._specialOutTime, this._saveFileName + "SpOutT");
			
			this._dungenTimer.gameObject.SetActive (false);	
			this._generator._special = false;
			this._gameManager.MakeSpeedCalculate ();

		} else if (this._generator._curChapter == this._clickChapNum) {
			return;
		}

		// A chapter never played has a stored max stage of 0 and starts at stage 1.
		if (this._generator._chapterMaxStage [this._clickChapNum - 1] == 0) {
			this._generator._chapterMaxStage [this._clickChapNum - 1] = 1;
		}
		
		this._generator._curChapter = this._clickChapNum;
		this._generator._curStage = this._generator._chapterMaxStage [this._clickChapNum - 1];
		this._generator._curMonKillCount = this._generator._chapterMonCount [this._clickChapNum - 1];
		this._generator.CalculTotal ();
		StageChange ();
	}

	public void ClickDungenBtn () {
		if (this._specialMark.activeInHierarchy == true) {
			this._specialMark.SetActive (false);
			CheckMark ();
		}
		
		// Popup mode 0 means the equip at index 3 has not reached _unlockPtLv.
		if (this._unlockPtLv > this._equipWeapon [3]._maxMakeTearLevel) {
			this._popUpManager.SpecialStagePopUp (0, null);
		} else {
			if (this._generator._special) {
				this._popUpManager.SpecialStagePopUp (1, null);
				return;
			}
			if (this._todaySpecial) {
				this._popUpManager.SpecialStagePopUp (1, null);
			} else {
				// Seconds left from an earlier visit decay by the time since the exit. For
				// example, 600 s left with 200 s outside leaves 400 s and allows re-entry. At 0 or
				// below, the cooldown popup is shown instead.
				if (this._specialRemainTime > 0) {
					TimeSpan diffTime = UnbiasedTime.Instance.Now () - Convert.ToDateTime (this._specialOutTime);
					float sec = (float)diffTime.TotalSeconds;
					float leftSecond = this._specialRemainTime - sec;
					if (leftSecond > 0) {
						this._specialRemainTime = leftSecond;
						this._popUpManager.SpecialStagePopUp (1, null);
					} else {
						this._specialRemainTime = 0;
						this.NoEnterDungen ();
					}
				} else {
					this.NoEnterDungen ();
				}
			}
		}
	}

	/// <summary>
	/// Shows the wait until the seven-hour window from the last entry ends. For example, an entry
	/// 100 minutes ago gives 420 − 100 = 320, shown as "05:20 (Min)".
	/// </summary>
	void NoEnterDungen () {
		TimeSpan diffTime = UnbiasedTime.Instance.Now () - DateTime.Parse (this._specialEnterTime);
		float leftMinute = Mathf.Round ((float)diffTime.TotalMinutes);
		float time = 420 - leftMinute;
		float hour = Mathf.Floor (time / 60);
		float minute = time % 60;
		string timeTex = string.Format ("{0:D2}:{1:D2} (Min)", (int)hour, (int)minute);
		this._popUpManager.SpecialStagePopUp (2, timeTex);
	}



	public void ClickStartDungen () {
		if (this._generator._special == true) {
			return;
		}
		// Only the first entry of a window stamps the enter time and fills the timer. A re-entry
		// keeps the old enter time, so the seven-hour window is not restarted.
		if (this._todaySpecial == true) {
			this._specialEnterTime = UnbiasedTime.Instance.Now().ToString();
			ES2.Save<string> (this._specialEnterTime, this._saveFileName + "SpEnT");
			this._specialRemainTime = this._specialTime;
		}
		this._todaySpecial = false;

		this._generator._special = true;
		this._gameManager.MakeSpeedCalculate ();
		StageChange ();
	}

	void ReEnterDungen () {
		// The timer is refilled here because ClickStartDungen skips the refill once _todaySpecial
		// is false.
		this._specialRemainTime = this._specialTime;
		ClickStartDungen ();
	}

	public void EndDungen () {
		this._dungenTimer.gameObject.SetActive (false);
		StartCoroutine (EndDungenCoroutine ());
	}

	/// <summary>
	/// Shows the caution popup and waits three seconds before leaving the dungeon. The saved
	/// seconds left are forced to 0, so a reload cannot resume the run.
	/// </summary>
	IEnumerator EndDungenCoroutine () {
		this._specialRemainTime = 0.0f;
		this._popUpManager.CautionPopUp (6);
		yield return this.waitTime;
		
		this._specialOutTime = UnbiasedTime.Instance.Now ().ToString();
		ES2.Save<string> (this._specialOutTime, this._saveFileName + "SpOutT");
		
		this._dungenTimer.gameObject.SetActive (false);	
		this._generator._special = false;
		this._gameManager.MakeSpeedCalculate ();
		StageChange ();
		ES2.Save<float> (0.0f, this._saveFileName + "SpRT");
	}

	public void PassCheck () {
		// A paid re-entry costs 100 diamonds, and the new balance is saved at once. When diamonds
		// are short, the code shows caution popup 1 and calls main button 4.
		if (this._gameManager._diamond >= 100) {
			this._gameManager._diamond -= 100;
			this._gameManager._diamondText.text = this._bigNumber.ChangeBigNumber(this._gameManager._diamond);
			ES2.Save<double>(this._gameManager._diamond, this._saveFileName + "Dia");
			ReEnterDungen ();
		} else {
			this._popUpManager.CautionPopUp (1);
			this._gameManager.ClickMainBtn (4);
		}
	}

	/// <summary>
	/// Clears the shared mark flag 0 only when no chapter mark is active. _specialMark is not
	/// counted here.
	/// </summary>
	void CheckMark () {
		int markCount = 0;
		
		for (int i = 0; i < this._chapMark.Length; i++) {
			if (this._chapMark[i].activeInHierarchy == true)
				markCount ++;
		}

		if (markCount.Equals (0)) {
			this._gameManager._markOn [0] = false;
			this._gameManager.CheckMark ();
		}
	}

	public void CheckPetMapLevel () {
		// The test is equality, so the dungeon mark appears only when the level is exactly the
		// required one.
		if (this._unlockPtLv == this._equipWeapon [3]._maxMakeTearLevel) {
			this._gameManager._markOn [0] = true;
			this._gameManager.CheckMark ();
			this._specialMark.SetActive (true);
		}
	}

	public void CheckMapLevel () {
		// Checks only one chapter per call. For example, with _chapNum 0 and all four requirements
		// met, it becomes 1 and _chapMark[0] is shown. Reaching further chapters needs repeated
		// calls.
		if (this._chapNum < 7) {
			int makeTearLvWp1 = this._equipWeapon [0]._maxMakeTearLevel;
			int makeTearLvWp2 = this._equipWeapon [1]._maxMakeTearLevel;
			int makeTearLvWp3 = this._equipWeapon [2]._maxMakeTearLevel;
			int warriorLv = this._warriorUpgrade._curLevel;


			int unlockNumber = 0;
			
			if (this._unlockWpLv [this._chapNum] <= makeTearLvWp1)
				unlockNumber++;
			if (this._unlockWpLv [this._chapNum] <= makeTearLvWp2)
				unlockNumber++;
			if (this._unlockWpLv [this._chapNum] <= makeTearLvWp3)
				unlockNumber++;
			if (this._unlockWarriorLv [this._chapNum] <= warriorLv)
				unlockNumber++;
			
			if (unlockNumber.Equals (4)) {
				this._chapNum++;
				if(this._chapNum > 7){
					this._chapNum = 7;
				}else {
					this._gameManager._markOn [0] = true;
					this._gameManager.CheckMark ();
					this._chapMark [this._chapNum - 1].SetActive (true);
				}
				ES2.Save<int> (this._chapNum, this._saveFileName + "ChapNum");
			}
		}

	}

	public void StageSuccess () {
		this._stageChangeAni.gameObject.SetActive (true);
		this._stageChangeAni.SetTrigger ("SuccessRegen");
		//Ranking
		this._rankingManager.RankingMyRecord ();
		this._rankingManager.CheckMyRankingScore ();
	}



	void StageBack () {
		this._popUpManager.CautionPopUp (4);
		this._stageChangeAni.gameObject.SetActive (true);
		this._stageChangeAni.SetTrigger ("FailRegen");
	}

	void StageChange () {
		// Hides every active stork and the boss bar before the generator recounts monsters and the
		// change animation plays.
		for (int i = 0; i < this._adManager._stork.Length; i++) {
			if(this._adManager._stork[i].activeInHierarchy){
				this._adManager._stork[i].SetActive (false);
			}
		}
		if (this._bossBar.activeInHierarchy == true) {
			this._bossBar.SetActive (false);
		}
		
		this._generator.CheckMonsterCount ();
		this._stageChangeAni.gameObject.SetActive (true);
		this._stageChangeAni.SetTrigger ("ChangeRegen");
	}

	void Save () {
		ES2.Save<float>(this._specialRemainTime, this._saveFileName + "SpRT");
		
		// While the dungeon is running, the save time is stored as the exit time, so time spent
		// away is deducted after a restart.
		if(this._generator._special == true){
			ES2.Save<string>(UnbiasedTime.Instance.Now ().ToString(), this._saveFileName + "SpOutT");
		}else{
			ES2.Save<string>(this._specialOutTime, this._saveFileName + "SpOutT");
		}
	}

	void Load (ES2Data es2data, float time) {
		if (es2data.TagExists ("ChapNum")) {
			this._chapNum = es2data.Load<int>("ChapNum");
		}
		if (es2data.TagExists("SpEnT")) {
			this._specialEnterTime = es2data.Load<string> ("SpEnT");
			// More than seven hours since the last entry opens a new window with a full timer and
			// no exit time. Without a saved "SpEnT", none of the dungeon fields are touched.
			if ((UnbiasedTime.Instance.Now () - Convert.ToDateTime (this._specialEnterTime)).TotalHours > 7) {
				this._todaySpecial = true;
				this._specialRemainTime = this._specialTime;
				this._specialOutTime = "NULL";
			} else {
				this._todaySpecial = false;
				
				if (es2data.TagExists ("SpRT")) {
					this._specialRemainTime = es2data.Load<float> ("SpRT");
				}
				if (es2data.TagExists ("SpOutT")) {
					this._specialOutTime = es2data.Load<string> ("SpOutT");
				}
				if (this._generator._special == true) {
					// time is the offline duration passed in by the event. If it exceeds the
					// seconds left, the dungeon ends and the stage changes. Otherwise the timer
					// object is switched off and on so its enable handling runs again with the
					// reduced value.
					float sec = this._specialRemainTime - time;
					if (sec > 0) {		
						this._specialRemainTime = sec;
						this._dungenTimer.gameObject.SetActive (false);	
						this._dungenTimer.gameObject.SetActive (true);
					} else {
						this._specialRemainTime = 0;						
						this._generator._special = false;
						this._gameManager.MakeSpeedCalculate ();
						this._dungenTimer.gameObject.SetActive (false);	
						StageChange ();
					}
				}
			}
		}
	}



	/// <summary>
	/// Only tags already in the save store are copied, but the values come from the current fields.
	/// Dictionary.Add throws if the key is already present.
	/// </summary>
	void RenreviaSave (ES2Data es2data, System.Collections.Generic.Dictionary<string, string> dic) {
		if (es2data.TagExists("ChapNum")) {
			dic.Add ("ChapNum", this._chapNum.ToString()); 
		}
		if (es2data.TagExists("SpEnT")) {
			dic.Add ("SpEnT", this._specialEnterTime); 
		}
		if (es2data.TagExists("SpOutT")) {
			dic.Add ("SpOutT", this._specialOutTime); 
		}
		if (es2data.TagExists("SpRT")) {
			dic.Add ("SpRT", this._specialRemainTime.ToString()); 
		}
	}

	/// <summary>
	/// Writes values straight to the ES2 store without touching the fields; they take effect on the
	/// next Load. A null exit time is stored as "NULL".
	/// </summary>
	void RenreviaLoad (System.Collections.Generic.Dictionary<string, string> dic) {
		if (dic.ContainsKey("ChapNum")) {
			ES2.Save<int> (int.Parse (dic ["ChapNum"].ToString()), this._saveFileName + "ChapNum");
		}
		if (dic.ContainsKey("SpEnT")) {
			ES2.Save<string> (dic ["SpEnT"], this._saveFileName + "SpEnT");
		}
		if (dic.ContainsKey("SpRT")) {
			ES2.Save<float> (float.Parse (dic ["SpRT"].ToString()), this._saveFileName + "SpRT");
		}
		if (dic.ContainsKey("SpOutT")) {
			if (dic ["SpOutT"] != null) {
				ES2.Save<string> (dic ["SpOutT"], this._saveFileName + "SpOutT");
			} else {
				ES2.Save<string> ("NULL", this._saveFileName + "SpOutT");
			}
		}
	}
}
