/*
 * Tracks a monster's HP, shows floating damage numbers and raises the static MonsterDieEvent. It
 * passes true once when HP reaches zero, and false when BossTimer.StageBack fires. Start takes its
 * references from the root's ParentComponent. Objects tagged Boss use the boss timer's HP bar;
 * others keep their own bar, which is refilled on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterDamage : MonoBehaviour
{
	public delegate void MonsterEventHandler (bool dieSuccess, GameObject obj);
	public static event MonsterEventHandler MonsterDieEvent;

	BigNumber 		_bigNumber;
	ParentComponent _parentComponent;
	GameManager		_gameManager;
	public Animator	_monsterAnimator;

	public BossTimer	_bossTimer;
	public  Image		_hpProgressBar;
	public  bool		_maxBoss;
	public  int			_maxBossNum;
	public 	double		_maxHp;
	public 	double 		_curHp;
	/// <summary>
	/// Keeps the death event from firing twice; reset in OnEnable.
	/// </summary>
	private bool		_monsterDie;

	private Transform[] _textPos		= new Transform[7];
	private Color[]		_textColor		= new Color[2];

	private void Start ()
	{
		_bigNumber			= transform.root.GetComponent<BigNumber>();
		_parentComponent 	= transform.root.GetComponent<ParentComponent>();
		_gameManager		= _parentComponent._gameManager;
		_bossTimer			= _parentComponent._bossTimer;
		if (gameObject.CompareTag("Boss"))
		{
			_hpProgressBar 	= _parentComponent._bossTimer._bossHpBar;
		}
		
		for (int i = 0; i < _textPos.Length; i++)
		{
			_textPos[i]	= _parentComponent._textPos[i];
		}

		for (int i = 0; i < _textColor.Length; i++)
		{
			_textColor[i]	= _parentComponent._textColor[i];
		}
	}
	
	private void OnEnable ()
	{
		BossTimer.StageBack += StageBack;

		if (!gameObject.CompareTag("Boss"))
		{
			_hpProgressBar.fillAmount	= 1;
		}

		_monsterDie 				= false;
		_monsterAnimator.Play("Damage", -1, 0f);
	}

	private void OnDisable ()
	{
		BossTimer.StageBack 		-= StageBack;
	}

	public void BossTimerStart ()
	{
		_bossTimer.gameObject.SetActive(true);
		_bossTimer._bossHp			= _maxHp;
	}

	public void Damaged (bool cri, double damage, int attackKind, PlayerState player = null)
	{
		_curHp -= damage;
		
		// The fill is the remaining fraction, so 250 of 1000 HP gives 0.25.
		_hpProgressBar.fillAmount	= (float)(_curHp / _maxHp);

		if (cri)
		{
			StartObjPool(true, _gameManager._criDmgPrefab, attackKind, damage, player);
			player._cri	= false;
		}
		else
		{
			StartObjPool(false, _gameManager._dmgPrefab, attackKind, damage, player);
		}
		
		// A boss kill also hides the timer and calls CheckFirstBossKill before the event.
		if (_curHp <= 0 && !_monsterDie)
		{
			if (gameObject.CompareTag("Boss"))
			{
				_bossTimer.gameObject.SetActive(false);
				_gameManager.CheckFirstBossKill();
			}

			_monsterDie 			= true;
			MonsterDieEvent(true, gameObject);
		}
		else
		{
			// Only attack kinds 0 and 1 play the hit animation.
			if (attackKind.Equals(0) || attackKind.Equals(1))
			{
				_monsterAnimator.SetTrigger("Damage");
			}
		}
	}

	private void StageBack ()
	{
		MonsterDieEvent(false, gameObject);
		_bossTimer.gameObject.SetActive(false);
	}
	
	//ObjPool방식
	private void StartObjPool (bool cri, GameObject prefab, int posNum, double damage, PlayerState player)
	{
		GameObject obj 		= CObjectPool.current.GetObject(prefab);
		// posNum is the attack kind and selects one of seven text anchors.
		obj.transform.position 	= _textPos[posNum].position;
		AniEvent aniEvent 	= obj.GetComponent<AniEvent>();
	
		//데미지 계산
		aniEvent._dmgText.text = _bigNumber.ChangeBigNumber(damage);

		// Kinds 0 and 1 keep the prefab color on a critical and use color 0 otherwise. Other kinds
		// always use color 1.
		if (posNum.Equals(0) || posNum.Equals(1))
		{
			if (!cri)
			{
				aniEvent._dmgText.color = _textColor[0];
			}
		}
		else
		{
			aniEvent._dmgText.color = _textColor[1];
		}
		
		obj.SetActive(true);
	}
}
