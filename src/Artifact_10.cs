/*
 * Writes the level into the second attack-speed rate, recalculating except while loading.
 */
using UnityEngine;
using UnityEngine.UI;

//모두 공속 증가
public class Artifact_10 : Artifact_03
{
	protected override void Upgrade(bool load)
	{
		_playerState._attackSpeedRate[1] = _curLevel;

		if (!load)
			_playerState.AttackSpeedCalculate();
	}
}
