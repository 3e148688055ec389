/*
 * Sets the generator's _artifactBonus to level times the float step.
 */
using UnityEngine;
using UnityEngine.UI;

//돈 획득
public class Artifact_09 : Artifact_00
{
	protected override void Upgrade(bool load)
	{
		_generator._artifactBonus = _curLevel * _calculNumFloat;
	}
}
