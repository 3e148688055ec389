/*
 * Keeps the option screen's sound and notification toggles, language choice, review answer and
 * one-time visit rewards in step with the ES2 save file. Each handler changes the UI and writes
 * one tag under _saveFileName. Load runs through the SaveLoadData load event, reads those tags
 * back and replays the same UI code. RenreviaSave and RenreviaLoad copy the same tags into and out
 * of a string dictionary through RenreviaManager's events. QuitGameSetNotification schedules local
 * notifications from the notification toggle and the special stage entry time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OptionManager : MonoBehaviour {

    ClickPannel _clickPannel;
    GameManager _gameManager;
    StageManager _stageManager;

    public WeaponBook[] _weaponBook; // 무기도감 0 검, 1 방패, 2 망치
    public WarriorUpgrade_OffAddCoin _offAddCoin; //1. 전사강화힛

    public GameObject[] _music; // 배경음 0 배경음 1 효과음
    /// <summary>
    /// _xBtnOn[i] true means option i is switched off: its X mark is shown and, for 0 and 1, its
    /// _music object is hidden.
    /// </summary>
    public bool[] _xBtnOn;
    public GameObject[] _xBtn; // 0 배경음 1 효과음 2 알림
    public Image[] _languageBtnColor;
    public Color[] _onOffColor;

    public bool[] _firstVisit; // 초도방문보상 0 강물 1 환상숲 2 골렘 3 잠든숲 4 뷸의동굴 5 신수 6 장로

    public GameObject[] _visitReward;

    public GameObject[] _reviewTalk;
    public GameObject _promiseKor;
    public GameObject[] _iosIcons;
    public GameObject[] _aosIcons;

    public Text _title;
    public Text _message;
    public Text _spMessage;
    bool _like;
    /// <summary>
    /// All ES2 keys written here are this prefix plus a tag name; Load reads the same tags from
    /// already-loaded data without the prefix.
    /// </summary>
    string _saveFileName = "Save.txt?tag=";

    void Awake()
    {
        // Requires a parent carrying ParentComponent; Awake runs before OnEnable, so the
        // references exist before any load event can arrive.
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;
        _clickPannel = transform.GetComponent<ClickPannel>();
    }

    void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable so the static events do
        // not call a disabled or destroyed manager.
        SaveLoadData.LoadEventManager += Load;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

	// Use this for initialization
	void Start () {

        // Only the Android icon set is switched on; _iosIcons is not touched here.
        for (int i = 0; i < _aosIcons.Length; i++)
        {
            _aosIcons[i].SetActive(true);
        }
    }

    public void SetOnOff(int num)
    {
        // Flips the flag, applies it to the UI, then persists it under OnOffBtn plus the index,
        // the same tag Load checks.
        if (_xBtnOn[num])
            _xBtnOn[num] = false;
        else
            _xBtnOn[num] = true;

        SetFx(num);
        ES2.Save(_xBtnOn[num], _saveFileName + "OnOffBtn" + num);
    }

    void SetFx(int num)
    {
        // Index 2 is the notification toggle, which has no _music object, so only its X mark
        // changes; for 0 and 1 the sound object is shown or hidden opposite to the X.
        if (num.Equals(2))
        {
            if (_xBtnOn[num])
            {
                _xBtn[num].SetActive(true);
            }
            else
            {
                _xBtn[num].SetActive(false);
            }
        }
        else
        {
            if (_xBtnOn[num])
            {
                _music[num].SetActive(false);
                _xBtn[num].SetActive(true);
            }
            else
            {
                _music[num].SetActive(true);
                _xBtn[num].SetActive(false);
            }
        }
    }

    public void QuitGameSetNotification()
    {
        // Notifications are scheduled only while the toggle is on, that is while its X flag is
        // false.
        if (!_xBtnOn[2]) // 알림 준비
        {
            TapjoyUnity.Tapjoy.SetPushNotificationDisabled(false);


            // Cancelling first keeps repeated quits from stacking notifications; the daily notice
            // fires 1440 minutes (24 hours) later.
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll(); // 알림 초기화
            Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromMinutes(1440), _title.text, _message.text, new Color(1f, 1f, 1f), Assets.SimpleAndroidNotifications.NotificationIcon.Star); // 알림 설정

            if (_stageManager._specialEnterTime != string.Empty)
            {
                // A NullReferenceException here skips only the special-stage notice; the daily one
                // has already been sent.
                try
                {
                    // The special notice fires once 420 minutes have passed since entry. Example:
                    // entry 300 minutes ago gives 420 - 300 = 120, so a notice in two hours; at
                    // 420 minutes or more nothing is scheduled.
                    TimeSpan _timeSpan = UnbiasedTime.Instance.Now() - Convert.ToDateTime(_stageManager._specialEnterTime);
                    float _min;
                    _min = Mathf.Round((float)_timeSpan.TotalMinutes);

                    float _time = 420 - _min;

                    if (_time > 0)
                        Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(TimeSpan.FromMinutes(_time), _title.text, _spMessage.text, new Color(1f, 1f, 1f), Assets.SimpleAndroidNotifications.NotificationIcon.Star);
                }
                catch(NullReferenceException)
                {
                }
            }
        }
        else
            TapjoyUnity.Tapjoy.SetPushNotificationDisabled(true);
    }

    //초도방문보상
    public void CheckFirstVisit(int num)
    {
        // Pays 10 diamonds once per area. The flag is cleared and the Vs tag saved so that Load
        // hides the reward after a restart; Load only tests whether the tag exists, not its value.
        if (_firstVisit[num])
        {
            _firstVisit[num] = false;
            _visitReward[num].SetActive(false);
            _gameManager._diamond += 10;
            _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
            ES2.Save(false, _saveFileName + "Vs" + num);
        }
    }

    //언어변경
    public void LanguageOnOff(int num)
    {
        // Every button is reset to the off colour before num is highlighted, so only the chosen
        // one looks selected.
        for (int i = 0; i < _languageBtnColor.Length; i++)
        {
            _languageBtnColor[i].color = _onOffColor[0];
        }

        _languageBtnColor[num].color = _onOffColor[1];

        // Only language 1 shows _promiseKor.
        if (num.Equals(1))
        {
            _promiseKor.SetActive(true);

        }
        else
        {
            _promiseKor.SetActive(false);
        }

        // Load calls this method too, so loading rewrites the same LangNum value.
        ES2.Save(num, _saveFileName + "LangNum");
    }

    //리뷰
    public void ClickReviewBtn(bool like)
    {
        _like = like;
        SaveReview();
    }

    /// <summary>
    /// Marks the review as done in the save and in each weapon book, then replaces the prompt with
    /// the reply that matches the answer ClickReviewBtn stored.
    /// </summary>
    void SaveReview()
    {
        ES2.Save(true, _saveFileName + "Review");

        for (int i = 0; i < _weaponBook.Length; i++)
        {
            _weaponBook[i]._review = true;
        }

        _reviewTalk[0].SetActive(false);

        if(_like)
        {
            _reviewTalk[1].SetActive(true);
        }
        else
        {
            _reviewTalk[2].SetActive(true);
        }
    }

    //스토어 연결
    public void RequestReview()
    {
        Application.OpenURL("market://details?id=com.example.mergestar");
    }

    /// <summary>
    /// Forces notifications on without toggling, and saves a value that matches the hidden X.
    /// </summary>
    public void SetOnAlram()
    {

        _xBtn[2].SetActive(false);
        _xBtnOn[2] = false;
        ES2.Save(_xBtnOn[2], _saveFileName + "OnOffBtn2");
    }

    /// <summary>
    /// Tags missing from the data leave the inspector values untouched.
    /// </summary>
    void Load(ES2Data es2data)
    {
        for (int i = 0; i < _xBtnOn.Length; i++)
        {
            if (es2data.TagExists("OnOffBtn" + i))
            {
                _xBtnOn[i] = es2data.Load<bool>("OnOffBtn" + i);
                SetFx(i);
            }
        }

        for (int j = 0; j < _firstVisit.Length; j++)
        {
            if (es2data.TagExists("Vs" + j))
            {
                // Any saved Vs tag counts as claimed.
                _firstVisit[j] = false;
                _visitReward[j].SetActive(false);
            }
        }

        if (es2data.TagExists("LangNum"))
        {
            LanguageOnOff(es2data.Load<int>("LangNum"));
        }

    }

    //옵션창 진입
    public void SetOption()
    {
        _clickPannel._panels[0].SetActive(false);
        _clickPannel._panels[1].SetActive(false);
        _clickPannel._panels[2].SetActive(true);
    }

    /// <summary>
    /// Exports the options as strings: LangNum as its number text, and Review and each claimed Vs
    /// as "1". Add throws ArgumentException if the dictionary already holds one of these keys.
    /// </summary>
    void RenreviaSave(ES2Data es2data, System.Collections.Generic.Dictionary<string, string> dic)
    {
        if (es2data.TagExists("LangNum"))
        {
            dic.Add("LangNum", es2data.Load<int>("LangNum").ToString());
        }

        if (es2data.TagExists("Review"))
        {
            dic.Add("Review", "1");
        }

        for (int j = 0; j < _firstVisit.Length; j++)
        {
            if (es2data.TagExists("Vs" + j))
            {
                dic.Add("Vs" + j, "1");
            }
        }
    }

    /// <summary>
    /// Writes the dictionary values straight into the save file and leaves the live UI unchanged
    /// until Load runs. A LangNum that is not an integer makes int.Parse throw before the later
    /// keys are written.
    /// </summary>
    void RenreviaLoad(System.Collections.Generic.Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("LangNum"))
        {
            ES2.Save(int.Parse(dic["LangNum"].ToString()), _saveFileName + "LangNum");
        }

        if (dic.ContainsKey("Review"))
        {
            ES2.Save(true, _saveFileName + "Review");
        }


        // Only Vs indexes below the local _firstVisit length are read; other keys are ignored.
        for (int j = 0; j < _firstVisit.Length; j++)
        {
            if (dic.ContainsKey("Vs" + j))
            {
                ES2.Save(false, _saveFileName + "Vs" + j);
            }
        }
    }

}
