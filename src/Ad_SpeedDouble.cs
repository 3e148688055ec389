/*
 * Variant of the timed buff that raises the player's speed. Starting sets
 * _playerState._rewardSpeed to _rewardValue and ending clears it, each time followed by
 * recalculating both attack speed and move speed. Ending also deletes the saved timer tag.
 */
using UnityEngine;

public class Ad_SpeedDouble : Ad_MakeDouble
{
    PlayerState _playerState;

    protected override void Awake()
    {
        base.Awake();
        _playerState = transform.root.GetComponent<ParentComponent>()._playerState;
    }

    public override void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        _playerState._rewardSpeed = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _playerState.AttackSpeedCalculate();
        _playerState.MoveSpeedCalculate();
    }

    public override void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _playerState._rewardSpeed = 0;
        _buffIcon.gameObject.SetActive(false);
        _playerState.AttackSpeedCalculate();
        _playerState.MoveSpeedCalculate();
        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }
}
