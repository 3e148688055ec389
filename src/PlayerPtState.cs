/*
 * Computes the pets' shared damage inputs instead of a player stat. It derives the artifact power
 * from other equipped items and a multiplicative bonus, broadcasts both through the static
 * PetPowerEvent and stores them so pets enabled later can read them.
 */
using UnityEngine;

public class PlayerPtState : PlayerWpState {
	EquipPet _equipPet;

	[HideInInspector]
	public double _defaultPower;
	public double _bonus;

	public delegate void PetEventHandler(double artifactPower, double bonus);
	public static event PetEventHandler PetPowerEvent;

	protected override void Awake () {
		base.Awake ();
		_equipPet = transform.GetComponent<EquipPet> ();
	}

	public override void TotalValue () {
		// Nothing is computed or broadcast while the equipped pet's top tier level is 1.
		if (_equipPet._maxMakeTearLevel.Equals (1))
			return;
		double artifactPower = 0;
		if(_artifactBonus[1] > 0) {
			_totalEquipPower = 0;
			foreach(UnityEngine.Transform equipList in _gameManager._tapForder[_type].transform) {
				if(equipList.tag.Equals("Equip"))
					_totalEquipPower += equipList.GetComponent<MouseEventEquip>()._power;
			}
			_totalEquipPower -= _equipWeapon._maxMakeTearPower;
			// For example, other items totalling 2000 power with a bonus of 5 give 2000 × 0.001 ×
			// 5 = 10.
			artifactPower = (_totalEquipPower * 0.001) * _artifactBonus[1];
		};
		
		double bonus = _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus) * (1 + 0.01 * _upGradeBonus);

		try {
			// With no pet subscribed, the event is null and invoking it throws a
			// NullReferenceException, which the catch swallows so the values below are still
			// stored.
			PetPowerEvent (artifactPower, bonus);
        } catch(System.NullReferenceException) {
        }

		_defaultPower = artifactPower;
		_bonus = bonus;
	}
}
