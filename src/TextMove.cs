/*
 * Drifts floating text upward at a fixed speed every frame while enabled; re-enabling restarts the
 * drift.
 */
using System.Collections;
using UnityEngine;

public class TextMove : MonoBehaviour
{
    public float _moveSpeed;

    private void OnEnable()
    {
        StartCoroutine(MoveCoroutine());
    }

    IEnumerator MoveCoroutine()
    {
        while (true)
        {
            yield return null;
            transform.Translate(Vector2.up * _moveSpeed * Time.deltaTime);
        }
    }
}
