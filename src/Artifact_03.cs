/*
 * Base artifact. It keeps a level saved with Easy Save under a tag built from _saveName and
 * _saveNum, shows the current and next values, and applies the level to game state through the
 * overridable Upgrade. A purchase runs UpgradePublic, which increments, refreshes the text,
 * applies and saves. A local load restores the level and applies it with load set to true, and the
 * cloud events copy the level into and out of a string dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Artifact_03 : MonoBehaviour
{
	protected Generator _generator;
	protected PlayerState _playerState;
	protected GameManager _gameManager;

	public string _saveName;
    public int _saveNum;
    public Image _image;
    public Text _name;
	
    public int _calculNum;
	public int _curLevel;
	public Text _curLevelText;
    public Text _curInfoText;
    public Text _nextInfoText;
    public int _maxLevel;

    public GameObject _cheatBtn;

    private string _savefileName = "Save.txt?tag=";

    protected virtual void Awake()
    {
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
		_playerState = transform.root.GetComponent<ParentComponent>()._playerState;
		_gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
    }
	protected virtual void OnEnable()
	{
		SaveLoadData.LoadEventArtifact += LoadArtifact;
		RenreViaManager.RenreviaSaveEvent += RenreviaSave;
		RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
	}

	protected virtual void OnDisable()
	{
		SaveLoadData.LoadEventArtifact -= LoadArtifact;
		RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
		RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
	}

    protected virtual void CheckMaxLevel()
	{
		if (_curLevel >= _maxLevel)
		{
			_curLevelText.text = "Max";
			_nextInfoText.text = (_curLevel * _calculNum).ToString();
			_curInfoText.enabled = false;
		}
		else
		{
			_curInfoText.text = (_curLevel * _calculNum).ToString();
			_nextInfoText.text = ((_curLevel + 1) * _calculNum).ToString();
		}
	}
	public virtual void UpgradePublic()
	{
		if (_curLevel.Equals(_maxLevel))
		{
			_cheatBtn.SetActive(false);
			return;
		}
		_curLevel++;
		_curLevelText.text = _curLevel.ToString();
		CheckMaxLevel();
		Upgrade(false);
		Save();
	}
	/// <summary>
	/// The load flag lets subclasses skip their recalculation call while loading.
	/// </summary>
	protected virtual void Upgrade(bool load)
	{
		_playerState._crazyModeDmgRate = _curLevel * 10;
	}
	protected virtual void Save()
	{
		ES2.Save(_curLevel, _savefileName + _saveName + _saveNum);
	}
	protected virtual void LoadArtifact(ES2Data es2data)
	{
		// When the tag is missing, the level keeps its inspector value and Upgrade is not run.
		if (es2data.TagExists(_saveName + _saveNum))
		{
			_curLevel = es2data.Load<int>(_saveName + _saveNum);
			_curLevelText.text = _curLevel.ToString();
			CheckMaxLevel();
			Upgrade(true);
		}
	}
	protected virtual void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
	{
		if (es2data.TagExists(_saveName + _saveNum))
		{
			dic.Add(_saveName + _saveNum, _curLevel.ToString());
		}
	}
	protected virtual void RenreviaLoad(Dictionary<string, string> dic)
	{
		// A cloud load only writes the value to local storage; it reaches _curLevel only through a
		// later LoadArtifact. A value that is not numeric makes int.Parse throw.
		if (dic.ContainsKey(_saveName + _saveNum))
		{
			ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _savefileName + _saveName + _saveNum);
		}
	}
}
