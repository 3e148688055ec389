/*
 * Plays _sound once on this object's AudioSource, but only while the parent object is active in
 * the hierarchy.
 */
using UnityEngine;
public class PlayOneShot : MonoBehaviour
{
    GameObject _fx;
    AudioSource _audioSource; 
    public AudioClip _sound;
     
    private void Awake()
    {
        _audioSource = gameObject.GetComponent<AudioSource>();
        // Awake needs a parent transform and an AudioSource on this object; a root object has no
        // parent.
        _fx = transform.parent.gameObject; 
    }

    public void PlaySound()
    {
        if (_fx.activeInHierarchy)
        {
            _audioSource.PlayOneShot(_sound);
        }
    }
}
