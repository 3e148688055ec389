/*
 * Sets the anvil skill time to 60 plus 2.4 per level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_19 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_gameManager._anvilSkillTime = 60 + _curLevel * 2.4f;
	}
}
