/*
 * Sells a timed buff for diamonds: ShopItem.CheckPrice charges the price and calls the Upgrade
 * override here. A purchase or a mail reward either starts the buff timer or extends the running
 * one, then swaps the buy button for the lock button. StartPopUp and Init move the buttons between
 * the lock, discount and buy states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuff : ShopItem
{
    public ShopBuff _shopBuff;

    public Ad_MakeDouble _ad_MakeDouble;
    public Ad_MakeDouble _shop_MakeDouble;

    public GameObject _adBuffIcon;
    public BuffOnOff _shopBuffIcon;

    public GameObject _buyBtn;
    public GameObject _lockBtn;
    public GameObject _disCountBtn;
    [HideInInspector]
    public Button _buy;
    private Button _dis;

    public int _typeNum;

    public bool _disCount;
    public bool _popUpOpen;

    protected override void Awake()
    {
        base.Awake();
        _buy = _buyBtn.GetComponent<Button>();
        _dis = _disCountBtn.GetComponent<Button>();
    }

    /// <summary>
    /// This replaces the base subscription, so the item listens only to price-color checks and not
    /// to the coin check.
    /// </summary>
    protected override void OnEnable()
    {
        CheckPriceColor.CheckPriceColorEvent += CheckColor;
    }

    public override void Upgrade()
    {
        float timer = 0;

        if (_disCount)
        {
            // In discount mode the linked _shopBuff is reset to its buy state, and the running
            // buff is extended by one _delayTime.
            _shopBuff.Init();
            _shopBuffIcon._remainTime = _shopBuffIcon._delayTime + _shopBuffIcon._remainTime;
        }
        else
        {
            timer = _shopBuffIcon._delayTime;
            _shop_MakeDouble.StartTimerCountCoroutine(timer);
        }

        _buyBtn.SetActive(false);
        _lockBtn.SetActive(true);
    }

    public void StartPopUp()
    {
        _lockBtn.SetActive(false);
        _disCountBtn.SetActive(true);
        _dis.enabled = true;
        _popUpManager.BuffPopUp(_typeNum);
        _popUpOpen = true;
    }

    public void Init()
    {
        _disCountBtn.SetActive(false);
        _lockBtn.SetActive(false);
        _buyBtn.SetActive(true);
        _buy.enabled = true;
        _popUpOpen = false;

        if(_popUpManager._buffPopUp[_typeNum].gameObject.activeInHierarchy)
        {
            _popUpManager._buffPopUp[_typeNum].gameObject.SetActive(false);
        }
    }

    public void MailUpgrade(double doubleTime)
    {
        // The mail value is multiplied by 60, e.g. 30 becomes 1800. If the buff icon is active,
        // the time is added to the running buff; otherwise it starts a new timer.
        float timer = (float)doubleTime * 60;

        if (_shopBuffIcon.gameObject.activeInHierarchy)
        {
            _shopBuffIcon._remainTime = timer + _shopBuffIcon._remainTime;
        }
        else
        {
            _shop_MakeDouble.StartTimerCountCoroutine(timer);
        }

        _buyBtn.SetActive(false);
        _lockBtn.SetActive(true);
    }
}
