/*
 * Raises the static CheckCoinEvent, when anything listens to it, every time this object is
 * enabled, so subscribers can react whenever it is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnEnableCoin : MonoBehaviour
{
    public delegate void ShopCoinEventHandler();
    public static event ShopCoinEventHandler CheckCoinEvent;
   
    private void OnEnable()
    {
        if (CheckCoinEvent != null)
            CheckCoinEvent();
    }
}
