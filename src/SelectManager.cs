/*
 * Drives the warrior selection screen: the arrow click swaps which of two warriors is shown under
 * a smoke effect, and the play click saves the choice and moves progress on to the tutorial.
 */
using UnityEngine;

public class SelectManager : MonoBehaviour
{
    public Load _load;
    public PlayOneShot _btn;
    public PlayOneShot _boom;
    public GameObject[] _warrior;
    public Animator _smokeAni;
    public GameObject _rightBtn;
    public GameObject _leftBtn;
    public GameObject _playBtn;
    public int _warriorId;

    private string _saveFileName = "Save.txt?tag=";

    public void ClickBtn()
    {
        _btn.PlaySound();
        _boom.PlaySound();
        _smokeAni.gameObject.SetActive(true);
        _smokeAni.SetTrigger("Smoke");
        // The visible arrow decides the swap: with the right arrow showing, warrior 1 replaces
        // warrior 0, and AniEndEvent then swaps the arrows so the next click goes back.
        if (_rightBtn.activeInHierarchy)
        {
            _warrior[1].SetActive(true);
            _warrior[0].SetActive(false);
        }
        else
        {
            _warrior[0].SetActive(true);
            _warrior[1].SetActive(false);
        }
    }

    public void AniEndEvent()
    {
        if (_rightBtn.activeInHierarchy)
        {
            _rightBtn.SetActive(false);
            _leftBtn.SetActive(true);
        }
        else
        {
            _rightBtn.SetActive(true);
            _leftBtn.SetActive(false);
        }
    }

    public void SmokeEnd()
    {
        _smokeAni.gameObject.SetActive(false);
    }

    public void ClickPlayBtn()
    {
        _btn.PlaySound();
        if (_warrior[0].activeInHierarchy)
        {
            _warriorId = 0;
        }
        else
        {
            _warriorId = 1;
        }
        ES2.Save(_warriorId, _saveFileName + "ID");
        // Progress 2 makes IntroManager open the Tutorial scene on later launches.
        ES2.Save(2, _saveFileName + "ScPro");
        _load.LoadStart("Tutorial");
    }
}
