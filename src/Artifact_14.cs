/*
 * Copies the level directly into the player's double-attack rate.
 */
using UnityEngine;
using UnityEngine.UI;

//이중 타격 보너스
public class Artifact_14 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_playerState._doubleAttackRate = _curLevel;
	}
}
