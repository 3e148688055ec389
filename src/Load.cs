/*
 * Loads a scene in the background behind a loading screen and holds its activation for five
 * seconds. StartLoad begins the async load with activation held and mirrors its progress on the
 * slider, while Timer counts elapsed time and then allows activation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Load : MonoBehaviour
{
    public GameObject _loading;
    public Slider _slider;

    private bool _isDone;
    private float _fTime;

    AsyncOperation _async_operation;

    public void LoadStart(string sceneName)
    {
        _loading.SetActive(true);
        StartCoroutine(StartLoad(sceneName));
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        while (true)
        {
            _fTime += Time.deltaTime;
            _slider.value = _fTime;
            if (_fTime >= 5f)
            {
                _async_operation.allowSceneActivation = true;
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator StartLoad(string name)
    {
        _async_operation = SceneManager.LoadSceneAsync(name);
        _async_operation.allowSceneActivation = false;
        if (_isDone == false)
        {
            _isDone = true;
            // With activation held, progress stops short of 1, so this loop runs until Timer
            // releases the scene.
            while (_async_operation.progress < 1f)
            {
                _slider.value = _async_operation.progress;

                yield return true;
            }
        }
    }

}
