/*
 * Sets the artifact make-speed to level times the float step, recalculating speed unless loading.
 */
using UnityEngine;
using UnityEngine.UI;

//생성 속도 증가
public class Artifact_18 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_gameManager._artifactSpeed = _curLevel * _calculNumFloat;

		if (!load)
			_gameManager.MakeSpeedCalculate();
	}
}
