/*
 * Buff countdown that rounds the remaining time to whole seconds. While the shop label and the
 * matching buff popup are shown, it copies the MM:SS text into them. Once fewer than
 * _disCountBuffTime seconds remain, it opens the shop buff popup. When the time drops below zero,
 * it ends the buff through the inherited AutoStart and then resets the shop buff.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopBuffOnOff : BuffOnOff
{
    public PopUpManager _popUpManager;
    public ShopBuff _shopBuff;
    GameObject _buffDiscountPopUp;
    
    public Text _shopText;

    public int _typeNum;

    public float _disCountBuffTime = 180;

    WaitForSeconds delaytime = new WaitForSeconds(1);

    void Awake()
    {
        // _popUpManager and _typeNum must already be set when Awake runs, since the loop tests
        // this cached popup for visibility.
        _buffDiscountPopUp = _popUpManager._buffPopUp[_typeNum].gameObject;
    }

    protected override IEnumerator AutoTimerCountCoroutine()
    {
        _remainTime = Mathf.Round(_remainTime);

        while (true)
        {
            float minutes = Mathf.Floor(_remainTime / 60.0f);
            float seconds = _remainTime % 60.0f;

			_timerCountText.text = string.Format("{0:D2}:{1:D2}", (int)minutes, (int)seconds);

            if(_buffDiscountPopUp.activeInHierarchy)
            {
                _popUpManager._buffTimerText[_typeNum].text = _timerCountText.text;
            }

            if(_shopText.gameObject.activeInHierarchy)
            {
                _shopText.text = _timerCountText.text;
            }

            _remainTime--;

            yield return delaytime;

            if (_remainTime < _disCountBuffTime)
            {
                if (_shopBuff._popUpOpen == false)
                {
                    _shopBuff.StartPopUp();
                }

                // The base loop stops once the time falls below 1. This one waits until it falls
                // below 0, so the buff lasts one tick longer: from 2 it ends after the third wait,
                // at -1.
                if(_remainTime < 0)
                {
                    AutoStart();

                    _shopBuff.Init();
                    break;
                }

            }
        }
    }
}
