/*
 * Base for shop upgrades. Awake finds the shared managers on the root object, and while enabled
 * the upgrade listens for load, price-color and dictionary export/import events. A purchase spends
 * diamonds, raises the level, refreshes labels through CheckMaxLevel, applies the effect through
 * Upgrade, recolors buy buttons and saves. Subclasses supply CheckMaxLevel, Upgrade and the price,
 * and can switch currency by overriding CheckPrice, CheckColor and Save.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WarriorUpgrade : MonoBehaviour
{
    /// <summary>
    /// Prefix for every ES2.Save path, with the tag name appended. Loaded ES2Data is queried by the
    /// bare tag instead.
    /// </summary>
    protected string _saveFileName = "Save.txt?tag=";

    public PlayerWpState _playerWpState;

    protected BigNumber _bigNumber;
    protected GameManager _gameManager;
    protected SoundManager _soundManager;
    protected PlayerState _playerState;
    protected PopUpManager _popUpManager;
    protected CheckPriceColor _checkPriceColor;

    public FxObjPool _fxObjPool;

    public string _saveName;
    public int _saveNum;

    public int _curLevel;

    /// <summary>
    /// Price of the next level, set by a subclass's price calculation. It stays 0 until one runs.
    /// </summary>
    protected double _price;

    public Text _curLevelText;
    public Text _curInfoText;
    public Text _nextInfoText;

    protected bool _load;

    public Image _buyBtnImage;

    public Transform _upGradeTr;

    protected virtual void Awake()
    {
        // Requires BigNumber, ParentComponent and CheckPriceColor on the root. Without
        // ParentComponent, the field reads below throw.
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _soundManager = transform.root.GetComponent<ParentComponent>()._soundManager;
        _playerState = transform.root.GetComponent<ParentComponent>()._playerState;

        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;

        _checkPriceColor = transform.root.GetComponent<CheckPriceColor>();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops disabled upgrades from reacting to
    /// these events.
    /// </summary>
    protected virtual void OnEnable()
    {
        SaveLoadData.LoadEventUpgrade += (this.Load);
        CheckPriceColor.CheckPriceColorEvent += CheckColor;

        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    protected virtual void OnDisable()
    {
        SaveLoadData.LoadEventUpgrade -= (this.Load);
        CheckPriceColor.CheckPriceColorEvent -= CheckColor;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    protected virtual void CheckMaxLevel()
    {
        
    }

    public virtual void CheckPrice()
    {
        if (_gameManager._diamond >= _price)
        {
            _soundManager._upgrade.PlaySound();
            if(_fxObjPool != null)
            {
                _fxObjPool.ShowFx(_upGradeTr);
            }
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            // The level rises before CheckMaxLevel, so the labels and the recalculated price
            // describe the new level. The recolor then compares against that new price.
            ++_curLevel;
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            Upgrade(false);
			_checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else
        {
            _popUpManager.CautionPopUp(1);
        }
    }

    protected virtual void Upgrade(bool load)
    {

    }

    protected virtual void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (_buyBtnImage != null)
        {
            if (_gameManager._diamond >= _price)
            {
                _buyBtnImage.color = buyColor;
            }
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }

    protected virtual void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        // Diamonds are saved with the level, so the spend and the purchase are stored together.
        ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
    }

    protected virtual void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            // Passing true lets Upgrade skip work meant only for live purchases.
            Upgrade(true);
        }
        else
        {
            // With no saved level, the default level is only displayed; Upgrade is not applied.
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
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
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
        }
    }
}
