/*
 * Scrolls the background left each frame at a speed derived from the player's move-rate event, and
 * stops it on the attack event. Once its x passes _movePos it snaps back to a fixed start
 * position, so the strip loops.
 */
using System.Collections;
using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public float _oriMoveSpeed;
    public float _moveSpeed;

    public PlayerState _playerState;

    private float _movePos = -9.35f;

    private Vector3 _oriPos = new Vector3(0, -1.1f, 3.0f);

    private void OnEnable()
    {
        PlayerState.MoveEvent += MoveEvent;
        PlayerState.AttackEvent += AttackEvent;
    }

    private void OnDisable()
    {
        PlayerState.MoveEvent -= MoveEvent;
        PlayerState.AttackEvent -= AttackEvent;
    }

    private void Start()
    {
        StartCoroutine(MoveCoroutine());
    }

    private void MoveEvent(float playerMoveSpeedRate)
    {
        // For example, a base of 2 and a rate of 50 give 2 * 1.5 = 3.
        _moveSpeed = _oriMoveSpeed * (1 + 0.01f * playerMoveSpeedRate);
    }

    private void AttackEvent()
    {
        _moveSpeed = 0;
    }

    private IEnumerator MoveCoroutine()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);

            if (_movePos > transform.position.x)
            {
                transform.position = _oriPos;
            }
        }
    }
}
