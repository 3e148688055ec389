/*
 * Counts down the dungeon time once a second into the stage text, starting from the StageManager
 * value rounded down. Each tick is written back to StageManager. Once the value drops below zero,
 * it stores 0 and ends the dungeon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungenTimer : MonoBehaviour
{
	public StageManager _stageManager;
	public float _remainTime;

	private WaitForSeconds timerTime = new WaitForSeconds(1);

	private void OnEnable()
	{
		_remainTime = Mathf.Floor(_stageManager._specialRemainTime);
        StartCoroutine(TimerCountCoroutine());
	}
	IEnumerator TimerCountCoroutine()
	{
		while (true)
		{
			float minutes = Mathf.Floor(_remainTime / 60f);
			float seconds = _remainTime % 60f;
			_stageManager._stageText.text = string.Format("{0:D2}:{1:D2}", (int)minutes, (int)seconds);
			yield return timerTime;                   //초 조정
			_remainTime -= 1;
			_stageManager._specialRemainTime = _remainTime;
			// With 3 seconds left, the text shows 03, 02, 01 and 00; the next tick reaches -1 and
			// ends the dungeon.
			if (_remainTime<0)                      //처음 데드라인 시간
			{
                _remainTime = 0;
				_stageManager._specialRemainTime = _remainTime;
				_stageManager.EndDungen();
                yield break;
			}
		}
	}
}
