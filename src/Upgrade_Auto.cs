/*
 * Upgrade that sets the auto-make timer's delay from its level and carries the timer's remaining
 * time across saves, pause-resume and restarts through the save/load time events. At level 0 the
 * info button is hidden, only the price shows, and the remaining time is neither saved nor
 * restored. An on/off switch shows or hides the timer button and is persisted. Level and remaining
 * time both go into the dictionary export and import.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Upgrade_Auto : WarriorUpgrade
{
    public AutoMakeOnOff _autoMakeOnOff;

    public int _maxLevel;
    public int _initData;
    public int _calculNum;

    public Text _priceText;
    public Button _buyBtn;

    public GameObject _timerBtn;
    public GameObject _totalBtn;

    /// <summary>
    /// Mirrors whether _timerBtn is active. Load and ClickOnOffBtn keep the two in step, and the
    /// value is saved under the "Auto" tag.
    /// </summary>
    bool _on = true;

    protected override void OnEnable()
    {
        base.OnEnable();

        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += TimeLoad;
        SaveLoadData.TimeSaveEvent += TimeSave;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= TimeLoad;
        SaveLoadData.TimeSaveEvent -= TimeSave;
    }

	protected virtual void Start()
	{
		_buyBtnImage = _buyBtn.GetComponent<Image>();
	}

    protected override void CheckMaxLevel()
    {
        // Level 0 hides the info panel and shows only the first price, 50 × (0 + 1) = 50.
        if(_curLevel.Equals(0))
        {
            _totalBtn.SetActive(false);
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);
        }
        else
        {
            _totalBtn.SetActive(true);
            //맥스 체크
            if (_curLevel.Equals(_maxLevel))
            {
                _priceText.text = "Max";
                // The delay uses level - 1 because level 1 is the first owned level. With
                // _initData 10 and _calculNum 2, level 1 shows 10 and level 3 shows 14.
                _nextInfoText.text = (_initData + (_curLevel - 1) * _calculNum).ToString();

                _curInfoText.enabled = _buyBtn.interactable = false;
            }
            else
            {
                PriceCalculate();

                _priceText.text = _bigNumber.ChangeBigNumber(_price);
                _curInfoText.text = (_initData + (_curLevel - 1) * _calculNum).ToString();
                _nextInfoText.text = (_initData + _curLevel * _calculNum).ToString();
            }
        }
    }

    protected virtual void PriceCalculate()
    {
		// 50 per next level, capped at 300: level 0 costs 50, level 2 costs 150, and level 5 and
		// up cost 300.
		_price = 50 * (_curLevel + 1);

        if (_price > 300) _price = 300;
    }

    protected override void Upgrade(bool load)
    {
        _autoMakeOnOff._delayTime = _initData + (_curLevel - 1) * _calculNum;

        // _remainTime is kept unless it is at or above the new delay. In that case the timer
        // button is switched off and on, so components under it receive OnDisable and OnEnable
        // again.
        if( _autoMakeOnOff._remainTime >= _autoMakeOnOff._delayTime)
        {
            _timerBtn.SetActive(false);
            _timerBtn.SetActive(true);
        }
    }

    public void ClickOnOffBtn()
    {
        if(_on == false)
        {
            _timerBtn.SetActive(true);
            _on = true;
            ES2.Save(true, _saveFileName + _saveName + _saveNum + "Auto");
        }
        else
        {
            _timerBtn.SetActive(false);
            _on = false;
            ES2.Save(false, _saveFileName + _saveName + _saveNum + "Auto");
        }

        if(_autoMakeOnOff._remainTime < 0)
        {
            _autoMakeOnOff._remainTime = 0;
        }
    }

    protected virtual void TimeSave()
    {
        if (_curLevel != 0)
        {
            ES2.Save(_autoMakeOnOff._remainTime, _saveFileName + _saveName + _saveNum + "RT");
        }
    }

    protected virtual void TimeLoad(ES2Data es2data, float time)
    {
        if (_curLevel != 0)
        {
            _autoMakeOnOff._delayTime = _initData + (_curLevel - 1) * _calculNum;

            if (es2data.TagExists(_saveName + _saveNum + "RT"))
            {
                _autoMakeOnOff._remainTime = es2data.Load<float>(_saveName + _saveNum + "RT");
            }

            // time is subtracted from the stored remaining time. With delay 10 and 7 stored:
            // elapsed 3 gives 4, and elapsed 9 gives -2, which resets to the full 10. A stored 15
            // with elapsed 2 gives 13, which is above the delay and becomes 0.
            _autoMakeOnOff._remainTime = _autoMakeOnOff._remainTime - time;

            if(_autoMakeOnOff._remainTime <= 0)
            {
                _autoMakeOnOff._remainTime = _autoMakeOnOff._delayTime;
            }

            if(_autoMakeOnOff._remainTime > _autoMakeOnOff._delayTime)
            {
                _autoMakeOnOff._remainTime = 0;
            }

        }
    }

	/// <summary>
	/// Unlike the base Load, this never calls Upgrade. The delay is restored by TimeLoad instead,
	/// and the saved switch shows or hides the timer button.
	/// </summary>
	protected override void Load(ES2Data es2data)
	{
		if(es2data.TagExists(_saveName + _saveNum))
		{
			_curLevel = es2data.Load<int>(_saveName + _saveNum);
			_curLevelText.text = _curLevel.ToString();
			CheckMaxLevel();

            string autoTag = _saveName + _saveNum + "Auto";
            if (es2data.TagExists(autoTag))
            {
                bool on = es2data.Load<bool>(autoTag);

                if(on == true)
                {
                    _timerBtn.SetActive(true);
                    _on = true;
                }
                else
                {
                    _timerBtn.SetActive(false);
                    _on = false;
                }
            }
		}
		else
		{
			_curLevelText.text = _curLevel.ToString();
			CheckMaxLevel();
		}
	}

	protected override void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
	{
		if (es2data.TagExists(_saveName + _saveNum))
		{
			dic.Add(_saveName + _saveNum, _curLevel.ToString());

            dic.Add(_saveName + _saveNum + "RT", _autoMakeOnOff._remainTime.ToString());

        }
	}

	protected override void RenreviaLoad(Dictionary<string, string> dic)
	{
		if(dic.ContainsKey(_saveName + _saveNum))
		{
			ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
            // The "RT" entry must exist whenever the level entry does, since the dictionary
            // indexer throws on a missing key.
            ES2.Save(float.Parse(dic[_saveName + _saveNum + "RT"].ToString()), _saveFileName + _saveName + _saveNum + "RT");
        }
	}
}
