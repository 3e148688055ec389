/*
 * Drives the player's warrior through the move and attack cycle in response to monster appear,
 * attack-start and die events. It broadcasts the static MoveEvent and AttackEvent that pets
 * follow. Speed stats feed both animation speed and the number of hits per swing. Damage, crit and
 * lightning rolls happen in public methods called from outside this class. It also runs a timed
 * crazy mode that boosts speed and damage, and a warrior selection panel that persists the chosen
 * id with ES2.
 */
using UnityEngine;
using System.Collections;

public class PlayerState : MonoBehaviour {
    public GameObject _crazyModeTimer;
    public PopUpManager _popUpManager;
    public ShopManager _shopManager;
	public RectTransform _rect;
	public StageManager _stageManager;
	public Generator _generator;
	public SoundManager _soundManager;
	public GameManager _gameManager;

	/// <summary>
	/// _monsterDamage is the target currently being fought, while _appearMonsterDamage is a monster
	/// that has appeared but has not yet started the fight.
	/// </summary>
	public MonsterDamage _monsterDamage;
    public MonsterDamage _appearMonsterDamage;

	public EquipWeapon[] _equipWeapon;
	public SkillOnOff[] _skillOnOff;
	public Animator[] _playerAnimator;

	public int _rewardSpeed;
	public int _starterSpeed;
	public int _masterSpeed;
	int _crazyModeSpeed;
	
	public float _moveSpeedTotal;
	public float[] _moveSpeedRate;
	public float _attackSpeed;
	public float[] _attackSpeedRate;
	public int _doubleAttackRate;
	public float _crazyModeTime;
	public int _crazyModeDmgRate;
	
	public double _hp;
	public int _hpRate;
	
	public double _totalDamage;
	public double _criTotalDamage;
	public int _criticalDamage;
	public int[] _criticalRate;
	public int _lightningRate;
	public double _lightningDmg;
	public double _criLightningDmg;

	public int _warriorId;
	Animator _warriorAni;
	public GameObject[] _normalBody;
	public GameObject[] _crazyBody;
	public Transform _playerScale;
	public GameObject _blackFire;

	[HideInInspector]
	public bool _cri;
	[HideInInspector]
	public bool _crazyMode;
	
	public int _attackCountNum;
	public float _attackSpeedTotal;
	public bool _attacking;

	public GameObject[] _warriorBox;
	public GameObject[] _priceBox;
	public GameObject _warriorUpgradeBoxTotal;
	public GameObject[] _warriorUpgradeBox;
	public bool[] _warriorBuy;
	int _selectWarrior;
	public int _oriId;

	public delegate void PlayerEventHandler();
	public delegate void PlayerMoveEventHandler(float speed);
	public static event PlayerEventHandler AttackEvent;
	public static event PlayerMoveEventHandler MoveEvent;
	/// <summary>
	/// Positions and scales are cached so the attack and crazy-mode paths reuse them instead of
	/// allocating.
	/// </summary>
	Vector3 _boomPrefabPos = new Vector3 (-0.6f, 3.5f, -1);
	Vector2 _hitPrefabPos = new Vector2 (1, 4);
	WaitForSeconds attackCoroutineTime = new WaitForSeconds (0.1f);
	Vector3 crazySacle = new Vector3(1.15f,1.15f,-1);
	Vector3 crazyEndSacle = new Vector3(1,1,-1);
 
    void OnEnable() {
		SaveLoadData.LoadEventManager += Load;
		MonsterMove.MonsterAppearEvent += MonsterAppearEvent;
		MonsterMove.AttackStartEvent += AttackStartEvent;
		MonsterDamage.MonsterDieEvent += MonsterDieEvent;
	}

	void OnDisable() {
		SaveLoadData.LoadEventManager -= Load;
		MonsterMove.MonsterAppearEvent -= MonsterAppearEvent;
		MonsterMove.AttackStartEvent -= AttackStartEvent;
		MonsterDamage.MonsterDieEvent -= MonsterDieEvent;
	}
    
	void MonsterAppearEvent (MonsterMove monsterMove) {
		// Newly appeared monsters approach at the player's current move speed.
		monsterMove.StartMoveCoroutine(_moveSpeedTotal);
        _appearMonsterDamage = monsterMove._monsterDamage;
    }

	public void MonsterReset (GameObject obj) {
		MonObjectPool.current.PoolObject(obj);
		// Both targets are cleared before Move so that later attacks and lightning strikes find no
		// stale monster.
		_monsterDamage = null;
        _appearMonsterDamage = null;
		Move (_moveSpeedTotal);
		_gameManager.StartObjPool(_gameManager._dieSmokePrefab, _gameManager._dieSmokePrefab.transform.position, null, "Smoke");
		_soundManager._dieBoom.PlaySound();
	}
	
	void MonsterDieEvent (bool dieSuccess, GameObject obj) {
		if(dieSuccess) {
			_gameManager.StartObjPool (_gameManager._skullPrefab, _gameManager._skullPrefab.transform.position, null, "Skull");
			if(!_generator._special) {
				_generator._curMonKillCount ++;
				// The kill counter cycles from 0 to 10 and wraps to 0 on the eleventh kill, and is
				// recorded for the 1-based current chapter.
				if(_generator._curMonKillCount > 10) {
					_generator._curMonKillCount = 0;
				}
				_generator._chapterMonCount[_generator._curChapter-1] = _generator._curMonKillCount;
				// On a normal stage, a boss kill completes the stage and any other kill spawns the
				// next monster. Special stages always regenerate and never count kills.
				if(obj.CompareTag("Boss")) {
                    if (_monsterDamage != null && _monsterDamage._maxBoss) {
						CheckMaxBossDie(_monsterDamage._maxBossNum);
					}
					_stageManager.StageSuccess();
					_gameManager.MonsterDieEvent (true);
				}
				else {
					_generator.Regen ();
					_gameManager.MonsterDieEvent (false);
				}
			}
			else {
				_generator.Regen ();
				_gameManager.MonsterDieEvent (false);
			}
		}
		// The reset runs even when dieSuccess is false, so the player always returns to moving.
		MonsterReset (obj);
	}

	void Move(float speed) {
		_attacking = false;
		// Broadcasting first lets pets switch to their move animation along with the warrior.
		MoveEvent (_moveSpeedTotal);
		SetMove();
	}

	public void AttackSpeedCalculate() {
		// Each speed point adds 1% to attack speed. For example, 150 points give a total of 2.5,
		// which means 1 hit per swing at animation speed 1.5.
		_attackSpeedTotal = 1 + 0.01f * (_attackSpeedRate[0] + _attackSpeedRate[1] + _starterSpeed + _masterSpeed + _rewardSpeed + _crazyModeSpeed);
		// Above 3, the animation speed is capped at 1.8 and the surplus becomes extra hits. For
		// example, 3.5 gives 2 hits, 4.2 gives 3 hits and 5 or more gives 4 hits. Exactly 3 stays
		// in the else branch, with 1 hit at speed 1.8.
		if (_attackSpeedTotal > 3) {
			if(_attackSpeedTotal < 4) {
				_attackCountNum = 2;
			}
			else if(_attackSpeedTotal < 5) {
				_attackCountNum = 3;
			}
			else {
				_attackCountNum = 4;
			}
			_attackSpeed = 1.8f;
		}
		else {
			_attackCountNum = 1;
			_attackSpeed = 0.6f * _attackSpeedTotal;
		}

		// When the player is moving, the new speed is applied only by the next SetAttack.
		if(_attacking)
			_warriorAni.speed = _attackSpeed;
	}

	public void MoveSpeedCalculate() {
		// Move speed adds raw points, not percentages, and the monster regen delay depends on it.
		_moveSpeedTotal = _moveSpeedRate[0] + _moveSpeedRate[1] + _starterSpeed + _masterSpeed + _rewardSpeed + _crazyModeSpeed;
		_generator.RegenDelayCalculate();
		if(!_attacking) {
			// With no target, the player fully re-enters the move state. With a target but no
			// attack yet, it only rebroadcasts and retunes the animation speed.
			if(_monsterDamage == null) {
				Move(_moveSpeedTotal);
			}
			else {
				MoveEvent (_moveSpeedTotal);
				if(_moveSpeedTotal >= 200)
					_warriorAni.speed = 1.5f;
				else if(_moveSpeedTotal >= 100)
					_warriorAni.speed = 1.25f;
				else
					_warriorAni.speed = 1;
			}
		}
	}

	void AttackStartEvent(MonsterDamage monsterDamage) {
		_monsterDamage = monsterDamage;
        _appearMonsterDamage = null;
        _attacking = true;

		// AttackEvent fires before SetAttack, and pets read _attackSpeedTotal when they handle it,
		// so AttackSpeedCalculate must already be current.
		AttackEvent ();
		SetAttack ();
	}

	void SetAttack() {
		_playerAnimator [_warriorId].SetBool ("Move", false);
		_playerAnimator [_warriorId].SetTrigger ("Attack");
		// Animation speed doubles as attack rate, so _attackSpeed from AttackSpeedCalculate
		// directly sets swing tempo.
		_warriorAni.speed = _attackSpeed;

    }

	void SetMove() {
		_playerAnimator [_warriorId].SetBool ("Move", true);
		if(_moveSpeedTotal >= 200)
			_warriorAni.speed = 1.5f;
		else if(_moveSpeedTotal >= 100)
			_warriorAni.speed = 1.25f;
		else
			_warriorAni.speed = 1;
    }

	public void LightningAttackAnimationEvent() {
		// The range 0–499 makes _lightningRate a per-500 chance. For example, a rate of 25 gives
		// 5%.
		if (Random.Range (0, 500) < _lightningRate)
			LightningStart ();
	}

	public void AttackEndEvent() {
		// _doubleAttackRate is a percent chance of the double-attack animation instead of the
		// normal one.
		if (Random.Range (0, 100) < _doubleAttackRate)
			_playerAnimator [_warriorId].SetTrigger ("DoubleAttack");
		else
			_playerAnimator [_warriorId].SetTrigger ("Attack");
	}
	
	public void Attack() {		
		StartCoroutine (AttackCoroutine ());
    }

	IEnumerator AttackCoroutine () {
		// Deals _attackCountNum hits 0.1 seconds apart, reading the count on every loop pass.
		for (int i = 0; i < _attackCountNum; i++) {
			StartAttack ();
			yield return attackCoroutineTime;
		}
	}
	
	public void StartAttack() {
        if (_monsterDamage == null)
			return;
		double dmg;
		// The two crit rates add up to a per-mille chance. For example, 50 + 30 gives an 8%
		// chance, and a crit uses the precomputed _criTotalDamage.
		if(Random.Range(0,1000) < _criticalRate[0] + _criticalRate[1]){
			_soundManager._criHit.PlaySound();
			dmg = _criTotalDamage;
			_cri = true;
		}
		else {
			_soundManager._beHit.PlaySound();
			dmg = _totalDamage;
		}
		if (_crazyMode) {
			// For example, a crazy-mode rate of 50 multiplies the hit by 1.5.
			dmg *= 1 + 0.01 * _crazyModeDmgRate;
		}

		_monsterDamage.Damaged(_cri, dmg, 1, this);					
	}
	
	public void AttackEffect () {
		if(_monsterDamage != null) {
			_gameManager.StartObjPool(_gameManager._hitPrefab, _hitPrefabPos, null);
		}
	}

	public void CrazyAttackStart(bool artifact) {
		CrazyMode (false, crazySacle, false);
		_soundManager._shouting [_warriorId].PlaySound ();
		// A crazy speed of 100 adds +1.0 to the attack-speed total and +100 to move speed, and
		// both stats are recomputed right away.
		_crazyModeSpeed = 100;
		AttackSpeedCalculate ();
		MoveSpeedCalculate ();
		// When triggered by the skill, the button is auto-clicked and hidden, and the end is
		// scheduled after _crazyModeTime. When triggered by the artifact, the timer object takes
		// over the ending.
		if(!artifact) {
            _skillOnOff [0]._timerCountText.enabled = false;
            _skillOnOff[0].AutoClick();
			_skillOnOff [0].gameObject.SetActive(false);
			StartCoroutine(CrazyAttackEndCoroutine(false));
		}
		else {
			// Deactivating the timer first means it goes through activation again even if it was
			// already showing.
			if(_crazyModeTimer.activeInHierarchy)
				_crazyModeTimer.SetActive(false);
			_crazyModeTimer.SetActive(true);
		}
	}

	public void CrazyAttackEnd() {
		_crazyModeTimer.SetActive (false);
		StartCoroutine (CrazyAttackEndCoroutine (true));
	}

	IEnumerator CrazyAttackEndCoroutine(bool artifact) {
		if (!artifact) {
			yield return new WaitForSeconds (_crazyModeTime);
			_skillOnOff [0].gameObject.SetActive (true);
			_skillOnOff [0]._timerCountText.enabled = true;
		} else if (!_skillOnOff[0].gameObject.activeInHierarchy) {
			yield break;
		}
		CrazyMode (true, crazyEndSacle, false);
		_soundManager._boom.PlaySound();
		_crazyModeSpeed = 0;
		AttackSpeedCalculate ();
		MoveSpeedCalculate ();
	}

	/// <summary>
	/// True means the normal body is shown. With change set, only bodies and scale swap, with no
	/// effect, fire or _crazyMode change, which suits switching warriors mid-mode.
	/// </summary>
	void CrazyMode (bool True, Vector3 scale, bool change) {
		if (!change) {
			_gameManager.StartObjPool (_gameManager._boomPrefab, _boomPrefabPos, null);
			_blackFire.SetActive (!True);
			_crazyMode = !True;
		}
		_normalBody [_warriorId].SetActive (True);
		_crazyBody [_warriorId].SetActive (!True);
		_playerScale.localScale = scale;

	}

	void LightningStart () {
		_soundManager._lightning.PlaySound();
		_gameManager.StartObjPool(_gameManager._lightningPrefab, _gameManager._lightningPrefab.transform.position, null);
		if(_monsterDamage != null)
			_monsterDamage.Damaged(false, _lightningDmg, 0);
	}

	public void LightningCriStart () {
		_skillOnOff [1].AutoClick ();
		_skillOnOff [1].gameObject.SetActive(false);
		_soundManager._lightning.PlaySound();
		_gameManager.StartObjPool(_gameManager._criLightningPrefab, _gameManager._criLightningPrefab.transform.position, null);
		if(_monsterDamage != null) {
            _monsterDamage.Damaged(false, _criLightningDmg, 0);
		}
        else if(_appearMonsterDamage != null) {
            _appearMonsterDamage.Damaged(false, _criLightningDmg, 0);
        }
    }
	
	public void LightningCriEnd () {
		_skillOnOff [1].gameObject.SetActive(true);
	}

	public void OpenCharacterPannel() {
		for (int i = 0; i < _warriorBox.Length; i++) {
			_warriorBox [i].SetActive (false);
		}
		_warriorBox [_warriorId].SetActive (true);
		// _selectWarrior tracks the warrior being browsed in the panel, separately from the active
		// _warriorId.
		_selectWarrior = _warriorId;
		CheckPriceBox ();

	}

	public void SelectArrowBtn (bool left) {
		if (left) {
			// The arrows cycle through the three boxes with wraparound. For example, left from 0
			// goes to 2 and right from 2 goes to 0.
			switch (_selectWarrior) {
			case 0:
				CheckWarriorBox (_warriorBox [0], _warriorBox [2], 2);
				break;
			case 1:
				CheckWarriorBox (_warriorBox [1], _warriorBox [0], 0);
				break;
			case 2:
				CheckWarriorBox (_warriorBox [2], _warriorBox [1], 1);
				break;
			}
		} else {
			switch(_selectWarrior) {
			case 0:
				CheckWarriorBox(_warriorBox[0], _warriorBox[1], 1);
				break;
			case 1:
				CheckWarriorBox(_warriorBox[1], _warriorBox[2], 2);
				break;
			case 2:
				CheckWarriorBox(_warriorBox[2], _warriorBox[0], 0);
				break;
			}
		}
	}

	void CheckWarriorBox(GameObject main, GameObject sub, int num) {
		main.SetActive (false);
		sub.SetActive (true);
		_selectWarrior = num;
		CheckPriceBox ();
	}

	public void CheckPriceBox () {
		for (int i = 0; i < _priceBox.Length; i++) {
			_priceBox [i].SetActive (false);
		}
		// Box 0 marks an owned warrior. Warrior 2 shows box 3 while the shop's remaining time is
		// positive and box 2 otherwise, and the others show box 1.
		if (_warriorBuy [_selectWarrior])
			_priceBox [0].SetActive (true);
		else if(_selectWarrior.Equals(2)) {
			if(_shopManager._monkeyShopRemainTime > 0)
				_priceBox [3].SetActive (true);
			else 
				_priceBox [2].SetActive (true);
		}
		else
			_priceBox [1].SetActive (true);
	}

	public void SetDefaultWarrior (bool buy, bool first) {
		if (buy) {
			// Buying marks the first two warriors as owned and hides the upgrade boxes. Except on
			// the first call, it resizes the panel with device-specific offsets.
			_warriorBuy [0] = _warriorBuy [1] = true;
			_warriorUpgradeBoxTotal.SetActive (false);
			CheckPriceBox ();
			if(!first) {
				if(_gameManager._iphoneX)
					_rect.offsetMin = new Vector2 (0f, -1750);
				else if(_gameManager._s8Plus)
					_rect.offsetMin = new Vector2 (0f, -1700);
				else
					_rect.offsetMin = new Vector2 (0f, -1800);
			}
		}
		else {
			_warriorBuy [_oriId] = true;
			_warriorUpgradeBox [_oriId].SetActive (false);
		}
	}

	public void SelectWarriorBtn () {
		if (_warriorId != _selectWarrior) {
			_soundManager._boom.PlaySound();
			_gameManager.StartObjPool (_gameManager._boomPrefab, _boomPrefabPos, null);
			// _warriorAni and _warriorId are switched before SetAttack or SetMove, since both act
			// on the new warrior's animator.
			_warriorAni = _playerAnimator [_selectWarrior];
			_playerAnimator [_selectWarrior].gameObject.SetActive(true);
			_playerAnimator [_warriorId].gameObject.SetActive (false);
			_warriorId = _selectWarrior;
			if (_attacking)
				SetAttack ();
			else
				SetMove ();
			if (_crazyMode)
				CrazyMode (false, crazySacle, true);
			else
				CrazyMode (true, crazyEndSacle, true);
			// Each of the three equipped items gets the sprite of its top tier for the new
			// warrior.
			for (int i = 0; i < 3; i++) {
				_equipWeapon [i]._objectSprite [_warriorId].sprite = _equipWeapon [i]._objects [_equipWeapon [i]._maxMakeTearLevel - 1].GetComponent<SpriteRenderer> ().sprite;
			}
			
			ES2.Save<int> (_warriorId, "Save.txt?tag=ID");
		} else {
			_popUpManager.CautionPopUp (8);
		}
	}

	void Load(ES2Data es2data) {
		// After saved data loads, it activates the saved warrior, recomputes both speeds and
		// starts with no target.
		_playerAnimator [_warriorId].gameObject.SetActive (true);
		_warriorAni = _playerAnimator [_warriorId];
		AttackSpeedCalculate ();
		MoveSpeedCalculate ();
        _monsterDamage = null;
	}

	void CheckMaxBossDie(int maxBossNum) {
		// Boss numbers 1 to 7 each report a full-progress achievement, and any other number
		// reports nothing.
		switch (maxBossNum) {
		case 1:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_1", 100, null);
			break;
		case 2:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_2", 100, null);
			break;
		case 3:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_3", 100, null);
			break;
		case 4:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_4", 100, null);
			break;
		case 5:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_5", 100, null);
			break;
		case 6:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_6", 100, null);
			break;
		case 7:
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MAX_BOSS_7", 100, null);
			break;
		}
	}

}
