/*
 * Drives a skill button between two states. AutoStart shows it ready at full opacity. AutoClick
 * starts the cooldown in _remainTime and dims the button to half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillOnOff : AutoMakeOnOff{
	public PlayerState _playerState;
	public WarriorUpgrade_CrazyMode _crazyMode;
	
	public GameObject _alram;
	public Button _skillBtn;
	public Button _aniBtn;
	
	private Image _btnImage;
	public int _skillNum;
	
	Color _oriColor = new Color(1, 1, 1, 1);
	Color _disColor = new Color(1, 1, 1, 0.5f);
	
	/// <summary>
	/// Caches the animated button's Image, which both state methods recolor, so this must run
	/// before either of them.
	/// </summary>
	void Awake(){
		_btnImage = _aniBtn.GetComponent<Image>();
	}

	protected override void AutoStart(){
		_remainTime = 0;
		_alram.SetActive(true);
		_timerCountText.text = "Start";
		_skillBtn.enabled = true;
		_aniBtn.enabled = false;
		_btnImage.color = _oriColor;
	}

	public void AutoClick(){
		if(_skillNum.Equals(0)){
			// Example: _delayTime 300 with a crazy mode time of 30 gives 270. Negative results are
			// clamped to zero below.
			_remainTime = _delayTime - _playerState._crazyModeTime;
		}
		else if(_skillNum.Equals(1)){
			_remainTime = _delayTime - 60;
		}
		else{
			_remainTime = _delayTime;
		}

		if(_remainTime < 0){
			_remainTime = 0;
		}

		_alram.SetActive(false);
		_skillBtn.enabled = false;
		_aniBtn.enabled = true;
		_btnImage.color = _disColor;
	}
}
