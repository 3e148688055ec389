/*
 * Writes step times level into the _makeFastRateArt slot chosen by _number, so several instances
 * can each own a slot. Its display allows two decimals, so a step of 0.05 shows as 0.05 and not as
 * 0.1.
 */
using UnityEngine;
using UnityEngine.UI;

//생성 시간 감소
public class Artifact_16 : Artifact_00
{
	public int _number;
	protected override void CheckMaxLevel()
	{
		if (_curLevel >= _maxLevel)
		{
			_curLevelText.text = "Max";
			_nextInfoText.text = string.Format("{0:0.##}", _initDataFloat + (_curLevel) * _calculNumFloat);
			_curInfoText.enabled = false;
		}
		else
		{
			_curInfoText.text = string.Format("{0:0.##}", _initDataFloat + (_curLevel) * _calculNumFloat);
			_nextInfoText.text = string.Format("{0:0.##}", _initDataFloat + (_curLevel + 1) * _calculNumFloat);
		}
	}
	protected override void Upgrade(bool load)
	{
		_gameManager._makeFastRateArt[_number] = _calculNum * _curLevel;
	}
}
