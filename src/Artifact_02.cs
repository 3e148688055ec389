/*
 * Sets the player's crazy-mode time to 15 plus the artifact level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_02 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_playerState._crazyModeTime = 15 + _curLevel;
	}
}
