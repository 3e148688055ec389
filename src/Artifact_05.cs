/*
 * Like its parent, but writes bonus slot 2 and raises the _artifact flag whenever the level is
 * above zero.
 */
using UnityEngine;
using UnityEngine.UI;

//도끼 아이템 강화 효과
public class Artifact_05 : Artifact_04
{
	protected override void Upgrade(bool load)
	{
		if (_curLevel > 0)
		{
			_playerWpState._artifact = true;
		}
		_playerWpState._artifactBonus[2] = _curLevel * 10;
		if (!load)
			_playerWpState.TotalValue();
	}
}
