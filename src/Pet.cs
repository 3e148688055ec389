/*
 * Runs a pet that mirrors the player's state through static events. MoveEvent and AttackEvent swap
 * its two animation objects and set the attack interval, and AttackStartEvent hands it the current
 * target. A looping coroutine re-activates the _petAttack object once per interval while
 * attacking, and PetAttack hides it again and deals _petDmg to the target. Damage starts from a
 * tier-based power in Awake, and PlayerPtState.PetPowerEvent recomputes it from the shared
 * artifact power and bonus.
 */
using UnityEngine;
using System.Collections;

public class Pet : MonoBehaviour {
	public PlayerPtState _PlayerPtState;
	public PlayerState _playerState;
	public MonsterDamage _monsterDamage;
	public GameObject _petAttack;
	public GameObject[] _petAniObject;
	public int _oriPosNum;
	public int _posNum;
	public int _tearLevel;
	public float _delayTime;
	float _speedTime;

	double _petDmg;
	public double _power;

    bool _attacking;
	WaitForSeconds _attackSpeed;

	void Awake () {
		// Base power doubles per tier and the two delay values scale it. For example, tier 3 gives
		// 2^2 = 4, a 2.76 delay gives round(4.8) = 5, and adding 98 gives 103.
		_power = System.Math.Pow (2, _tearLevel - 1); 
		if (_delayTime == 2.76f) {
			_power = System.Math.Round (_power * 1.2);
		} else if (_delayTime == 1.84f) {
			_power = System.Math.Round (_power * 0.8);
		}
		_power +=98;
		_petDmg = _power;
	}

	void Start () {
		_monsterDamage = _playerState._monsterDamage;
	}

    void OnEnable() {
		PlayerState.MoveEvent += MoveEvent;
		PlayerState.AttackEvent += AttackEvent;
        MonsterMove.AttackStartEvent += AttackStartEvent;
        PlayerPtState.PetPowerEvent += PetPowerEvent;
		// Applies the values PlayerPtState last stored, since its broadcast may have fired before
		// this pet was enabled.
		PetPowerEvent (_PlayerPtState._defaultPower, _PlayerPtState._bonus);
        StartAttackCoroutine();
    }

	void OnDisable() {
		PlayerState.MoveEvent -= MoveEvent;
		PlayerState.AttackEvent -= AttackEvent;
        MonsterMove.AttackStartEvent -= AttackStartEvent;
        PlayerPtState.PetPowerEvent -= PetPowerEvent;
	}

	public void StartAttackCoroutine () {
		// Syncs the animation objects and interval with the player's current state before the loop
		// starts.
		if (_playerState._attacking)
			AttackEvent ();
		else
			MoveEvent (_playerState._moveSpeedTotal);

		StartCoroutine (AttackCoroutine ());
    }

	void AttackStartEvent (MonsterDamage monsterDamage) {
		_monsterDamage = monsterDamage;
	}

	public void MoveEvent (float speed) {
		_attacking = false;
		_petAniObject [1].SetActive (false);
		_petAniObject [0].SetActive (true);
    }

	public void AttackEvent () {
		_attacking = true;
		_petAniObject [0].SetActive (false);
		_petAniObject [1].SetActive (true);

		// The interval shrinks as the player's attack speed grows. For example, 2.76 / 1.5 = 1.84
		// seconds. Until this runs, _attackSpeed is null, and yielding null waits a single frame.
		_speedTime = _delayTime / _playerState._attackSpeedTotal;
		_attackSpeed = new WaitForSeconds (_speedTime);

	}

	void PetPowerEvent (double artifactPower, double bonus) {
		// Damage is (power + artifact power) × bonus, rounded. A zero result, for example from a
		// zero bonus, falls back to the bare tier power.
		_petDmg = System.Math.Round ((_power + artifactPower) * bonus);
		if (_petDmg == 0)
			_petDmg = _power;
	}

    IEnumerator AttackCoroutine() {
		while (true) {
			// The coroutine keeps ticking while moving but only fires an attack while _attacking
			// is set.
			if(_attacking)
				_petAttack.SetActive(true);
			yield return _attackSpeed;
		}
	}

	public void PetAttack () {
		// Hiding the attack object lets the coroutine re-activate it on the next tick.
		_petAttack.SetActive (false);
		if (_monsterDamage != null)
			_monsterDamage.Damaged (false, _petDmg, _posNum + 1);
	}

}
