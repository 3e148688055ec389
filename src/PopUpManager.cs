/*
 * Opens the game's popup windows, fills them from caller data, and handles the Escape key. Most
 * show methods follow one pattern: activate the popup, fire its Animator "Open" trigger, hide
 * every variant child in an array and then show the one picked by index. An index out of range
 * throws after all variants are already hidden. ExitCoroutine polls Escape every frame. It closes
 * the first open popup listed in _popUpTotal, and only when none is open does it back out of
 * options or panels or show the exit popup. Manager references come from the parent's
 * ParentComponent in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PopUpManager : MonoBehaviour {

    ShopManager _shopManager;
    SoundManager _soundManager;
    AdManager _adManager;
    GameManager _gameManager;
    AniEvent _aniEvent;
    Generator _generator;
    BigNumber _bigNumber;

    //모든 Popup
    public Animator[] _popUpTotal; // 0 나가기 1 리뷰 2 첫입장보상 3 세이브 로드 4 알림요청 5 업데이트 6 제안서 7 입력불가 8 코드복사
    //0.나가기패 1. 리뷰 2. 옵션 0 배경음 1 효과음 2 언어 3 트위터 멘션(미사용)

    //Options
    public GameObject[] _options; // 0세이브로드 1옵션 2리뷰 3첫입장보상 4초기화면 /8알림요청 창

    //BackButon
    public ClickPannel _clickPannel;
    /// <summary>
    /// Set by CheckPopUp when it closed a popup during the current Escape press and cleared right
    /// after by ExitCoroutine, so no state carries between presses.
    /// </summary>
    bool _popUpOpen;

    //착용 팝업장
    public Animator _equipPopUp;
    public Text _equipTitleText;
    public Image _equipImage;
    public Text _equipKindText;
    public Text _equipPowerText;
    public Text[] _powerKindText;
    public Button _equipPopUpBtn;

    //픽면 팝업창
    public Animator _newsPopUp;
    public Animator _bookPopUp;
    public Text _bookTitleText;
    public Image _bookImage;
    public Text _bookLvText;
    public Animator _artifactPopUp;
    public Text _artifactTitleText;
    public Image _artifactImage;
    public Animator[] _rewardPopUp;
    public Button _rewardPopUpBtn;
    public Text[] _rewardText;
    public GameObject[] _rewardKindNom;
    public GameObject[] _rewardKindAd;

    //실패 팝업창
    public Animator _failPopUp;
    // 0 코인광고 실패 1 인트넷 연결안됨 2 애드몹 불러오기 실패 3 로딩실패 4 구글플레이 연결안됨 5 sns연동실패 6 프리미엄상태
    public GameObject[] _failKind;
    public GameObject[] _failSocial;

    //나가기 팝업
    public Animator _exitPopUp;

    //주의 팝업
    public Animator _cautionPopUpAni;
    // 0 코인사용부족 1사용에러 2 중복누름 3 해방스킬선답성 4 상점구매부족 5 비프리미엄 상태
    public GameObject[] _cautionText;

    //스테이지 팝업
    public Animator _stagePopUp;
    public GameObject[] _unLock; //해금상태
    public Text _chapterTitleText;
    public Image _chapterTitleImge;
    public Text _coinGetRateText;
    public Text _curChapMaxStageText;
    public Text _powerRateText;
    public Text[] _stageLockBoxText; // 0열쇠몇개 1획득재화몇퍼 2몬스터출현횟수 3최소층
    public Image[] _stageUnLockBoxImage;

    //스페셜스테이지 팝업
    public Animator _specialPopUp;
    // 0 시간 아직 미도달 1 시간 통과 그러나 체력 아직 안참 2 시간경과 그리고 체력도 참 입장가능 3 일시 특별구간 미접근상태 4 보스사냥 안한상태  5 첫도전 전
    public GameObject[] _specialBox;
    public Text _specialTimeText;

    //버프 팝업
    public Animator[] _buffPopUp; //0 쿠폰버프상자 1 타임코드버프상자 2 약속 3 쿠폰힌트
    public Text[] _buffTimerText;

    //익스텐션 팝업
    public Animator _offLineRewardPopUp;
    public Text _offLineRewardText;
    public Button[] _offLineBtn;

    //리뷰 팝업
    public Animator _reviewPopUp;

    //첫킬 팝업
    public Animator _firstRewardPopUp;
    public GameObject[] _alram; // 0 보상획득기능 1 알림요청 2 알림요청 추가설명
    

    public Animator _saveLoadPopUp; //세이브로드
    // 0 로드 1 로드실패 2 로드설명 3성공 4 세이브 로드 대기
    public GameObject[] _saveLoadExplain;
    public GameObject _loadingPopUp;
    public GameObject _savePopUp;
    public GameObject _loadPopUp;

    public Animator _updatePopUp; // 연결 주소로 이동

    public Animator _crossProPopUp; // 크로스 프로모션(Task)

    public Animator _copyIdPopUpAni; // 비프리미엄 사용 주의팝업

    //이벤트 팝업 
    public Animator _couponMailPopUp;
    public Animator _buffMailPopUp;
   public GameObject[] _buffMailExplain; // 0 광고버프 1 다이아몬드 버프(사전예약)

    //상점창
    public ShopItem _starterShopItem;
    public Text _starterText;
    public Animator _starterPopUp;
    public Animator _shopPopUp;
    // 0 2300% 1 1100% 2 기본 3 프리미엄구매시 4 프리미엄 보너스 획득
    public GameObject[] _shopPopUpExplain;
    public GameObject[] _vipBuff;
    public Animator _vipPopUp;
    public Animator _masterPopUp;
    public Animator _rankingPopUp;
    public Text[] _rankingText;


    //고블린 상점
    public Animator _goblinePopUp;
    //0 징검다리 소비로 인한 갱신시간 지연 1 1단계 2 2단계 3 3단계
    public GameObject[] _goblineSet;
    public GoblineShop _goblineShop;

    //고블린 주의팝업
    public Animator _goblineCautionPopUpAni;
    // 0 코인사용부족 1사용에러 2 중복누름 3 오늘구매끝 4 코인부족 5 다이아부족
    public GameObject[] _goblineCautionText;

    //랭킹 경쟁하기
    public Animator _crackPopUp;

	// Use this for initialization
	void Awake () {
        _shopManager = transform.parent.GetComponent<ParentComponent>()._shopManager;
        _soundManager = transform.parent.GetComponent<ParentComponent>()._soundManager;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        // _aniEvent is taken from the equip popup, so _equipPopUp must already be assigned when
        // Awake runs.
        _aniEvent = _equipPopUp.gameObject.GetComponent<AniEvent>();
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;
        // _bigNumber is read from the parent object itself, not from ParentComponent.
        _bigNumber = transform.parent.GetComponent<BigNumber>();

       
    }

    void Start()
    {
        // The loop never ends, so it runs until the GameObject is deactivated or destroyed.
        StartCoroutine(ExitCoroutine());
    }

    IEnumerator ExitCoroutine()
    {
        while (true)
        {
            // Yielding first makes each pass wait one frame, so the key is checked once per frame.
            yield return null;

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape first tries to close a popup; the back navigation below runs only when
                // nothing was open.
                CheckPopUp();

                if (!_popUpOpen)
                { 
                    // With option page 0 or 1 open, Escape goes back through the click panel with
                    // index 2 and hides the back button. Otherwise an open panel back layer is
                    // closed through GameManager, and with nothing open the exit popup appears.
                    if (_options[0].activeInHierarchy || _options[1].activeInHierarchy)
                    {
                        _clickPannel.OptionClickPanelBtn(2);
                        _clickPannel._backBtn.SetActive(false);
                    }
                    else if (_gameManager._panelBacks[0].activeInHierarchy)
                    {
                        _gameManager.ClickBackBtn();
                    }
                    else
                    {
                        _exitPopUp.gameObject.SetActive(true);
                        _exitPopUp.SetTrigger("Open");
                    }
                }
                else
                {
                    // Reset so the next press is evaluated afresh.
                    _popUpOpen = false;
                }
            }
        }
    }

    void CheckPopUp() // 팝업이 켜졋는지 확인하는 메서드
    {
        for (int i = 0; i < _popUpTotal.Length; i++)
        {
            // activeInHierarchy also requires every parent to be active, so a popup under a hidden
            // parent is skipped.
            if (_popUpTotal[i].gameObject.activeInHierarchy)
            {
                _popUpTotal[i].SetTrigger("Close");
                _popUpOpen = true;
                return;
            }
        }
    }

    //사건 팝업창

    public void NewsPopUp()
    {
         // The object is activated before the trigger is set so its Animator is running when it
         // receives Open; the other popups use the same order.
         _newsPopUp.gameObject.SetActive(true);
        _newsPopUp.SetTrigger("Open");
    }

    public void ArtifactPopUp(Sprite sp, string name)
    {
        _artifactImage.sprite = sp;
        _artifactTitleText.text = name;
         _artifactPopUp.gameObject.SetActive(true);
        _artifactPopUp.SetTrigger("Open");
        _soundManager._yeah.PlaySound();
    }

    /// <summary>
    /// kind picks which _powerKindText label is copied. power is formatted by
    /// BigNumber.ChangeBigNumber, and the weapon, level and sprite are passed on to the AniEvent on
    /// this popup.
    /// </summary>
    public void EquipPopUp(Sprite sp, string name, int kind, double power, EquipWeapon ew, int level)
    {
        _soundManager._popUp.PlaySound();
        _equipPopUp.gameObject.SetActive(true);
        _equipPopUp.SetTrigger("Open");
        // Re-enabled on every open, so the button is clickable whatever state it was left in.
        _equipPopUpBtn.enabled = true;
        _equipImage.sprite = sp;
        _equipTitleText.text = name;
        _equipKindText.text = _powerKindText[kind].text;
        _equipPowerText.text = _bigNumber.ChangeBigNumber(power);
        _aniEvent.EquipEventStart(ew, level, sp);
    }

    public void BookPopUp(Sprite sp, string name , int level)
    {
        _bookPopUp.gameObject.SetActive(true);
        _bookPopUp.SetTrigger("Open");
        _bookImage.sprite = sp;
        _bookTitleText.text = name;
        _bookLvText.text = level.ToString();
    }

    public void RewardPopUp(int num, double _curReward)
    {
        _soundManager._popUp.PlaySound();
        _rewardPopUp[0].gameObject.SetActive(true);
        _rewardPopUp[0].SetTrigger("Open");

        _rewardPopUpBtn.enabled = true;
        // The amount shows as "X " followed by the BigNumber-formatted value.
        _rewardText[0].text = "X " + _bigNumber.ChangeBigNumber(_curReward);

        for (int i = 0; i < _rewardKindNom.Length; i++)
        {
            _rewardKindNom[i].SetActive(false);
        }
        _rewardKindNom[num].SetActive(true);

        // The VIP badge mirrors GameManager._vip at the moment of opening; it is not updated while
        // the popup stays up.
        if (_gameManager._vip)
            _vipBuff[0].SetActive(true);
        else
            _vipBuff[0].SetActive(false);
    }

    public void AdPopUp(int num, string explain)
    {
        _soundManager._popUp.PlaySound();
        _rewardPopUp[1].gameObject.SetActive(true);
        _rewardPopUp[1].SetTrigger("Open");

        // The text is hidden first so kinds 2 and above never show text left from an earlier call.
        _rewardText[1].gameObject.SetActive(false);
                  
        // Only ad kinds 0 and 1 show the explain text and VIP badge. For num 3, both stay hidden
        // and only _rewardKindAd[3] is shown.
        if (num < 2)
        {
            _rewardText[1].gameObject.SetActive(true);
            _rewardText[1].text = explain;

            if (_gameManager._vip)
                _vipBuff[1].SetActive(true);
            else
                _vipBuff[1].SetActive(false);
        }
        else
        {
            _vipBuff[1].SetActive(false);
        }

        for (int i = 0; i < _rewardKindAd.Length; i++)
        {
            _rewardKindAd[i].SetActive(false);
        }

        _rewardKindAd[num].SetActive(true);
    }

    public void BuffPopUp(int num)
    {
        // num indexes _buffPopUp directly, and no other buff box is closed.
        _buffPopUp[num].gameObject.SetActive(true);
        _buffPopUp[num].SetTrigger("Open");
    }

    //실패 팝업
    public void FailPopUp(int num)
    {
        _failPopUp.gameObject.SetActive(true);
        _failPopUp.SetTrigger("Open");

        for (int i = 0; i < _failKind.Length; i++)
        {
            _failKind[i].SetActive(false);
        }
        _failKind[num].SetActive(true);

        // Kind 5 swaps the two _failSocial objects; other kinds leave them as they are, so once
        // swapped they stay that way.
        if(num.Equals(5))
        {
            _failSocial[0].SetActive(false);
            _failSocial[1].SetActive(true);
        }
    }

    public void CautionPopUp(int num)
    {
        _soundManager._error.PlaySound();
        _cautionPopUpAni.gameObject.SetActive(true);
        // Uses the Caution trigger rather than Open, and plays the error sound first.
        _cautionPopUpAni.SetTrigger("Caution");

        for (int i = 0; i < _cautionText.Length; i++)
        {
            _cautionText[i].SetActive(false);
        }
        _cautionText[num].SetActive(true);
    }

    public void GoblineCautionPopUp(int num)
    {
        _soundManager._error.PlaySound();
        // Same flow as CautionPopUp, with its own animator and text set.
        _goblineCautionPopUpAni.gameObject.SetActive(true);
        _goblineCautionPopUpAni.SetTrigger("Caution");

        for (int i = 0; i < _goblineCautionText.Length; i++)
        {
            _goblineCautionText[i].SetActive(false);
        }
        _goblineCautionText[num].SetActive(true);
    }

    //스테이지 팝업창
    public void StagePopUp(bool unLock, int chapNum, string chapName, Sprite img) // 해금 상태(활성화 버튼, 비활성화 버튼), 챕터넘버 , 챕터이름, 챕터 이미지
    {
        _stagePopUp.gameObject.SetActive(true);
        _stagePopUp.SetTrigger("Open");

        _chapterTitleText.text = chapName;
        _chapterTitleImge.sprite = img;

        // The coin bonus depends only on the chapter and shows even when the chapter is locked.
        // Chapter 3 gives 100 * 2 = "200%"; chapter 1 gives "0%".
        _coinGetRateText.text = (100 * (chapNum - 1)).ToString() + "%";
        // chapNum is 1-based because it indexes _chapterMaxStage with chapNum - 1. Unlocked
        // chapters show _unLock[1] with the stage data; locked ones show _unLock[0].
        if (unLock)
        {
            _unLock[0].SetActive(false);
            _unLock[1].SetActive(true);
            _curChapMaxStageText.text = _generator._chapterMaxStage[chapNum - 1].ToString();
            // The power rate is the max stage times the chapter number: a max stage of 40 in
            // chapter 3 gives "120%".
            _powerRateText.text = (_generator._chapterMaxStage[chapNum - 1] * chapNum).ToString() + "%";
        }
        else
        {
            _unLock[1].SetActive(false);
            _unLock[0].SetActive(true);
        }       
    }

    public void SpecialStagePopUp(int num, string reEnterTime)
    {
        _specialPopUp.gameObject.SetActive(true);
        _specialPopUp.SetTrigger("Open");

        for (int i = 0; i < _specialBox.Length; i++)
        {
            _specialBox[i].SetActive(false);
        }
        _specialBox[num].SetActive(true);

        // Only state 2 writes the time text; other states keep whatever text it already held.
        if (num == 2)
        {
            _specialTimeText.text = reEnterTime;
        }

    }

    /// <summary>
    /// This overload only swaps one lock box image and does not open the stage popup.
    /// </summary>
    public void StagePopUp(int num, Sprite image)
    {

        _stageUnLockBoxImage[num].sprite = image;

    }

    //익스텐션 팝업
    public void OffLineRewardPopUp(string coin)
    {
        // Unlike most popups this one fires no Open trigger; both buttons are re-enabled each time
        // it is shown.
        _offLineRewardPopUp.gameObject.SetActive(true);
        _offLineRewardText.text = "X " + coin;
        _offLineBtn[0].enabled = _offLineBtn[1].enabled = true;
    }

    //리뷰 팝업
    public void ReviewPopUp()
    {
        _reviewPopUp.gameObject.SetActive(true);
        _reviewPopUp.SetTrigger("Open");
    }

    //첫킬 팝업
    public void FirstRewardPopUp()
    {
        _soundManager._popUp.PlaySound();
        _firstRewardPopUp.gameObject.SetActive(true);
        _firstRewardPopUp.SetTrigger("Open");
    }

    public void GetRewardAlramPopUp() // 알림허용후 첫킬 보상획득과 알림창 전환
    {
        // Grants the first boss kill reward through GameManager, then switches the content from
        // the reward part to the notification request.
        _gameManager.FirstBossKill();
        _alram[0].SetActive(false);
        _alram[1].SetActive(true);
    }

    //리워드 팝업
    public void LoadPopUp(int num)//로드(0)/로드실패(1)
    {
        // With no network at all the save/load popup stays closed and fail kind 1 shows instead.
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            FailPopUp(1); //인트넷 실패
        }
        else
        {
            _saveLoadPopUp.gameObject.SetActive(true);
            _saveLoadPopUp.SetTrigger("Open");
            for (int i = 0; i < _saveLoadExplain.Length; i++)
            {
                _saveLoadExplain[i].SetActive(false);
            }
            _saveLoadExplain[num].SetActive(true);

        }
    }

    public void SaveLoadSuccess(bool save)
    {
        _saveLoadPopUp.gameObject.SetActive(true);
        _saveLoadPopUp.SetTrigger("Open");
        for (int i = 0; i < _saveLoadExplain.Length; i++)
        {
            _saveLoadExplain[i].SetActive(false);
        }
        // After all explains are hidden, save true shows explain 2 and false shows explain 1.
        if (save)
        {
            if (_saveLoadExplain[3].activeInHierarchy)
                _saveLoadExplain[3].SetActive(false);

            _saveLoadExplain[2].SetActive(true);
        }
        else
        {
            _saveLoadExplain[1].SetActive(true);
        }
    }

    public void BuffMailClick(bool adBuff)
    {
        _buffMailPopUp.gameObject.SetActive(true);
        _buffMailPopUp.SetTrigger("Open");

        for (int i = 0; i < _buffMailExplain.Length; i++)
        {
            _buffMailExplain[i].SetActive(false);
        }

        // adBuff picks explain 0; otherwise explain 1 is shown.
        if (adBuff)
        {
            _buffMailExplain[0].SetActive(true);
        }
        else
        {
            _buffMailExplain[1].SetActive(true);
        }

    }

    public void TimeOutFail()
    {
        // The loading overlay is closed first, then fail kind 4 is shown.
        _loadingPopUp.SetActive(false);
        FailPopUp(4); // 로딩 실패창
    }

    //이벤트 팝업
    public void CouponMailPopUp()
    {
        // The guard keeps repeated calls from re-firing Open while the mail popup is already up.
        if (!_couponMailPopUp.gameObject.activeInHierarchy)
        {
            _couponMailPopUp.gameObject.SetActive(true);
            _couponMailPopUp.SetTrigger("Open");
        }
    }

    //샵 팝업
    public void ShopPopUp(bool starter)
    {
        _soundManager._popUp.PlaySound();
        if (starter)
        {
            _starterPopUp.gameObject.SetActive(true);
            _starterPopUp.SetTrigger("Open");
            // CheckCoin runs before the item's coin text is copied, so the starter popup shows the
            // refreshed value.
            _starterShopItem.CheckCoin();
            _starterText.text = _starterShopItem._monCoinText.text;
        }
        else
        {
            _shopPopUp.gameObject.SetActive(true);
            _shopPopUp.SetTrigger("Open");

            for (int i = 0; i < _shopPopUpExplain.Length; i++)
            {
                _shopPopUpExplain[i].SetActive(false);
            }

            // The explain panel follows the exact total: 0 shows 0, 1100 shows 1, 2300 shows 2,
            // and 6000 or 12500 show 3. Any other value, such as 3000, leaves all panels hidden.
            switch (_shopManager._diaBuyCount)
            {
                case 0:
                    _shopPopUpExplain[0].SetActive(true);
                    break;

                case 1100:
                    _shopPopUpExplain[1].SetActive(true);
                    break;

                case 2300:
                    _shopPopUpExplain[2].SetActive(true);
                    break;

                case 6000:
                    _shopPopUpExplain[3].SetActive(true);
                    break;

                case 12500:
                    _shopPopUpExplain[3].SetActive(true);
                    break;
            }
        }
    }

    public void VipPopUp()
    {
        _soundManager._popUp.PlaySound();
        _vipPopUp.gameObject.SetActive(true);
        _vipPopUp.SetTrigger("Open");
        //VIP창 출력 메서드(이벤트트리거에 등록)
    }

    public void MasterPopUp()
    {
        _soundManager._popUp.PlaySound();
        _masterPopUp.gameObject.SetActive(true);
        _masterPopUp.SetTrigger("Open");
    }

    public void RankingPopUp(int ranking, int count)
    {
        _soundManager._popUp.PlaySound();
        _rankingPopUp.gameObject.SetActive(true);
        _rankingPopUp.SetTrigger("Open");

        // Text 0 gets the rank and text 1 the count, both as plain integers.
        _rankingText[0].text = ranking.ToString();
        _rankingText[1].text = count.ToString();
    }

    public void GoblinePopUp(int num) // 0 코인교환 1 장비구매 2 지뢰교환
    {
        _soundManager._popUp.PlaySound();
        _goblinePopUp.gameObject.SetActive(true);
        _goblinePopUp.SetTrigger("Open");

        for (int i = 0; i < _goblineSet.Length; i++)
        {
            _goblineSet[i].SetActive(false);
        }
        _goblineSet[num].SetActive(true);


        // Kinds other than 0 re-run GoblineShop.Init with false, true before showing; kind 0 keeps
        // the shop as it is.
        if (num != 0)
        {
            _goblineShop.Init(false, true);
        }
     
    }

    public void RankCrackPopUp() // 랭킹실적제한(최근 마지막 처치 챕터, 추천 챕터)
    {
        _crackPopUp.gameObject.SetActive(true);
        _crackPopUp.SetTrigger("Open");
    }

   
}
