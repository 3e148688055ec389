/*
 * OnClick fires the Move trigger unless base layer 0 is already in the PannelMove state, so
 * repeated taps mid-move queue nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnEnableAni : MonoBehaviour
{
    public GameObject _aniObj;
    public Animator _animator;
     
    public void OnClick()
    {
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("PannelMove"))
        {
            _animator.SetTrigger("Move");
        }
    }

 
}
