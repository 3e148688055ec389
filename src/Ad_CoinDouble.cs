/*
 * Variant of the timed buff that raises monster coin rewards. Starting sets
 * _gameManager._rewardCoin to _rewardValue and ending clears it, and both are followed by the
 * Generator recalculating monster coins. Ending also deletes the saved timer.
 */
using UnityEngine;

public class Ad_CoinDouble : Ad_MakeDouble
{
    private Generator _generator;

    protected override void Awake()
    {
        base.Awake();
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
    }

    public override void StartTimerCountCoroutine(float delayTime)
    {
        _buffIcon._remainTime = delayTime;
        _gameManager._rewardCoin = _rewardValue;
        _buffIcon.gameObject.SetActive(true);
        _generator.MonsterCoinCalculate();
    }

    public override void AdBuffEnd()
    {
        _buffIcon._remainTime = 0;
        _gameManager._rewardCoin = 0;
        _buffIcon.gameObject.SetActive(false);
        _generator.MonsterCoinCalculate();
        if (ES2.Exists(_saveFileName + _saveName + _saveNum))
        {
            ES2.Delete(_saveFileName + _saveName + _saveNum);
        }
    }
}
