/*
 * Flies a pet toward the shared target and triggers the pet's attack on arrival. It then snaps
 * back to _oriPos and stays idle until re-enabled.
 */
using System.Collections;
using UnityEngine;

public class PetAttackMove : MonoBehaviour
{
    public Pet _pet;
    public float _moveSpeed;
    public Transform _oriPos;
    private Transform _targetPos;

    private void Start()
    {
        _targetPos = transform.root.GetComponent<ParentComponent>()._targetPos;
    }

    private void OnEnable()
    {
        StartCoroutine(MoveCoroutine());
    }

    private IEnumerator MoveCoroutine()
    {
        while (true)
        {
            // Yielding first lets Start fill _targetPos before it is read on the first enable.
            yield return null;
            transform.position = Vector2.MoveTowards(transform.position, _targetPos.position, _moveSpeed * Time.deltaTime);

            // MoveTowards lands exactly on the target, so this equality test does fire.
            if(transform.position == _targetPos.position)
            {
                _pet.PetAttack();
                transform.position = _oriPos.position;
                yield break;
            }
        }
    }
}
