/*
 * Calls PlayerState.CrazyAttackEnd 15 seconds after each enable. Disabling the object earlier
 * stops the coroutine, so in that case the call never happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrazyMode : MonoBehaviour
{
	private float _crazyDefaultTime = 15;
	public PlayerState _playerState;

	private void OnEnable()
	{
		StartCoroutine(CrazyAttackEndCoroutine());
	}
	IEnumerator CrazyAttackEndCoroutine()
	{
		yield return new WaitForSeconds(_crazyDefaultTime);
		_playerState.CrazyAttackEnd();
	}
}
