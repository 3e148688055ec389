/*
 * Deactivates its own GameObject whenever this component is disabled.
 */
using UnityEngine;

public class OnDisableSet : MonoBehaviour
{
    private void OnDisable()
    {
        this.gameObject.SetActive(false);
    }
}
