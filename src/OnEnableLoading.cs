/*
 * Starts a thirty-second timeout each time the object is enabled. Unity stops its coroutines when
 * it is disabled, so hiding it sooner cancels TimeOutFail.
 */
using System.Collections; 
using UnityEngine;

public class OnEnableLoading : MonoBehaviour
{
    public PopUpManager _popUpManager;
     
    private void OnEnable()
    { 
        StartCoroutine(TimeOutFailCoroutine()); 
    } 

    IEnumerator TimeOutFailCoroutine()
    {
        yield return new WaitForSeconds(30.0f);
        _popUpManager.TimeOutFail(); 
    } 
}
