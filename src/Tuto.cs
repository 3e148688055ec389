/*
 * Ends the tutorial screen: it saves scene progress 3, so IntroManager opens Play directly next
 * time, then loads the Play scene.
 */
using UnityEngine;

public class Tuto : MonoBehaviour
{
    public Load _load;
    public PlayOneShot _btn;

    private string _saveFileName = "Save.txt?tag=";

    public void ClickNext()
    {
        _btn.PlaySound();
        ES2.Save(3, _saveFileName + "ScPro");
        _load.LoadStart("Play");
    }
}
