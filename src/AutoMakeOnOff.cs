/*
 * Drives a once-per-second countdown shown as MM:SS. When it runs out, AutoStart resets it from
 * _delayTime, asks the game manager to auto-make on the current tab and starts a new countdown.
 * Subclasses override AutoStart or the coroutine to change what expiry does.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoMakeOnOff : MonoBehaviour
{
    public GameManager _gameManager;
    public Text _timerCountText;
    public float _delayTime;
    public float _remainTime;

    WaitForSeconds waitTime = new WaitForSeconds(1.0f);

    protected virtual void OnEnable()
    {
        StartCoroutine(AutoTimerCountCoroutine());
    }

    protected virtual IEnumerator AutoTimerCountCoroutine()
    {
        while (true)
        {
            float minutes = Mathf.Floor(_remainTime / 60.0f);
            float seconds = _remainTime % 60.0f;
            _timerCountText.text = string.Format("{0:D2}:{1:D2}", (int)minutes, (int)seconds);

            _remainTime--;

            yield return waitTime;

            // The check runs after the wait. With 3 remaining, it shows 00:03, 00:02 and 00:01;
            // after the third wait _remainTime is 0, so AutoStart runs.
            if(_remainTime < 1)
            {
                AutoStart();

                break;
            }
        }
    }

    protected virtual void AutoStart()
    {
        _remainTime = _delayTime;

        _gameManager.AutoMakeButton(_gameManager._curTap);
        StartCoroutine(AutoTimerCountCoroutine());
    }
}
