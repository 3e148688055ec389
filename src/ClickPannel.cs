/*
 * Works like tabs: each call hides every entry in _panels and shows the one at num, which must be
 * a valid index into the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickPannel : MonoBehaviour
{
    public GameObject[] _panels;
    public Image[] _images;
    public GameObject _backBtn;

    public void ClickPanelBtn(int num)
    {
        for (int i = 0; i < _panels.Length; i++)
        {
            _panels[i].SetActive(false);
            // _images must be at least as long as _panels. The chosen tab's image is turned off
            // and all others on, while OptionClickPanelBtn leaves images alone.
            _images[i].enabled = true; 
        }
        _panels[num].SetActive(true);
        _images[num].enabled = false; 
    }

    public void OptionClickPanelBtn(int num)
    {
        for (int i = 0; i < _panels.Length; i++)
        {
            _panels[i].SetActive(false);
        }
        _panels[num].SetActive(true);
    }
}
