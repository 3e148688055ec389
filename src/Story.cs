/*
 * Plays a four-page story cut scene, either automatically in the Story scene or when OptionStory
 * is called from another scene. Each next click reveals the following image and replays the
 * animation. After the last page the Story scene saves progress 1 and loads Select, while any
 * other scene closes the cut scene and restores normal music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Story : MonoBehaviour
{
    public OptionManager _optionManager;
    public Load _load;

    public GameObject _cutScene;
    public GameObject _loading;
    public GameObject[] _storyImage;
    public GameObject _nextBtn;
    public GameObject _storyMusic;

    public Animator _ani;
    private int _btnNum;
    private string _saveFileName = "Save.txt?tag=";

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name.Equals("Story"))
        {
            OptionStory();
        }
    }

    public void OptionStory ()
    {
        _btnNum = 0;

        _cutScene.SetActive(true);

        _ani.SetTrigger("Story");
        // In the Play scene, game music goes off and story music goes on, each only where the
        // matching _xBtnOn flag is false.
        if (SceneManager.GetActiveScene().name.Equals("Play"))
        {
            CheckSound(false, true);
        }
    }

    private void CheckSound(bool musicOn, bool storyMusicOn)
    {
        if (!_optionManager._xBtnOn[0])
        {
            _optionManager._music[0].SetActive(musicOn);
            _storyMusic.SetActive(storyMusicOn);
        }
        if (!_optionManager._xBtnOn[1])
        {
            _optionManager._music[1].SetActive(musicOn);
        }
    }

    public void ClickNextBtn()
    {
        _nextBtn.SetActive(false);
        // _btnNum runs from 0 to 3, so _storyImage needs at least four entries; image 0 stays
        // active when the cut scene closes outside Story.
        if (_btnNum.Equals(3))
        {
            if (SceneManager.GetActiveScene().name == "Story")
            {
                _loading.SetActive(true);

                _load.LoadStart("Select");
                ES2.Save(1, _saveFileName + "ScPro");
            }
            else
            {
                for (int i = 1; i < _storyImage.Length; i++)
                {
                    _storyImage[i].SetActive(false);
                }

                CheckSound(true, false);

                _cutScene.SetActive(false);
            }
        }
        else
        {
            _btnNum++;
            // Rebind resets the animator so the Story trigger replays the clip from its start for
            // the new image.
            _ani.Rebind();
            _storyImage[_btnNum].SetActive(true);
            _ani.SetTrigger("Story");
        }

    }
}
