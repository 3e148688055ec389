/*
 * Drains the warrior bar from full to empty over _limitTime seconds after each enable. If the boss
 * still has HP when the bar empties, it raises StageBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossTimer : MonoBehaviour
{
	public double _bossHp;
	public float _limitTime;
	public Image _bossHpBar;
	public Image _warriorHpBar;

	public delegate void StageBackEventHandler();
	public static event StageBackEventHandler StageBack;
	private void OnEnable()
	{
		_warriorHpBar.fillAmount = 1;
		_bossHpBar.fillAmount = 1;
		StartCoroutine(WarriorHpCoroutine());
	}
	IEnumerator WarriorHpCoroutine()
	{
		float delayTime = _limitTime;
		while (true)
		{
			yield return null;
			// For example, with a _limitTime of 30 each frame removes deltaTime/30, so the bar
			// empties in about 30 seconds.
			_warriorHpBar.fillAmount -= Time.deltaTime / delayTime;
			if(_warriorHpBar.fillAmount <= 0)
			{
				if(_bossHp != 0)
				{
					StageBack();
				}
				yield break;
			}
		}
	}
}
