/*
 * Countdown whose expiry ends the ad buff instead of restarting the timer.
 */
using UnityEngine;

public class BuffOnOff : AutoMakeOnOff
{
    public Ad_MakeDouble _callBack;

    protected override void AutoStart()
    {
        _callBack.AdBuffEnd();
    }
}
