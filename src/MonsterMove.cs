/*
 * Moves an enemy left each frame until it reaches the attack line, then stops it and announces the
 * attack. While enabled, its speed follows the player's move rate. Enabling raises a static appear
 * event carrying this instance. Movement only begins when StartMoveCoroutine is called.
 */
using System.Collections;
using UnityEngine;

public class MonsterMove : MonoBehaviour
{
    public MonsterDamage _monsterDamage;
    public float _oriMoveSpeed;
    public float _moveSpeed;

    public delegate void MonsterEventHandler(MonsterMove monsterMove);
    public static event MonsterEventHandler MonsterAppearEvent;

    public delegate void MonsterAttackEventHandler(MonsterDamage monsterDamage);
    public static event MonsterAttackEventHandler AttackStartEvent;

    private void Awake()
    {
        _monsterDamage = GetComponent<MonsterDamage>();
    }

    private void OnEnable()
    {
        PlayerState.MoveEvent += MoveSpeedCalcul;
        // Raised on every enable, after the speed subscription is in place.
        MonsterAppearEvent(this);
    }

    private void OnDisable()
    {
        PlayerState.MoveEvent -= MoveSpeedCalcul;
    }

    public void MoveSpeedCalcul(float playerMoveSpeedRate)
    {
        _moveSpeed = _oriMoveSpeed * (1 + 0.01f * playerMoveSpeedRate);
    }

    public void StartMoveCoroutine(float playerMoveSpeedRate)
    {
        _moveSpeed = _oriMoveSpeed * (1 + 0.01f * playerMoveSpeedRate);
        StartCoroutine(MoveCoroutine());
    }

    private IEnumerator MoveCoroutine()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);

            // Crossing x 1.5 zeroes the speed and raises the attack event with this monster's
            // damage component. For objects tagged Boss it also starts the boss timer, then the
            // loop ends.
            if (1.5 > transform.position.x)
            {
                _moveSpeed = 0;
                AttackStartEvent(_monsterDamage);
                if (gameObject.CompareTag("Boss"))
                {
                    _monsterDamage.BossTimerStart();
                }
                yield break;
            }
        }
    }
}
