/*
 * Scrolls a prefab left at a speed scaled by the player's total move speed. Once it passes
 * _goalPos, the prefab is handed to GameManager.Destroyer.
 */
using System.Collections;
using UnityEngine;

public class PrefabMove : MonoBehaviour
{
    public GameManager _gameManager;

    public PlayerState _playerState;

    public float _oriMoveSpeed;
    public float _moveSpeed;
    public float _goalPos;

    private void Start()
    {
        PlayerState.MoveEvent += MoveEvent;
        // Seeds the speed from the current total, so it is correct before any move event arrives.
        _moveSpeed = _oriMoveSpeed * (1 + 0.01f * _playerState._moveSpeedTotal);
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(Move());
    }

    protected virtual IEnumerator Move()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);

            // The check runs after moving, so the object is released in the same frame it crosses.
            if (_goalPos > transform.position.x)
            {
                _gameManager.Destroyer(gameObject);
                yield break;
            }
        }
    }

    private void MoveEvent(float moveSpeedTotal)
    {
        _moveSpeed = _oriMoveSpeed * (1 + 0.01f * moveSpeedTotal);
    }
}
