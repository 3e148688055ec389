/*
 * Base class for shop entries. It computes a coin pack's reward from stage progress, charges
 * diamonds for a purchase, saves the new balance, and grants the item through the virtual Upgrade.
 * Awake collects the managers from the root's ParentComponent. While enabled, the item listens for
 * price-color and coin-refresh events; subclasses override Upgrade and these hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopItem : MonoBehaviour
{
    protected BigNumber _bigNumber;
    protected GameManager _gameManager;
    protected SoundManager _soundManager;
    protected PopUpManager _popUpManager;
    private Generator _generator;
    private StageManager _stageManager;
    protected CheckPriceColor _checkPriceColor;

    /// <summary>
    /// An Easy Save 2 path with a tag appended, so purchases store the diamond balance under the
    /// Dia tag.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";

    public Text _monCoinText;
    private double _monCoin;
    public int _calculNum;
    public int _itemMove;
    public double _price;

    public Image _buyBtnImage;

    protected virtual void Awake()
    {
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _soundManager = transform.root.GetComponent<ParentComponent>()._soundManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _generator = transform.root.GetComponent<ParentComponent>()._generator;
        _stageManager = transform.root.GetComponent<ParentComponent>()._stageManager;
        _checkPriceColor = transform.root.GetComponent<CheckPriceColor>();
    }

    protected virtual void OnEnable()
    {
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
        OnEnableCoin.CheckCoinEvent += CheckCoin;
    }

    protected virtual void OnDisable()
    {
        CheckPriceColor.CheckPriceColorEvent -= CheckColor;
        OnEnableCoin.CheckCoinEvent -= CheckCoin;
    }

    public void CheckCoin()
    {
        int plusStageSum = 0;
        int _chapterNum = _stageManager._chapNum;

        // Sums 1 to chapter - 1, so the chapter must be at least 1. With the next line, chapter 3
        // and a max-stage entry of 50 give 100 * 3 + 3 * 50 = 450 stages.
        for (int i = 1; i < _chapterNum; i++)
        {
            plusStageSum += i;
        }

        int stageNum = (100 * plusStageSum) + (_chapterNum * _generator._chapterMaxStage[_chapterNum - 1]);

        // The reward grows 4.8 percent per stage and scales with the chapter. It is then scaled by
        // the summed coin-rate percent and by the pack size _calculNum.
        double num = Math.Pow(1.048, stageNum - 1);
        _monCoin = Math.Round(30 * num * _chapterNum);
        _monCoin = Math.Round(_monCoin * (1 + (0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1]))));
        _monCoin = _monCoin * _calculNum;
        _monCoinText.text = _bigNumber.ChangeBigNumber(_monCoin);
    }

    public virtual void CheckPrice()
    {
        if (_gameManager._diamond >= _price)
        {
            _soundManager._upgrade.PlaySound();
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);
            // The new balance is saved before the item is granted. After granting, every price
            // button is recolored.
            ES2.Save(_gameManager._diamond, _saveFileName + "Dia");
            Upgrade();
            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
        }
        else
        {
            _popUpManager.CautionPopUp(1);
        }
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

    public virtual void Upgrade()
    {
        _gameManager._coin += _monCoin;
        _gameManager.StartItemMoveAniCoroutine(_itemMove, _gameManager._boxCoinPrefab[_gameManager._PrefabNum], _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
    }
}
