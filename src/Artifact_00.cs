/*
 * A variant whose displayed value is a float: _initDataFloat plus _calculNumFloat per level, shown
 * with at most one decimal. For example, a base of 1 and a step of 0.5 at level 3 show 2.5. Its
 * own upgrade copies the level into the generator's _crazyModeRate.
 */
using UnityEngine;
using UnityEngine.UI;

//현재 스텟 비율
public class Artifact_00 : Artifact_03
{
	public float _initDataFloat;
	public float _calculNumFloat;

	protected override void CheckMaxLevel()
	{
		if (_curLevel >= _maxLevel)
		{
			_curLevelText.text = "Max";
			_nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel) * _calculNumFloat);
			_curInfoText.enabled = false;
		}
		else
		{
			_curInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel) * _calculNumFloat);
			_nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel + 1) * _calculNumFloat);
		}
	}

	protected override void Upgrade(bool load)        //비율
	{
		_generator._crazyModeRate = _curLevel;
	}
}
