/*
 * Keeps a single copy of this object alive across scene loads. Later copies destroy themselves in
 * Awake, and the survivor checks the active scene name once a second and destroys itself when
 * _sceneName becomes active.
 */
using System.Collections; 
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroy : MonoBehaviour
{
    public static DontDestroy instance;
    public string _sceneName;

    WaitForSeconds time = new WaitForSeconds(1.0f); 
    private void Awake()
    {
        if (instance != null)
        {
           // The return stops a duplicate from taking over instance or starting its own polling.
           Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        // Unity's null check treats a destroyed object as null, so after the survivor is destroyed
        // a fresh copy can register again.
        StartCoroutine(StopCoroutine());
    }

    IEnumerator StopCoroutine()
    {
        while (true)
        {
            yield return time;
            if (SceneManager.GetActiveScene().name == _sceneName) 
            {
                Destroy(this.gameObject);
                yield break;
            }
        }
    }
}
