/*
 * Writes the level into the second move-speed rate, recalculating except while loading.
 */
using UnityEngine;
using UnityEngine.UI;

//모든 이동 속도 증가
public class Artifact_12 : Artifact_03
{
	protected override void Upgrade(bool load)
	{
		_playerState._moveSpeedRate[1] = _curLevel;

		if (!load)
			_playerState.MoveSpeedCalculate();
	}
}
