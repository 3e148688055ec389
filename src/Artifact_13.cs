/*
 * Sets the second critical rate to level times the integer step.
 */
using UnityEngine;
using UnityEngine.UI;

//해머 치명타 피해
public class Artifact_13 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_playerState._criticalRate[1] = _curLevel * _calculNum;
	}
}
