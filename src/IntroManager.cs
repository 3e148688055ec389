/*
 * Runs the title screen start-up. It decides from saved data and PlayerPrefs whether this is a
 * first visit, restores or detects the UI language, and signs in to Google Play Games. After a
 * two-second delay it leads the player through the privacy consent popup and the external-storage
 * permission, and only then do the title animation and start button appear. Saved values are ES2
 * tags in Save.txt, addressed as "Save.txt?tag=" plus a tag name. The stored scene progress
 * (ScPro), written by the Story, Select and Tutorial screens, picks which scene the play button
 * loads.
 */
using I2.Loc;
using UnityEngine;
using System;


public class IntroManager : MonoBehaviour
{

    private SystemLanguage _lang;


    public Load _load;
    public SetLanguage[] _setLanguage;
    public Animator _titleImageAni;
    public GameObject _startBtn;
    public GameObject _caution;
    public PlayOneShot _btn;
    public Animator _permissionPopUp;
    public Animator _gDRPPopUp;
    /// <summary>
    /// Holds the two check marks that ClickAgreeBtn shows or hides together, so it needs at least
    /// two entries.
    /// </summary>
    public GameObject[] _gDRPMark;

    private bool _gDRPOk;

    public bool _firstVisit;
    private string _nickName = "Guest";
    private int _langNum;
    /// <summary>
    /// Scene progress 0 to 3 from the ScPro tag; it stays 0 when no tag exists, which sends play to
    /// the Story scene.
    /// </summary>
    private int _sceneProccess;
    private string _saveFileName = "Save.txt?tag=";
    private string _saveName = "Save.txt";

    // Start is called before the first frame update
    void Start()
    {
        CheckStart();
    }

    private void CheckStart()
    {
        // Without Save.txt, a PlayerPrefs "Save" key counts as a returning player: the flag is
        // rewritten to 1 and _firstVisit stays false. Only when neither exists is this a first
        // visit, which gets a fresh UUID tag and a language taken from the device.
        if (!ES2.Exists(_saveName))
        {
            if (PlayerPrefs.HasKey("Save"))
            {
                PlayerPrefs.SetInt("Save", 1);
            }
            else
            {
                _firstVisit = true;
                ES2.Save(Guid.NewGuid().ToString(), _saveFileName + "UUID");

                _lang = Application.systemLanguage;
                SetLanguage();
            }
        }
        else
        {
            // With Save.txt present, a first visit is assumed only when neither the ScPro tag nor
            // the PlayerPrefs key exists.
            if (ES2.Exists(_saveFileName + "ScPro"))
            {
                _firstVisit = false;
                _sceneProccess = ES2.Load<int>(_saveFileName + "ScPro");
            }
            else if (PlayerPrefs.HasKey("Save"))
            {
                _firstVisit = false;
                PlayerPrefs.SetInt("Save", 1);
            }
            else
            {
                _firstVisit = true;
            }
             
            if (ES2.Exists(_saveFileName + "LangNum"))
            {
                _langNum = ES2.Load<int>(_saveFileName + "LangNum");
                // The stored index points straight into _setLanguage, in the order SetLanguage
                // assigns.
                _setLanguage[_langNum].ApplyLanguage();
            }
            else
            {
                _lang = Application.systemLanguage;
                SetLanguage();
            }
        }
        

        LogIn();


    }

    private void LogIn()
    {
        // Builds a default configuration, activates Play Games as the Social platform, then
        // authenticates; the callback may arrive after LoadStart is scheduled, since nothing below
        // waits on sign-in.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            // First visits store the account name and id on success, or Guest on failure.
            // Returning players keep their saved name, and a saved Guest is replaced by the
            // account name once sign-in succeeds.
            if (_firstVisit)
            {
                if (success)
                {
                    _nickName = Social.localUser.userName;
                    ES2.Save(Social.localUser.id, _saveFileName + "StID");
                }
                else
                {
                    _nickName = "Guest";
                }
                ES2.Save(_nickName, _saveFileName + "NickName");
            }
            else
            {
                _setLanguage[_langNum].ApplyLanguage();

                if (ES2.Exists(_saveFileName + "NickName"))
                {
                    _nickName = ES2.Load<string>(_saveFileName + "NickName");
                }

                if (success && _nickName.Equals("Guest"))
                {
                    _nickName = Social.localUser.userName;
                    ES2.Save(Social.localUser.id, _saveFileName + "StID");
                    ES2.Save(_nickName, _saveFileName + "NickName");
                }
            }
        });
        // LoadStart runs two seconds later whether or not sign-in has finished.
        Invoke("LoadStart", 2f);
    }

    public void LoadStart()
    {
        // With consent saved, go straight to the storage permission check; otherwise the consent
        // popup opens and ClickAgreeOKBtn calls back here after saving consent.
        if (ES2.Exists(_saveFileName + "GDRP"))
        {
            if (UniAndroidPermission.IsPermitted(AndroidPermission.READ_EXTERNAL_STORAGE))
            {
                _caution.SetActive(false);
                _titleImageAni.enabled = true;
            }
            else
            {
                _permissionPopUp.gameObject.SetActive(true);
                _permissionPopUp.SetTrigger("Open");
            }
        }
        else
        {
            CheckGDRP();
        }
    }

    private void CheckGDRP()
    {
        _gDRPPopUp.gameObject.SetActive(true);
        _gDRPPopUp.SetTrigger("Open");
    }

    public void ClickReadBtn()
    {
        Application.OpenURL("https://game-service.evdelia.com/privacy");
    }

    public void ClickAgreeBtn()
    {
        // Each click flips the flag and makes both marks match it.
        if (_gDRPOk)
        {
            _gDRPOk = false;
            _gDRPMark[0].SetActive(false);
            _gDRPMark[1].SetActive(false);
        }
        else
        {
            _gDRPOk = true;
            _gDRPMark[0].SetActive(true);
            _gDRPMark[1].SetActive(true);
        }
    }

    public void ClickAgreeOKBtn()
    {
        // Saving the flag first means the LoadStart call below takes the permission branch.
        ES2.Save(true, _saveFileName + "GDRP");
        _gDRPPopUp.gameObject.SetActive(false);
        LoadStart();
    }

    public void RequestPermission()
    {
        if (!UniAndroidPermission.IsPermitted(AndroidPermission.READ_EXTERNAL_STORAGE))
        {
            // The request passes no callbacks, so the popup stays open; calling this again once
            // the permission is granted takes the else branch and reveals the title.
            UniAndroidPermission.RequestPermission(AndroidPermission.READ_EXTERNAL_STORAGE, null, null, null);
        }
        else
        {
            _permissionPopUp.gameObject.SetActive(false);
            _caution.SetActive(false);
            _titleImageAni.enabled = true;
        }
    }

    public void ClickPlayBtn()
    {
        _btn.PlaySound();
        // A value outside 0 to 3 matches no case, so the click only plays the sound.
        switch (_sceneProccess)
        {
            case 0:
                _load.LoadStart("Story");
                break;
            case 1:
                _load.LoadStart("Select");
                break;
            case 2:
                _load.LoadStart("Tutorial");
                break;
            case 3:
                _load.LoadStart("Play");
                break;
        }
    }

    private void SetLanguage()
    {
        // Each listed language maps to a fixed index into _setLanguage, so that array needs 15
        // entries in this order; unlisted languages fall back to index 0, as English does. The
        // index is saved as LangNum so later launches reuse it instead of the device language.
        switch (_lang)
        {
            case SystemLanguage.English:
                _setLanguage[0].ApplyLanguage();
                _langNum = 0;
                break;
            case SystemLanguage.Korean:
                _setLanguage[1].ApplyLanguage();
                _langNum = 1;
                break;
            case SystemLanguage.French:
                _setLanguage[2].ApplyLanguage();
                _langNum = 2;
                break;
            case SystemLanguage.German:
                _setLanguage[3].ApplyLanguage();
                _langNum = 3;
                break;
            case SystemLanguage.Indonesian:
                _setLanguage[4].ApplyLanguage();
                _langNum = 4;
                break;
            case SystemLanguage.Italian:
                _setLanguage[5].ApplyLanguage();
                _langNum = 5;
                break;
            case SystemLanguage.Japanese:
                _setLanguage[6].ApplyLanguage();
                _langNum = 6;
                break;
            case SystemLanguage.Portuguese:
                _setLanguage[7].ApplyLanguage();
                _langNum = 7;
                break;
            case SystemLanguage.Russian:
                _setLanguage[8].ApplyLanguage();
                _langNum = 8;
                break;
            case SystemLanguage.Spanish:
                _setLanguage[9].ApplyLanguage();
                _langNum = 9;
                break;
            case SystemLanguage.Turkish:
                _setLanguage[10].ApplyLanguage();
                _langNum = 10;
                break;
            case SystemLanguage.ChineseSimplified:
                _setLanguage[11].ApplyLanguage();
                _langNum = 11;
                break;
            case SystemLanguage.ChineseTraditional:
                _setLanguage[12].ApplyLanguage();
                _langNum = 12;
                break;
            case SystemLanguage.Thai:
                _setLanguage[13].ApplyLanguage();
                _langNum = 13;
                break;
            case SystemLanguage.Vietnamese:
                _setLanguage[14].ApplyLanguage();
                _langNum = 14;
                break;
            default:
                _setLanguage[0].ApplyLanguage();
                _langNum = 0;
                break;
        }
        ES2.Save(_langNum, _saveFileName + "LangNum");
    }


}
