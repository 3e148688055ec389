/// <summary>
/// Computes the lightning damage stat. Base power is 98 plus the equipped item's power, and when
/// _artifactBonus[2] is positive each point adds 0.1% of the other Equip-tagged items' combined
/// power. It then multiplies by the root factor and percentage bonuses, including the upgrade
/// bonus, and rounds. Critical lightning is 20 times that, raised by _artifactBonus[1] percent, and
/// the plain value is shown on the tab's power text.
/// </summary>
public class PlayerHmState : PlayerWpState {
	public override void TotalValue () {
		double powerTotal = 98 + _equipWeapon._maxMakeTearPower;
		if(_artifactBonus[2] > 0) {
			_totalEquipPower = 0;
			foreach(UnityEngine.Transform equipList in _gameManager._tapForder[_type].transform) {
				if(equipList.tag.Equals("Equip"))
					_totalEquipPower += equipList.GetComponent<MouseEventEquip>()._power;
			}
			_totalEquipPower -= _equipWeapon._maxMakeTearPower;
			powerTotal += (_totalEquipPower * 0.001) * _artifactBonus[2];
		}
		_playerState._lightningDmg = System.Math.Round 
			(powerTotal * _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus) * (1 + 0.01 * _upGradeBonus));
		_playerState._criLightningDmg = 20 * _playerState._lightningDmg * (1 + 0.01 * _artifactBonus[1]);

		_gameManager.ShowPowertext (false, _gameManager._powerText[_type], _playerState._lightningDmg, _gameManager._powerScaleAni[_type]);
	}
}
