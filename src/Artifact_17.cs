/*
 * Sets the lightning rate to 50 plus the level.
 */
using UnityEngine;
using UnityEngine.UI;

//번개치기 확률
public class Artifact_17 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_playerState._lightningRate = 50 + _curLevel;
	}
}
