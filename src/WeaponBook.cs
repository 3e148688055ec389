/*
 * Tracks which levels of one equip have been crafted and which crafting rewards are still
 * unclaimed. BookNewItem reveals a slot and marks its reward pending (state 1), and ClickRewardBtn
 * claims it (state 2) for 10 diamonds. Only pending indexes are saved; on Load, every slot below
 * the equip's max level is shown as revealed again. RenreviaSave and RenreviaLoad copy the count
 * and index tags through a string dictionary.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponBook : MonoBehaviour {

	public PlayFirst _playFirst;
	public FxObjPool _fxObjPool;

	public EquipWeapon _equipWeapon;
	private AchieveWeapon _achieveWeapon;
	private PopUpManager _popUpManager;
	private GameManager _gameManager;

	public GameObject _bookMark;
	public GameObject _btnMark;
	public GameObject[] _hideBox;
	public GameObject[] _reward;
	public Image[] _image;
	public int[] _rewardState;
	public bool _review;

	public string _countSaveName;
	public string _saveName;
	private string _saveFileName = "Save.txt?tag=";

	void Awake () {
		this._achieveWeapon = this.GetComponent<AchieveWeapon> ();
		this._popUpManager = transform.root.GetComponent<ParentComponent> ()._popUpManager;
		this._gameManager = transform.root.GetComponent<ParentComponent> ()._gameManager;
	}

	void OnEnable () {
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.LoadEventManager += Load;
		RenreViaManager.RenreviaSaveEvent += RenreviaSave;
		RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
	}

	void OnDisable () {
		SaveLoadData.TimeSaveEvent -= Save;
		SaveLoadData.LoadEventManager -= Load;
		RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
	}

	/// <summary>
	/// level is zero-based, and CheckAchieve receives level + 1. Unless this is the last slot, the
	/// next slot is shown as a black, non-clickable silhouette.
	/// </summary>
	public void BookNewItem (int level, int maxLevel) {
		CheckAchieve (level + 1);
		this._hideBox [level].SetActive (false);
		this._reward [level].SetActive (true);
		this._rewardState [level] = 1;
		this._image [level].color = Color.white;
		this._image [level].GetComponent<Button> ().enabled = true;

		if (level != maxLevel - 1) {
			int i = level + 1;
			this._hideBox [i].SetActive (false);
			this._image [i].color = Color.black;
			this._image [i].GetComponent<Button> ().enabled = false;
		}
		this._bookMark.SetActive (true);
		this._btnMark.SetActive (true);
	}

	public void ClickRewardBtn (int num) {
		// num is one-based. The book mark and button mark are switched off first, and CheckMark
		// turns them back on if another reward is still pending.
		int i = num - 1;
		this._reward [i].SetActive (false);
		this._fxObjPool.ShowFx (_reward [i].transform.parent);
		this._rewardState [i] = 2;
		this._btnMark.SetActive (false);
		this._bookMark.SetActive (false);
		CheckMark (_image [i].rectTransform);
	}

	void CheckMark (Transform tr) {
		this._gameManager._diamond += 10;
		this._gameManager.ShowPowertext (true, this._gameManager._diamondText, this._gameManager._diamond, this._gameManager._diamondScaleAni);
			
		// Only slots below the current max crafted level are scanned for pending rewards.
		for (int i = 0; i < this._equipWeapon._maxMakeTearLevel; i++) {
			if (this._rewardState [i].Equals (1)) {
				this._btnMark.SetActive (true);
				this._bookMark.SetActive (true);
			}
		}
	}

	public void ClickBookBtn (int num) {
		int i = num - 1;
		this._popUpManager.BookPopUp (this._image [i].sprite, this._equipWeapon._objectsName [i].text, num);
	}

	void CheckAchieve (int level) {
		// Once "Review" is loaded, the level-2 and level-5 hooks are skipped. Level 2 calls
		// MakeWeaponFinish only when a PlayFirst is assigned.
		if (this._review == false) {
			if (level.Equals (2)&&this._playFirst != null) {
				this._playFirst.MakeWeaponFinish ();
			} else if (level.Equals (5)) {
				this._popUpManager.ReviewPopUp ();
			}
		}
		this._achieveWeapon.CheckAchieve (level);
	}
	
	void Save () {
		// _booklist is a reused buffer. It is cleared on each save and holds the indexes still in
		// state 1; claimed rewards are not saved.
		_booklist.Clear ();
		for (int i = 0; i < this._equipWeapon._maxMakeTearLevel; i++) {
			if (this._rewardState [i].Equals (1)) {
				_booklist.Add (i);
			}
		}
		
		ES2.Save<int> (_booklist.Count, this._saveFileName + this._countSaveName);
		for (int i = 0; i < _booklist.Count; i++) {
			ES2.Save<int> (_booklist [i], this._saveFileName + this._saveName + i);
		}
	}

	System.Collections.Generic.List<int> _booklist = new System.Collections.Generic.List<int> ();
	void Load (ES2Data es2data) {
		
        int makeTear = this._equipWeapon._maxMakeTearLevel;
		for (int i = 0; i < makeTear; i++) {
            this._hideBox[i].SetActive(false);
            this._image[i].color = Color.white;
            this._image[i].GetComponent<Button>().enabled = true;
        }
        // When fewer slots are crafted than exist, the next slot is previewed as a black, disabled
        // image.
        if (makeTear != this._hideBox.Length)
        {

            this._hideBox[makeTear].SetActive(false);
            this._image[makeTear].color = Color.black;
            this._image[makeTear].GetComponent<Button>().enabled = false;
        }
        if (es2data.TagExists(this._countSaveName)) {
			int bookCount = es2data.Load<int>(this._countSaveName);
			if (bookCount>0) {
				this._btnMark.SetActive (true);
				this._bookMark.SetActive (true);
			}
			// Each saved index re-enables its reward object and sets state 1.
			for (int i = 0; i < bookCount; i++) {
				int level = es2data.Load<int>(this._saveName + i);
				this._reward[level].SetActive (true);
				this._rewardState[level] = 1;
			}
		}
		if (es2data.TagExists ("Review")) {
			this._review = true;
		}
	}

	void RenreviaSave (ES2Data es2data, System.Collections.Generic.Dictionary<string, string> dic) {
		if (es2data.TagExists (this._countSaveName)) {
			dic.Add (this._countSaveName, es2data.Load<int> (this._countSaveName).ToString ()); 
		}

		// The count is reloaded from the store on each pass. Missing index tags are skipped, so
		// fewer entries than the count can be copied.
		for (int i = 0; es2data.TagExists (this._countSaveName) && i < es2data.Load<int>(this._countSaveName); i++) {
			if (es2data.TagExists (this._saveName + i)) {
				dic.Add (this._saveName + i, es2data.Load<int> (this._saveName + i).ToString ()); 
			}
		}
	}

	void RenreviaLoad (System.Collections.Generic.Dictionary<string, string> dic) {
		if (dic.ContainsKey (this._countSaveName)) {
			ES2.Save<int> (int.Parse (dic [this._countSaveName].ToString ()), this._saveFileName + this._countSaveName);

			// Only index entries present in the dictionary are written back; the count is stored
			// as given.
			for (int i = 0; i < int.Parse (dic [this._countSaveName].ToString ()); i++) {
				if (dic.ContainsKey (this._saveName + i)) {
					ES2.Save<int> (int.Parse (dic [this._saveName + i].ToString ()), this._saveFileName + this._saveName + i);
				}
			}
		}
	}
}
