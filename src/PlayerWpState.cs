using UnityEngine;

/// <summary>
/// Base class for an equipment stat calculator that sits on an equipment object. It pulls the
/// player, generator and game manager from the parent's ParentComponent in Awake. RootValue must
/// run before TotalValue, which reads _totalRoot. Subclasses override TotalValue to compute other
/// stats.
/// </summary>
public class PlayerWpState : MonoBehaviour {
	protected PlayerState _playerState;
	protected Generator _generator;
	protected EquipWeapon _equipWeapon;
	protected GameManager _gameManager;

	public WarriorUpgrade_Level[] _wUpgrade;
	public double[] _warriorBonus;
	public double _totalRoot;
	public double _totalEquipPower;
	public double _combineBonus;
	public double[] _artifactBonus;
	public int _upGradeBonus;
	public int _type;
	public bool _artifact;
	public bool _load;
	
	protected virtual void Awake () {
		_playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
		_generator = transform.parent.GetComponent<ParentComponent>()._generator;
		_gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
		_equipWeapon = GetComponent<EquipWeapon> ();
	}

	public virtual void TotalValue() {
		// For example, if the other Equip-tagged items total 2000 power and _artifactBonus[2] is
		// 5, the base grows by 2000 × 0.001 × 5 = 10.
		double powerTotal = 98 + _equipWeapon._maxMakeTearPower;
		if(_artifactBonus[2] > 0) {
			_totalEquipPower = 0;
			foreach(Transform equipList in _gameManager._tapForder[_type].transform) {
				if(equipList.CompareTag("Equip"))
					_totalEquipPower += equipList.GetComponent<MouseEventEquip>()._power;
			}
			// The equipped item is already counted in the base, so its power is subtracted from
			// the folder sum.
			_totalEquipPower -= _equipWeapon._maxMakeTearPower;
			powerTotal += (_totalEquipPower * 0.001) * _artifactBonus[2];
		}
		_playerState._totalDamage = System.Math.Round 
			(powerTotal * _totalRoot * (1 + 0.01 * _warriorBonus[0]) * (1 + 0.01 * _warriorBonus[1]) * (1 + 0.01 * _artifactBonus[0]) * (1 + 0.01 * _generator._stageBonus) * (1 + 0.01 * _combineBonus));
		// Crit damage raises the rounded normal damage by the crit stat plus _artifactBonus[1]
		// percent. For example, 100 and 20 give ×2.2.
		_playerState._criTotalDamage = System.Math.Round (_playerState._totalDamage * (1 + 0.01 * (_playerState._criticalDamage + _artifactBonus[1])));

		_gameManager.ShowPowertext (false, _gameManager._powerText[_type], _playerState._totalDamage, _gameManager._powerScaleAni[_type]);
	}	
	
	public virtual void RootValue() {
		// The root factor doubles per combined upgrade level. For example, levels 1 and 2 give 2^3
		// = 8.
		_totalRoot = System.Math.Pow (2, _wUpgrade [0]._curRoot + _wUpgrade[1]._curRoot);
	}
}
