/*
 * Plays the movement sound loop while the player moves, stops it on attack, and exposes a button
 * click sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource _moveAudioSource;
	public GameObject _fx;

	public PlayOneShot _beHit;
	public PlayOneShot _criHit;
	public PlayOneShot[] _shouting;
	public PlayOneShot _lightning;

	public PlayOneShot _coin;
	public PlayOneShot _popUp;
	public PlayOneShot _hammer;
	public PlayOneShot _boom;
	public PlayOneShot _dieBoom;
	public PlayOneShot _lvUp;
	public PlayOneShot _error;
	public PlayOneShot _yeah;
	public PlayOneShot _btn;
	public PlayOneShot _upgrade;

	void OnEnable() {
		PlayerState.MoveEvent += MoveEvent;
		PlayerState.AttackEvent += AttackEvent;
	}

	void OnDisable() {
		PlayerState.MoveEvent -= MoveEvent;
		PlayerState.AttackEvent -= AttackEvent;
	}

	void MoveEvent(float speed) {
		if (!_fx.activeInHierarchy) {
			return;
		}
		_moveAudioSource.Play();
		// Faster movement raises the pitch: 200 and above gives 1.3, 100 up to 200 gives 1.15, and
		// anything slower gives 1.03; nothing plays while _fx is inactive.
		if (speed >= 200) {
			_moveAudioSource.pitch = 1.3f;
		} else if (speed >= 100) {
			_moveAudioSource.pitch = 1.15f;
		} else {
			_moveAudioSource.pitch = 1.03f;
		}
	}

	void AttackEvent() {
		_moveAudioSource.Stop();
	}

	public void BtnSound() {
		_btn.PlaySound();
	}
}
