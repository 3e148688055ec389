 /*
  * Builds the player's leaderboard record and draws the leaderboard rows. RankingMyRecord folds
  * each chapter's best stage into one numeric score, packs character, gear tiers and pet tiers
  * into a JSON string-to-string dictionary and hands both to _renreViaManager. RankingView parses
  * those same keys (ID, Chap, Stage, Lv0 to Lv2, PetCount, PetN) back out of each returned entry.
  * Awake must run first, because it captures the layout positions and sizes that every row's gear
  * images reuse.
  */
 using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class RankingManager : MonoBehaviour {

	PlayerState _playerState;
	Generator _generator;
	PopUpManager _popUpManager;
	GameManager _gameManager;
	AdManager _adManager;

	[HideInInspector] public WeaponBook[] _weaponBook;
	[HideInInspector] public EquipWeapon[] _equipWeapon;
	[HideInInspector] public EquipPet _equipPet;
	[HideInInspector] public RenreViaManager _renreViaManager;

	public Text[] _chapLang;
	public Image[] _idImage;
	public RectTransform[] _wpRect;
	public RectTransform[] _sdRect;
	public RectTransform[] _hmManRect;
	public RectTransform[] _hmGirlRect;
	public RankInfo[] _rankInfo;
	public Text _curRankText;
	public Text _nickNameText;
	public Text[] _stageText;
	public int _curRanking;
	public int _newRanking;

	[HideInInspector] public ClickBtnCount _clickBtnCount;

	/// <summary>
	/// Per-tier layout captured in Awake from the template rects and indexed by zero-based gear
	/// tier, so every rect array must have the same length and at most 64 entries.
	/// </summary>
	Vector2[] _wpPos = new Vector2[64];
	Vector2[] _sdPos = new Vector2[64];
	Vector2[] _hmPos_Man = new Vector2[64];
	Vector2[] _hmPos_Girl = new Vector2[64];

	Vector2[] _wpScale = new Vector2[64];
	Vector2[] _sdScale = new Vector2[64];
	Vector2[] _hmScale = new Vector2[64];

	Vector2 _oriSize = new Vector2(1f, 1f);
	Vector2[] _size = new Vector2[5];

	void Awake () {
		_playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
		_generator = transform.parent.GetComponent<ParentComponent>()._generator;
		_popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
		_gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
		_adManager = transform.parent.GetComponent<ParentComponent>()._adManager;

		for(int i = 0 ; i < _wpRect.Length ; i ++) {
			_wpPos[i] = _wpRect[i].anchoredPosition;
			_sdPos[i] = _sdRect[i].anchoredPosition;
			_hmPos_Man[i] = _hmManRect[i].anchoredPosition;
			_hmPos_Girl[i] = _hmGirlRect[i].anchoredPosition;

			_wpScale[i] = _wpRect[i].rect.size;
			_sdScale[i] = _sdRect[i].rect.size;
			// Helmet sizes come from the male rects only and are shared by both genders; only
			// helmet positions differ by gender.
			_hmScale[i] = _hmManRect[i].rect.size;
		}
		// Pet icon scales picked by pet tier in RankingView; any tier not listed there keeps
		// _oriSize.
		_size[0] = new Vector2(0.8f,0.8f);
		_size[1] = new Vector2(1.1f,1.1f);
		_size[2] = new Vector2(1.2f,1.2f);
		_size[3] = new Vector2(1.3f,1.3f);
		_size[4] = new Vector2(1.7f,1.7f);
	}

	/// <summary>
	/// Returns (stage × 10) raised to num, so a later chapter outweighs every earlier one: stage 3
	/// with num 6 gives 30^6 = 729,000,000, while chapter 0 adds its stage number unweighted.
	/// </summary>
	double RootCalculate(int stage, int num) {
		double rootNum = System.Math.Pow(stage * 10, num);

		return rootNum;
	}

	public void RankingMyRecord() {
		//최고 챕터,스테이지
		double renreviaScore = _generator._chapterMaxStage[0] + RootCalculate(_generator._chapterMaxStage[1], 6) +
									RootCalculate(_generator._chapterMaxStage[2], 11) + RootCalculate(_generator._chapterMaxStage[3], 16) +
									RootCalculate(_generator._chapterMaxStage[4], 20) + RootCalculate(_generator._chapterMaxStage[5], 24) +
									RootCalculate(_generator._chapterMaxStage[6], 28);
		// The loop leaves maxChap at the highest chapter index whose stage is above zero and
		// maxStage at that chapter's stage; if none is above zero, both keep chapter 0's values.
		int maxChap = 0;
		int maxStage = _generator._chapterMaxStage[0];
		for (int i = 0 ; i < _generator._chapterMaxStage.Length; i++ ) {
			if (_generator._chapterMaxStage[i] > 0) {
				maxStage = _generator._chapterMaxStage[i];
				maxChap = i;
			}
		}
		//펫 정보
		List<int> temporaryPetList = new List<int>();
		// Children tagged ObjPool are unused pooled slots, so only the other pets' tier levels are
		// sent.
		foreach(Transform pet in _equipPet._petForder) {
			if (!pet.CompareTag("ObjPool")) {
				temporaryPetList.Add(pet.gameObject.GetComponent<Pet>()._tearLevel);
			}
		}

		//딕셔너리로 데이터 변환 후 랭킹 기록하기
		Dictionary<string,string> data = new Dictionary<string, string>();
		data.Add("ID",_playerState._warriorId.ToString());
		data.Add("Chap",maxChap.ToString());
		data.Add("Stage",maxStage.ToString());
		data.Add("Lv0",_equipWeapon[0]._maxMakeTearLevel.ToString());
		data.Add("Lv1",_equipWeapon[1]._maxMakeTearLevel.ToString());
		data.Add("Lv2",_equipWeapon[2]._maxMakeTearLevel.ToString());
		data.Add("PetCount",temporaryPetList.Count.ToString());
		for(int i = 0 ; i < temporaryPetList.Count ; i ++) {
			data.Add("Pet"+i,temporaryPetList[i].ToString());
		}

		string jsonString = JsonFx.Json.JsonWriter.Serialize(data);

		// Players matched by CheckUser are recorded with a score of zero, though their JSON
		// details are still sent.
		if(CheckUser()) {
			renreviaScore = 0;
		}
		
		_renreViaManager.RankingRecord(renreviaScore,jsonString);
	}

	/// <summary>
	/// Shows the locally cached _curRanking and the current chapter and stage, not values from a
	/// leaderboard entry; _curChapter is treated as one-based, hence the -1 when picking the
	/// chapter name.
	/// </summary>
	public void MyRankingView(string nickname) {
		_curRankText.text = _curRanking.ToString();
		_nickNameText.text = nickname;
		//챕터 언어 출력
		_stageText[0].text = _chapLang[_generator._curChapter-1].text;
		_stageText[1].text = _generator._curStage.ToString();
	}

	/// <summary>
	/// Fills one RankInfo row per entry. orderCount is clamped to the smallest of 50, both list
	/// lengths and the row count: if 80 are asked for and 30 entries come back, 30 rows are filled.
	/// Each parsed index is clamped into its table, so an out-of-range value shows the nearest
	/// valid image.
	/// </summary>
	public void RankingView(ArrayList rankNickName, ArrayList userData, int orderCount) {
		//50위가 최대
		if (orderCount > 50) {
			orderCount = 50;
		}
		if (orderCount > userData.Count) {
			orderCount = userData.Count;
		}
		if (orderCount > rankNickName.Count) {
			orderCount = rankNickName.Count;
		}
		if (orderCount > _rankInfo.Length) {
			orderCount = _rankInfo.Length;
		}

		for (int i = 0 ; i < orderCount ; i ++) {
			//유저 데이터, 챕터, 스테이지, 캐릭터아이디
			string data = string.Format("{0}",userData[i].ToString());

			Dictionary<string,string> dic = JsonFx.Json.JsonReader.Deserialize<Dictionary<string,string>>(data);

			_rankInfo[i]._nickNameText.text = rankNickName[i].ToString();

			//챕터 언어 출력
			int chap = int.Parse(dic["Chap"]);
			if (chap > _chapLang.Length-1) {
				chap = _chapLang.Length-1;
			}
			if (chap < 0) {
				chap = 0;
			}
			_rankInfo[i]._chapText.text = _chapLang[chap].text;

			_rankInfo[i]._stageCountText.text = dic["Stage"];

			//캐릭터 이미지로 아이디 구분
			int userGender = int.Parse(dic["ID"]);
			if (userGender > _idImage.Length-1) {
				userGender = _idImage.Length-1;
			}
			if (userGender < 0) {
				userGender = 0;
			}
			_rankInfo[i]._idImage.sprite = _idImage[userGender].sprite;

			//장비 이미지 위치, 크기
			int wpLv = int.Parse(dic["Lv0"])-1;
			int sdLv = int.Parse(dic["Lv1"])-1;
			int hmLv = int.Parse(dic["Lv2"])-1;

			Vector2 _hmPos;

			if (wpLv+1 > _equipWeapon[0]._objectsName.Length) {
				wpLv = _equipWeapon[0]._objectsName.Length-1;
			}
			if (sdLv+1 > _equipWeapon[1]._objectsName.Length) {
				sdLv = _equipWeapon[1]._objectsName.Length-1;
			}
			if (hmLv+1 > _equipWeapon[2]._objectsName.Length) {
				hmLv = _equipWeapon[2]._objectsName.Length-1;
			}
			if (wpLv < 0) {
				wpLv = 0;
			}
			if (sdLv < 0) {
				sdLv = 0;
			}
			if (hmLv < 0) {
				hmLv = 0;
			}

			// IDs 0 and 2 use the male helmet positions; every other ID uses the female ones.
			if (userGender.Equals(0) || userGender.Equals(2)) {
				_hmPos = _hmPos_Man[hmLv];
			} else {
				_hmPos = _hmPos_Girl[hmLv];
			}

			_rankInfo[i].SetEquipImage(_weaponBook[0]._image[wpLv], _weaponBook[1]._image[sdLv], _weaponBook[2]._image[hmLv]);
			_rankInfo[i].SetEquipPos(_wpPos[wpLv], _sdPos[sdLv], _hmPos);
			_rankInfo[i].SetEquipScale(_wpScale[wpLv], _sdScale[sdLv], _hmScale[hmLv]);

			//펫 이미지 크기		
			int petCount = int.Parse(dic["PetCount"]);
			if (petCount > _rankInfo[i]._petImage.Length) {
				petCount = _rankInfo[i]._petImage.Length;
			}
			for (int j = 0 ; j < petCount; j++) {
				if (!dic.ContainsKey("Pet"+j)) {
					break;
				}
				int petLv = int.Parse(dic["Pet"+j])-1;
				if (petLv+1 > _equipPet._objectsName.Length) {
					petLv = _equipPet._objectsName.Length-1;
				}
				if (petLv < 0) {
					petLv = 0;
				}
				_rankInfo[i]._petImage[j].sprite = _weaponBook[3]._image[petLv].sprite;
				_rankInfo[i]._petImage[j].gameObject.SetActive(true);

				// Display scale by pet tier index: 0 shrinks to 0.8, the listed indices grow to
				// 1.1, 1.2, 1.3 or 1.7, and all others stay at 1.
				if (petLv.Equals(0)) {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _size[0];
				} else if (petLv.Equals(11) || petLv.Equals(22) || petLv.Equals(25) || petLv.Equals(36) || petLv.Equals(38)
							|| petLv.Equals(41) || petLv.Equals(47) || petLv.Equals(55) || petLv.Equals(61)) {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _size[1];
				} else if (petLv.Equals(14) || petLv.Equals(27) || petLv.Equals(30) || petLv.Equals(35) || petLv.Equals(44)
							|| petLv.Equals(50) || petLv.Equals(51) || petLv.Equals(56) || petLv.Equals(62)) {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _size[2];
				} else if (petLv.Equals(9) || petLv.Equals(20) || petLv.Equals(21) || petLv.Equals(24) || petLv.Equals(29)
							|| petLv.Equals(31) || petLv.Equals(53)) {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _size[3];
				} else if (petLv.Equals(7)) {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _size[4];
				} else {
					_rankInfo[i]._petImage[j].rectTransform.localScale = _oriSize;
				}
			}
		}
	}

	/// <summary>
	/// Asks the leaderboard for the player's own entry, then compares _newRanking with the cached
	/// rank. A lower number is a climb, so going from 12 to 7 gives 5 and opens the popup, while no
	/// change or a drop shows nothing. Either way the new rank becomes the cached one.
	/// </summary>
	public void CheckMyRankingScore() {
		// 내 정보 불러오기

		// 증감 체크, 0일때 증감은 안함
		_renreViaManager.RankingMy(1);
		int checkScore = _curRanking-_newRanking;
		if (checkScore > 0) {
			_popUpManager.RankingPopUp(_newRanking,_curRanking);
		}
		_curRanking = _newRanking;
	}

	/// <summary>
	/// Returns true only for players without a purchase who hold at least 10000 diamonds, or who
	/// have reached chapter index 5 with 100 or fewer ad views.
	/// </summary>
	public bool CheckUser() {
		//트리거 변수 확인
		bool check = false;
		//결제를 한 유저가 아닐 때
		if(!_clickBtnCount._pay) {
			//다이아가 1만개 이상인 유저
			if (_gameManager._diamond >= 10000) {
				check = true;
			}
			//승급광고를 100번 이하로 보고 6챕터에 도달한 유저
			if (_adManager._adViewCount <= 100 && _generator._chapterMaxStage[5] > 0) {
				check = true;
			}
		}
		return check;
	}
}
