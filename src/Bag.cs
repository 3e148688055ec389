/*
 * Handles a tap on a pocket bag: picking a pocket other than the game manager's current one plays
 * the button sound and fires the icon's Scale trigger, while picking the current one plays the
 * error sound.
 */
using UnityEngine;

public class Bag : MonoBehaviour {
	public SoundManager _soundManager;
	public GameManager _gameManager;
	Animator _animator;
	public int _bagNum;
    public GameObject _bagIcon;

	void Awake () {
        _animator = _bagIcon.GetComponent<Animator>();
	}

    void OnEnable() {
        _bagIcon.SetActive(true);
    }

    public void InPocket () {
		if (_bagNum != _gameManager._curPocket) {
			_soundManager.BtnSound ();
			_animator.SetTrigger ("Scale");
		} else
			_soundManager._error.PlaySound ();
	}

}
