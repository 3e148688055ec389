/*
 * Keeps _petMark active exactly while this object is enabled. On disable it first checks that the
 * mark still exists, since it may already be destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableMark : MonoBehaviour
{
    public GameObject _petMark; 

    private void OnEnable()
    {
        _petMark.SetActive(true);
    }

    private void OnDisable()
    {
        if(_petMark != null)
        {
            _petMark.SetActive(false);
        }
        
    }
}
