/*
 * Sets the second coin rate to step times level, and recalculates monster coins unless loading.
 */
using UnityEngine;
using UnityEngine.UI;

//보석 량 증가
public class Artifact_11 : Artifact_03
{
	protected override void Upgrade(bool load)
	{
		_gameManager._getCoinRate[1] = _calculNum * _curLevel;

		if (!load)
			_generator.MonsterCoinCalculate();
	}
}
