/*
 * Each time the countdown expires, restarts the timer and runs auto-combine for the current tab.
 */
using UnityEngine;

public class AutoCombineOnOff : AutoMakeOnOff
{
    protected override void AutoStart()
    {
        //다시 시간을 리셋해주고
        _remainTime = _delayTime;
        _gameManager.AutoCombineButton(_gameManager._curTap);
        StartCoroutine(AutoTimerCountCoroutine());
    }
}
