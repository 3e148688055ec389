/*
 * Loads and saves progress through Easy Save 2 and keeps an encrypted copy of the leaderboard-side
 * JSON as a fallback. Start either restores that copy through _renreViaManager or raises the four
 * load events in a fixed order, followed by the offline-time event. Only a normal load starts the
 * five-minute autosave loop. Pause, resume and quit write or reread the end time so listeners can
 * reward time away, and _del stops all saving once DeleteAll has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaveLoadData : MonoBehaviour {

	public delegate void LoadEventHandler(ES2Data es2data);
	public static event LoadEventHandler LoadEventUpgrade;
	public static event LoadEventHandler LoadEventArtifact;
	public static event LoadEventHandler LoadEventEquip;
	public static event LoadEventHandler LoadEventManager;

	public delegate void LoadTimeEventHandler(ES2Data es2data, float time);
	public static event LoadTimeEventHandler TimeLoadEvent;

	public delegate void SaveEventHandler();
	public static event SaveEventHandler TimeSaveEvent;

	public static event SaveEventHandler CoroutineSaveEvent;

	public static event LoadTimeEventHandler PauseOnLoadEvent;

	public bool _del;
	public bool _renreviaLoading = false;
	public int _savePopUpNum = 0;

	public RenreViaManager _renreViaManager;
	OptionManager _optionManager;
	PopUpManager _popUpManager;

	ES2Data _es2data;

	string _saveName = "Save.txt";
	string _saveTagName = "Save.txt?tag=";

	string _extraSaveFileName01 = "ExtraSave01.txt";

	bool _start = true;

	readonly string _passWord = "ENCRYPTION_PASSWORD_PLACEHOLDER";

	WaitForSeconds saveTime = new WaitForSeconds(300f);
	
	void Awake () {
		_optionManager = transform.parent.GetComponent<ParentComponent>()._optionManager;
		_popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
	}

	void OnEnable() {
		RenreViaManager.RenreviaSaveEvent += RenreviaSave;
		RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
	}

	void OnDisable() {
		RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
	}

	void Start() {
		_es2data = ES2.LoadAll(_saveName);

		// A Save flag of 1, a missing MMTLv0 tag or an MMTLv0 below 2 each restore from the
		// encrypted backup instead of the save file; the flag is cleared first so that restore
		// happens once. With no Save key at all, the file loads normally.
		if (PlayerPrefs.HasKey("Save")) {
			if (PlayerPrefs.GetInt("Save") == 1) {
				PlayerPrefs.SetInt("Save",0);
				ResetData();
			} else if(!_es2data.TagExists("MMTLv0")) {
				ResetData();
			} else {
				if(_es2data.Load<int>("MMTLv0")<2) {
					ResetData();
				} else {
					Load();
					StartCoroutine(CoroutineTimeSave());
				}
			}	
		} else {
			Load();
			StartCoroutine(CoroutineTimeSave());
		}
	}

	/// <summary>
	/// Reverses OnApplicationQuit: reads the raw backup, decrypts it with the same password and
	/// passes the JSON text to _renreViaManager.
	/// </summary>
	void ResetData() {
		byte[] rawData = ES2.LoadRaw(_extraSaveFileName01);
		string decodeStr = easy.Crypto.decrypt(rawData, _passWord);	// 복호화
		_renreViaManager.JsonLoad(decodeStr);
	}

    IEnumerator CoroutineTimeSave() 
	{
		while (true) 
		{
			yield return saveTime;
			SaveTime();
			CoroutineSaveEvent();
		}
    }

	/// <summary>
	/// Counts autosaves and resets after 35: starting from 0, the 36th save, about three hours at
	/// five minutes each, opens popup 3 and the count starts over.
	/// </summary>
	void SaveTime() {
		if (_savePopUpNum == 35) {
			_savePopUpNum = 0;
			_popUpManager.LoadPopUp(3);
		}
		else {
			_savePopUpNum = _savePopUpNum + 1;
		}
		
		ES2.Save(_savePopUpNum, _saveTagName + "SNUM");
	}

	void Load() {
		LoadEventUpgrade(_es2data); //업그레이드 로드, 레전더리는 항상 0에서 시작함.

  		LoadEventArtifact(_es2data); //유물 로드, 건설 로드보다 반드시 먼저 호출이 필요하다.

		LoadEventEquip(_es2data); //장비 로드 원거리의 경우 유물을 먼저 로드해야한다.

		LoadEventManager(_es2data); //건설관리자 로드 보스웨이브도 건설관리자가 로드함.

		if (_es2data.TagExists("ET")) {
			TimeLoadEvent(_es2data,TimeCalcul(_es2data)); //시간비례 코인 로드 이벤트
		}

		// Until this is cleared, OnApplicationPause ignores pauses, so nothing is written over a
		// file that has not finished loading.
		_start = false;
		
		if (_es2data.TagExists("SNUM")) {
			_savePopUpNum = _es2data.Load<int>("SNUM");
			if (_savePopUpNum > 35) {
				_savePopUpNum = 0;
			}
		}

	}

	/// <summary>
	/// Seconds since the saved ET time, rounded and clamped to 0..86400: a save 30 hours old yields
	/// 86400, and a saved time in the future yields 0.
	/// </summary>
	float TimeCalcul(ES2Data es2data) {
		string getTime = "0";

		float tDelta = 0f;
		if (es2data.TagExists("ET")) {
			getTime = es2data.Load<string>("ET");

			System.DateTime endTime = System.Convert.ToDateTime(getTime);
			tDelta =  (float)(UnbiasedTime.Instance.Now() - endTime).TotalSeconds;
			tDelta = Mathf.Round(tDelta);
		}

		if(tDelta > 86400) { //24시간으로 제한
			tDelta = 86400f;
		} else if(tDelta < 0) {
			tDelta = 0f;
		}

		return tDelta;
	}

	public void EndTimeSave() {
		if (!_del) {
			ES2.Save(UnbiasedTime.Instance.Now().ToString(), _saveTagName + "ET");
			TimeSaveEvent();
			CoroutineSaveEvent();
		}
	}

	void OnApplicationPause(bool isPaused) {
		if (_del || _start) {
			return;
		} else if (isPaused) {
			EndTimeSave();
		} else {
			// On resume the file is reread, so listeners get the stored state together with the
			// time spent paused.
			if (ES2.Exists(_saveName)) {
				_es2data = ES2.LoadAll(_saveName);
				PauseOnLoadEvent(_es2data,TimeCalcul(_es2data));
			}
		}
	}
	
	public void OnApplicationQuit() {
		if(!_del) {
			EndTimeSave();

			// 게임 종료시 Notification 예약.
			_optionManager.QuitGameSetNotification();

			if(_es2data.TagExists("Review")) {
				PlayerPrefs.SetInt("Save",0);
			}

			string encodingString = _renreViaManager.JsonSave();
			byte[] rawData = easy.Crypto.encrypt(encodingString, _passWord);	// 암호화
			ES2.SaveRaw(rawData, _extraSaveFileName01);
		}
	}

	public void DeleteAll() {
		_del = true;
		ES2.Delete(_saveName);
	}

	/// <summary>
	/// Copies the end time into and out of the server-side save dictionary so offline rewards carry
	/// over a restore.
	/// </summary>
	void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic) {
		if (es2data.TagExists("ET")) {
			dic.Add("ET", es2data.Load<string>("ET"));
		}
	}

	void RenreviaLoad(Dictionary<string, string> dic) {
		if (dic.ContainsKey("ET")) {
			ES2.Save(dic["ET"],_saveTagName + "ET");
		}
	}
}
