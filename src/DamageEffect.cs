/*
 * Swaps the sprite's material between the damage material and the original one, and fires the Idle
 * trigger. Start and end must be called in pairs, or the damage material stays on.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour
{
	public Material _oriMaterial;
	public Material _damageMaterial;

	private SpriteRenderer _bodySpriteRenderer;

	private Animator _animator;

	private void Awake()
	{
		_bodySpriteRenderer = GetComponent<SpriteRenderer>();
		_animator = GetComponent<Animator>();
	}
	public void DamagedEffectStart()
	{
		_bodySpriteRenderer.material = _damageMaterial;
	}
	public void DamagedEffectEnd()
	{
		_bodySpriteRenderer.material = _oriMaterial;
	}
	public void SetIdle()
	{
		_animator.SetTrigger("Idle");
	}
}
