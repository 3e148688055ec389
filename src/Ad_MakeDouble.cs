/*
 * Base class for a timed buff started by an ad, the shop or mail. StartTimerCountCoroutine sets
 * the remaining time on _buffIcon, applies _rewardValue as the make-speed bonus and shows the
 * icon. AdBuffEnd reverses these steps and deletes the saved time. The remaining time is stored
 * under the tag _saveName + _saveNum. SaveLoadData and RenreViaManager events drive saving, reloading
 * after a restart or pause, and copying to the cloud. Subclasses override the start and end steps
 * to change a different stat.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ad_MakeDouble : MonoBehaviour
{
    protected GameManager _gameManager;
    protected PopUpManager _popUpManager;

    public BuffOnOff _buffIcon;
    public ShopBuff _shopBuff;

    public int _rewardValue;
    /// <summary>
    /// _saveName and _saveNum together form the save tag, so each buff instance needs a distinct
    /// pair.
    /// </summary>
    public string _saveName;
    public string _saveNum;

    /// <summary>
    /// Assigned in TimeLoad: the save as it was loaded.
    /// </summary>
    protected ES2Data loadData;
    protected string _saveFileName = "Save.txt?tag=";

    protected virtual void Awake()
    {
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
    }

    public virtual void OnEnable()
    {
        SaveLoadData.TimeSaveEvent += TimeSave;
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += PauseOnLoad;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    public virtual void OnDisable()
    {
        SaveLoadData.TimeSaveEvent -= TimeSave;
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= PauseOnLoad;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    //메일로 인한 무료버프
    public virtual void MailUpgrade(double doubleTime)
    {
        // doubleTime is multiplied by 60 for the timer; for example, 30 becomes 1800.
        float _delyTime = (float)doubleTime * 60;

        // A running buff is extended rather than restarted, so the time adds to what is left.
        if (_buffIcon.gameObject.activeInHierarchy)
        {
            _buffIcon._remainTime = _delyTime + _buffIcon._remainTime;
            return;
        }
        StartTimerCountCoroutine(_delyTime);
    }

    public virtual void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        // The bonus is assigned, not added, so starting the buff again does not stack it.
        _gameManager._rewardSpeed = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _gameManager.MakeSpeedCalculate();
    }

    public virtual void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _gameManager._rewardSpeed = 0;
        _buffIcon.gameObject.SetActive(false);
        _gameManager.MakeSpeedCalculate();
        // The saved tag is removed so that a later TimeLoad does not restart an ended buff.
        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }

    // ***************************  SaveLoad  **************************************

    protected virtual void TimeSave()
    {
        // Zero or negative times are never written, so an ended buff leaves behind only a tag
        // written earlier.
        if (_buffIcon._remainTime > 0)
        {
            ES2.Save(_buffIcon._remainTime, _saveFileName + _saveName + _saveNum);
        }
    }

    protected virtual void TimeLoad(ES2Data es2data, float time)
    {
        loadData = es2data;
        if (es2data.TagExists(_saveName + _saveNum))
        {
            // The saved value is reduced by time and rounded to a whole number before use.
            _buffIcon._remainTime = es2data.Load<float>(_saveName + _saveNum);
            _buffIcon._remainTime = _buffIcon._remainTime - time;
            _buffIcon._remainTime = Mathf.Round(_buffIcon._remainTime);
            if (_buffIcon._remainTime > 0)
            {
                StartTimerCountCoroutine(_buffIcon._remainTime);
                if (_shopBuff != null)
                {
                    _shopBuff._buyBtn.SetActive(false);
                    // Example: 300 saved with time 130 leaves 170, which restarts the buff and
                    // shows the discount button because it is under 180. 200 left would show the
                    // lock button instead.
                    if (_buffIcon._remainTime < 180)
                    {
                        _shopBuff._disCountBtn.SetActive(true);
                    }
                    else
                    {
                        _shopBuff._lockBtn.SetActive(true);
                    }
                }
            }
            else
            {
                // A buff that ran out meanwhile is zeroed and its tag deleted. Its stat is not
                // touched, because StartTimerCountCoroutine was never called for it.
                _buffIcon._remainTime = 0;
                if (es2data.TagExists(_saveName + _saveNum))
                {
                    ES2.Delete(_saveFileName + _saveName + _saveNum);
                }
            }
        }
    }

    protected virtual void PauseOnLoad(ES2Data es2data, float time)
    {
        // Only a buff whose icon is showing is adjusted. The saved value is used when present;
        // otherwise the in-memory time is reduced instead.
        if (_buffIcon.gameObject.activeInHierarchy)
        {
            if (es2data.TagExists(_saveName + _saveNum))
            {
                _buffIcon._remainTime = es2data.Load<float>(_saveName + _saveNum);
            }
            _buffIcon._remainTime = _buffIcon._remainTime - time;
            _buffIcon._remainTime = Mathf.Round(_buffIcon._remainTime);
            if (_buffIcon._remainTime > 0)
            {
                // Unlike TimeLoad, the buy button is not touched here; only the discount or lock
                // button is turned on.
                if (_shopBuff != null)
                {
                    if (_buffIcon._remainTime < 180)
                    {
                        _shopBuff._disCountBtn.SetActive(true);
                    }
                    else
                    {
                        _shopBuff._lockBtn.SetActive(true);
                    }
                }
            }
            else
            {
                if (_shopBuff != null)
                {
                    // When the time has run out, the shop entry is reset and AdBuffEnd removes the
                    // bonus and the saved tag.
                    _shopBuff.Init();
                }
                AdBuffEnd();
            }
        }
    }


    protected virtual void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            // Only buffs with a local tag are sent. The value sent is the in-memory time, and Add
            // throws if the key is already in dic.
            dic.Add(_saveName + _saveNum, _buffIcon._remainTime.ToString());
        }
    }

    protected virtual void RenreviaLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            // The cloud value goes into the local save only and takes effect at the next TimeLoad.
            // float.Parse uses the current culture and throws on text it cannot read.
            ES2.Save(float.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
        }
    }
}
