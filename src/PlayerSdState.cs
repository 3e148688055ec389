/*
 * Computes player HP. The same power formula, with the equipment bonus driven by
 * _artifactBonus[1], is rounded and added to a fixed base of 1500. The power text shows only the
 * part above that base.
 */
using UnityEngine;

public class PlayerSdState : PlayerWpState {
	public override void TotalValue () {
		double powerTotal = 98 + _equipWeapon._maxMakeTearPower;
		if(_artifactBonus[1] > 0) {
			_totalEquipPower = 0;
			foreach(UnityEngine.Transform equipList in _gameManager._tapForder[_type].transform) {
				if(equipList.tag.Equals("Equip"))
					_totalEquipPower += equipList.GetComponent<MouseEventEquip>()._power;
			}
			_totalEquipPower -= _equipWeapon._maxMakeTearPower;
			powerTotal += (_totalEquipPower * 0.001) * _artifactBonus[1];
		}
		_playerState._hp = 1500 + System.Math.Round 
			(powerTotal * _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus));
		// Subtracting the base shows only the equipment-derived part. For example, an HP of 1750
		// displays 250.
		double UiHp = _playerState._hp - 1500;

		_gameManager.ShowPowertext (false, _gameManager._powerText[_type], UiHp, _gameManager._powerScaleAni[_type]);
	}
}
