/*
 * Writes ten per level into bonus slot 0 and never touches the _artifact flag.
 */
using UnityEngine;
using UnityEngine.UI;

//칼 아이템 강화 효과
public class Artifact_06 : Artifact_04
{
	protected override void Upgrade(bool load)
	{
		_playerWpState._artifactBonus[0] = 10 * _curLevel;
		if (!load)
			_playerWpState.TotalValue();
	}
}
