/*
 * Sells fourteen consumable in-app products through Unity IAP, grants their rewards, and keeps the
 * timers for a starter offer, a VIP period and a monkey pack. Start registers the products, and
 * OnInitialized fills the price labels and caches one JSON SKU string per product. ClickBuyBtn
 * maps a button index to a product id and starts the purchase. ProcessPurchase hands the receipt
 * to _renreViaManager and leaves the purchase pending, while ReceiptSucceeded applies the reward
 * for a product id through GetDiamond or GetSpecial. Flags and remaining seconds are stored with
 * ES2 under _saveFileName plus a short tag. The SaveLoadData and RenreViaManager events drive
 * loading, subtracting elapsed time, and copying those tags to and from a dictionary.
 */
using JsonFx.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;
using static AdManager;

public class ShopManager : MonoBehaviour, IStoreListener
{ 
    /// <summary>
    /// Resolved from the parent's ParentComponent in Awake; every purchase, reward and load path
    /// dereferences these.
    /// </summary>
    private PopUpManager _popUpManager;
    private GameManager _gameManager;
    private PlayerState _playerState;
    private SpecialShopItem _specialShopItem;
    private AdManager _adManager;
    public RenreViaManager _renreViaManager;
    public RectTransform _safeAreaController;

    /// <summary>
    /// Hidden from the Inspector but dereferenced by GetSpecial (_level), SetMonkeyPack (_makeStar,
    /// _combineStar) and PayCheck, SetInfo and Load (_clickBtnCount), so they must be assigned
    /// before those run.
    /// </summary>
    [HideInInspector] public WarriorUpgrade_Level _level;
    [HideInInspector] public WarriorUpgrade_MakeStar _makeStar;
    [HideInInspector] public WarriorUpgrade_CombineStar _combineStar;
    [HideInInspector] public ClickBtnCount _clickBtnCount;
    /// <summary>
    /// Static, so the store connection is shared by every instance; together with extensionProvider
    /// it decides IsInitialized.
    /// </summary>
    public static IStoreController storeController;
    static IExtensionProvider extensionProvider;
    /// <summary>
    /// Each constant is used as both the internal product id and the store id on Google Play and
    /// the App Store.
    /// </summary>
    private const string STARTER_PACK = "starterpack_tier8";
    private const string MASTER_PACK = "masterpack_tier15";
    private const string VIP_PACK = "vip30_tier25";
    private const string MONKEY_PACK = "limited_warrior_pack_tier15";
    private const string GOBLINE_EQUIP_PACK = "buy_equipment_tier3";
    private const string GOBLINE_FOREST_PACK = "tier10_pack_tier7";
    private const string GOBLINE_BEACH_PACK = "tier17_pack_tier10";
    private const string GOBLINE_DESERT_PACK = "tier25_pack_tier13";
    private const string DIAMOND_200 = "gem_200_tier2";
    private const string DIAMOND_525 = "gem_525_tier5";
    private const string DIAMOND_1100 = "gem_1100_tier10";
    private const string DIAMOND_2300 = "gem_2300_tier20";
    private const string DIAMOND_6000 = "gem_6000_tier50";
    private const string DIAMOND_12500 = "gem_12500_tier60";
    /// <summary>
    /// Fourteen slots indexed like ClickBuyBtn's num (0 starter, 1 to 6 gem packs, 7 VIP, 8 forest,
    /// 9 equipment, 10 beach, 11 master, 12 desert, 13 monkey); OnInitialized fills them and GetSku
    /// reads them.
    /// </summary>
    private string[] _skuInform = new string[14];
    public GameObject[] _packs;
    public GameObject[] _Info;
    public GameObject _starterClock;
    public Text _starterTimerText;
    public Text[] _priceText;
    public Text[] _popUpPriceText;
    public Text[] _currencyText;
    public int _diaBuyCount;
    public GameObject _vipIcon;
    public GameObject _vipLockBtn;
    public Text[] _vipTimerText;
    public GameObject _bestVipIcon;
    public GameObject _vipTimerIcon;
    /// <summary>
    /// Starter offer countdown in seconds; 259200 displays as 72:00:00 in
    /// StarterTimerCountCoroutine. Load starts the countdown from this default when no SpT tag
    /// exists.
    /// </summary>
    public float _starterRemainTime = 259200f;
    public float _storkRemainTime;
    /// <summary>
    /// 2592000 seconds, or 30 days. It caps the VIP time and is the starting length of both the
    /// monkey shop window and the monkey buff.
    /// </summary>
    public float _storkMaxTime = 2592000f;
    public GoblineShop[] _goblineShop;
    public Button _shopOnClick;
    public GameObject[] _monkeyBtn;
    public Text[] _monkeyTimerText;
    public float _monkeyShopRemainTime;
    public float _monkeyBuffRemainTime;
    /// <summary>
    /// Stays true until BuyProductID runs, so OnPurchaseFailed shows no popup for failures reported
    /// before the player has started a purchase in this session.
    /// </summary>
    public bool _first = true;
    /// <summary>
    /// Every ES2 key is this prefix plus a tag such as "SpBuy" or "MkST". The same tags are checked
    /// with es2data.TagExists in Load, TimeLoad and RenreviaSave, so renaming one breaks the round
    /// trip.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";
    /// <summary>
    /// Cached yield instructions reused by every loop iteration: one-second ticks for the starter
    /// countdown and sixty-second ticks for the VIP and monkey countdowns.
    /// </summary>
    WaitForSeconds time = new WaitForSeconds(1f);
    WaitForSeconds storkTime = new WaitForSeconds(60f);

    void Awake()
    {
        // Requires the parent object to carry a ParentComponent; otherwise these lookups throw.
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _adManager = transform.parent.GetComponent<ParentComponent>()._adManager;
        _specialShopItem = GetComponent<SpecialShopItem>();
    }

    void OnEnable()
    {
        // Static events keep a reference to this component, so OnDisable removes exactly the same
        // handlers to stop callbacks on a disabled or destroyed object.
        SaveLoadData.LoadEventManager += Load;
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += PauseOnLoad;
        SaveLoadData.TimeSaveEvent += TimeSave;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= PauseOnLoad;
        SaveLoadData.TimeSaveEvent -= TimeSave;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    void Start()
    {
        InitializePurchasing();
    }

    bool IsInitialized()
    {
        // Both are set together in OnInitialized, so this is true only after the store has
        // reported success.
        return (storeController != null && extensionProvider != null);
    }


    public void InitializePurchasing()
    {
        // Returning early keeps a second call from rebuilding the catalog and calling
        // UnityPurchasing.Initialize again.
        if (IsInitialized())
        {
            return;
        }
        
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        // Every product is registered as Consumable, so the store allows the same pack to be
        // bought more than once. Any one-time limits come from the saved flags and the hidden pack
        // objects, not from the store.
        builder.AddProduct(STARTER_PACK, ProductType.Consumable, new IDs
        {
            { STARTER_PACK, GooglePlay.Name },
            {STARTER_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(MASTER_PACK, ProductType.Consumable, new IDs
        {
            { MASTER_PACK, GooglePlay.Name },
            {MASTER_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(VIP_PACK, ProductType.Consumable, new IDs
        {
            { VIP_PACK, GooglePlay.Name },
            {VIP_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(MONKEY_PACK, ProductType.Consumable, new IDs
        {
            { MONKEY_PACK, GooglePlay.Name },
            {MONKEY_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(GOBLINE_EQUIP_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_EQUIP_PACK, GooglePlay.Name },
            {GOBLINE_EQUIP_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(GOBLINE_FOREST_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_FOREST_PACK, GooglePlay.Name },
            {GOBLINE_FOREST_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(GOBLINE_BEACH_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_BEACH_PACK, GooglePlay.Name },
            {GOBLINE_BEACH_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(GOBLINE_DESERT_PACK, ProductType.Consumable, new IDs
        {
            { GOBLINE_DESERT_PACK, GooglePlay.Name },
            {GOBLINE_DESERT_PACK, AppleAppStore.Name }
        });
        builder.AddProduct(DIAMOND_200, ProductType.Consumable, new IDs
        {
            { DIAMOND_200, GooglePlay.Name },
            {DIAMOND_200, AppleAppStore.Name}
        });
        builder.AddProduct(DIAMOND_525, ProductType.Consumable, new IDs
        {
            { DIAMOND_525, GooglePlay.Name },
            {DIAMOND_525, AppleAppStore.Name}
        });
        builder.AddProduct(DIAMOND_1100, ProductType.Consumable, new IDs
        {
            { DIAMOND_1100, GooglePlay.Name },
            {DIAMOND_1100, AppleAppStore.Name}
        });
        builder.AddProduct(DIAMOND_2300, ProductType.Consumable, new IDs
        {
            { DIAMOND_2300, GooglePlay.Name },
            {DIAMOND_2300, AppleAppStore.Name}
        });
        builder.AddProduct(DIAMOND_6000, ProductType.Consumable, new IDs
        {
            { DIAMOND_6000, GooglePlay.Name },
            {DIAMOND_6000, AppleAppStore.Name}
        });
        builder.AddProduct(DIAMOND_12500, ProductType.Consumable, new IDs
        {
            { DIAMOND_12500, GooglePlay.Name },
            {DIAMOND_12500, AppleAppStore.Name}
        });

        // Initialization is asynchronous. The store later calls back into OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        storeController = sc;
        extensionProvider = ep;
        // The two label arrays are indexed differently: _priceText follows the ClickBuyBtn order 0
        // to 9, while _popUpPriceText uses its own order. For example, the VIP price goes to
        // _priceText[7] and _popUpPriceText[5]. Reordering UI elements means changing these
        // indices.
        _popUpPriceText[0].text = _priceText[0].text = storeController.products.WithID(STARTER_PACK).metadata.localizedPriceString;
        _priceText[1].text = storeController.products.WithID(DIAMOND_200).metadata.localizedPriceString;
        _priceText[2].text = storeController.products.WithID(DIAMOND_525).metadata.localizedPriceString;
        _popUpPriceText[1].text = _priceText[3].text = storeController.products.WithID(DIAMOND_1100).metadata.localizedPriceString;
        _popUpPriceText[2].text = _priceText[4].text = storeController.products.WithID(DIAMOND_2300).metadata.localizedPriceString;
        _popUpPriceText[3].text = _priceText[5].text = storeController.products.WithID(DIAMOND_6000).metadata.localizedPriceString;
        _popUpPriceText[4].text = _priceText[6].text = storeController.products.WithID(DIAMOND_12500).metadata.localizedPriceString;
        _popUpPriceText[5].text = _priceText[7].text = storeController.products.WithID(VIP_PACK).metadata.localizedPriceString;
        _popUpPriceText[9].text = _priceText[8].text = storeController.products.WithID(MASTER_PACK).metadata.localizedPriceString;
        _popUpPriceText[11].text = _priceText[9].text = storeController.products.WithID(MONKEY_PACK).metadata.localizedPriceString;
        _popUpPriceText[7].text = storeController.products.WithID(GOBLINE_EQUIP_PACK).metadata.localizedPriceString;
        _popUpPriceText[6].text = storeController.products.WithID(GOBLINE_FOREST_PACK).metadata.localizedPriceString;
        _popUpPriceText[8].text = storeController.products.WithID(GOBLINE_BEACH_PACK).metadata.localizedPriceString;
        _popUpPriceText[10].text = storeController.products.WithID(GOBLINE_DESERT_PACK).metadata.localizedPriceString;
        // Every currency label takes the starter pack's ISO code, which assumes all products are
        // priced in one currency.
        for (int i = 0; i < _currencyText.Length; i++)
        {
            _currencyText[i].text = storeController.products.WithID(STARTER_PACK).metadata.isoCurrencyCode;
        }

        // Slot 8 holds the forest pack and slot 9 the equipment pack, matching ClickBuyBtn and
        // GetSku rather than the order of the constants.
        _skuInform[0] = MakeSku(STARTER_PACK);
        _skuInform[1] = MakeSku(DIAMOND_200);
        _skuInform[2] = MakeSku(DIAMOND_525);
        _skuInform[3] = MakeSku(DIAMOND_1100);
        _skuInform[4] = MakeSku(DIAMOND_2300);
        _skuInform[5] = MakeSku(DIAMOND_6000);
        _skuInform[6] = MakeSku(DIAMOND_12500);
        _skuInform[7] = MakeSku(VIP_PACK);
        _skuInform[9] = MakeSku(GOBLINE_EQUIP_PACK);
        _skuInform[8] = MakeSku(GOBLINE_FOREST_PACK);
        _skuInform[10] = MakeSku(GOBLINE_BEACH_PACK);
        _skuInform[11] = MakeSku(MASTER_PACK);
        _skuInform[12] = MakeSku(GOBLINE_DESERT_PACK);
        _skuInform[13] = MakeSku(MONKEY_PACK);
    }

    /// <summary>
    /// Builds a purchase-info JSON from the store metadata. price_amount_micros is the localized
    /// price scaled by one million, so a price of 1.99 gives 1990000.
    /// </summary>
    private string MakeSku(string product)
    {
        return JsonUtility.ToJson(new SKUInfo
        {
            productId = product,
            type = "inapp",
            price = storeController.products.WithID(product).metadata.localizedPrice.ToString(),
            price_amount_micros = (storeController.products.WithID(product).metadata.localizedPrice * 1000000).ToString(),
            price_currency_code = storeController.products.WithID(product).metadata.isoCurrencyCode,
            title = storeController.products.WithID(product).metadata.localizedTitle,
            description = storeController.products.WithID(product).metadata.localizedDescription
        });
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        // Only shows failure popup 4. No retry happens here, so IsInitialized stays false and
        // every later BuyProductID reaches FailPopUp.
        _popUpManager.FailPopUp(4);
    }

    public void ClickBuyBtn(int num)
    {
        // With no network, failure popup 1 is shown and nothing else happens: no popup is closed
        // and no loading popup appears.
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
            return;
        }

        // Only the first open popup in this order is closed: starter, then VIP, then shop.
        if (_popUpManager._starterPopUp.gameObject.activeInHierarchy)
        {
            _popUpManager._starterPopUp.SetTrigger("Close");
        }
        else if (_popUpManager._vipPopUp.gameObject.activeInHierarchy)
        {
            _popUpManager._vipPopUp.SetTrigger("Close");
        }
        else if (_popUpManager._shopPopUp.gameObject.activeInHierarchy)
        {
            _popUpManager._shopPopUp.SetTrigger("Close");
        }

        // An index outside 0 to 13 matches no case and does nothing, and the loading popup is
        // never shown.
        switch (num)
        {
            case 0:
                BuyProductID(STARTER_PACK);
                break;
            case 1:
                BuyProductID(DIAMOND_200);
                break;
            case 2:
                BuyProductID(DIAMOND_525);
                break;
            case 3:
                BuyProductID(DIAMOND_1100);
                break;
            case 4:
                BuyProductID(DIAMOND_2300);
                break;
            case 5:
                BuyProductID(DIAMOND_6000);
                break;
            case 6:
                BuyProductID(DIAMOND_12500);
                break;
            case 7:
                BuyProductID(VIP_PACK);
                break;
            case 8:
                BuyProductID(GOBLINE_FOREST_PACK);
                break;
            case 9:
                BuyProductID(GOBLINE_EQUIP_PACK);
                break;
            case 10:
                BuyProductID(GOBLINE_BEACH_PACK);
                break;
            case 11:
                BuyProductID(MASTER_PACK);
                break;
            case 12:
                BuyProductID(GOBLINE_DESERT_PACK);
                break;
            case 13:
                BuyProductID(MONKEY_PACK);
                break;
        }
    }

    public void BuyProductID(string productId)
    {
        // Cleared before any check, so failures from this point on are reported through
        // OnPurchaseFailed.
        _first = false;
        // The loading popup stays up until the purchase finishes. Every failure path goes through
        // FailPopUp, which hides it.
        _popUpManager._loadingPopUp.SetActive(true);
        if (IsInitialized())
        {
            Product product = storeController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                storeController.InitiatePurchase(product);
            }
            else
            {
                FailPopUp();
            }
        }
        else
        {
            FailPopUp();
        }
    }

    /// <summary>
    /// Returning Pending tells Unity IAP that the purchase is not complete, so the store keeps the
    /// transaction open while the receipt is checked in the coroutine.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        StartCoroutine(CheckReceiptVerification(args));
        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Parses the unified receipt, then its Payload, to get the store's json and signature. These
    /// go to _renreViaManager with the product id and the cached SKU from GetSku. A null or empty
    /// payload goes to FailPopUp.
    /// </summary>
    IEnumerator CheckReceiptVerification(PurchaseEventArgs args)
    {
        UnifiedReceipt unifiedReceipt = JsonUtility.FromJson<UnifiedReceipt>(args.purchasedProduct.receipt);
        if (unifiedReceipt != null && !string.IsNullOrEmpty(unifiedReceipt.Payload))
        {
            UnityChannelPurchaseReceipt storeSpecificPurchaseData = JsonUtility.FromJson<UnityChannelPurchaseReceipt>(unifiedReceipt.Payload);
            //https://docs.unity3d.com/kr/2019.3/Manual/UnityIAPValidatingReceipts.html 웹 검증 방식
            _renreViaManager.ReceiptVerificationAOS(args.purchasedProduct.definition.id, storeSpecificPurchaseData.json, storeSpecificPurchaseData.signature, GetSku(args.purchasedProduct.definition.id));
        }
        else
        {
            FailPopUp();
        }
        // The single yield only makes this a coroutine; all the work above runs in the first
        // frame.
        yield return null;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (!_first) FailPopUp();
    }

    private void FailPopUp()
    {
        // The loading popup is hidden only if it is showing, then generic failure popup 2 appears.
        if (_popUpManager._loadingPopUp.activeInHierarchy) _popUpManager._loadingPopUp.SetActive(false);
        _popUpManager.FailPopUp(2);
    }

    /// <summary>
    /// Translates a product id to its cached SKU JSON using the same slots OnInitialized filled. An
    /// unknown id returns null.
    /// </summary>
    private string GetSku(string productId)
    {
        string sku = null;
        switch (productId)
        {
            case STARTER_PACK:
                sku = _skuInform[0];
                break;
            case DIAMOND_200:
                sku = _skuInform[1];
                break;
            case DIAMOND_525:
                sku = _skuInform[2];
                break;
            case DIAMOND_1100:
                sku = _skuInform[3];
                break;
            case DIAMOND_2300:
                sku = _skuInform[4];
                break;
            case DIAMOND_6000:
                sku = _skuInform[5];
                break;
            case DIAMOND_12500:
                sku = _skuInform[6];
                break;
            case VIP_PACK:
                sku = _skuInform[7];
                break;
            case MASTER_PACK:
                sku = _skuInform[11];
                break;
            case GOBLINE_EQUIP_PACK:
                sku = _skuInform[9];
                break;
            case GOBLINE_FOREST_PACK:
                sku = _skuInform[8];
                break;
            case GOBLINE_BEACH_PACK:
                sku = _skuInform[10];
                break;
            case GOBLINE_DESERT_PACK:
                sku = _skuInform[12];
                break;
            case MONKEY_PACK:
                sku = _skuInform[13];
                break;
        }
        return sku;
    }

    /// <summary>
    /// Grants the reward for a product id. The four largest gem packs also update _diaBuyCount, but
    /// 200 and 525 do not. An unknown id does nothing.
    /// </summary>
    public void ReceiptSucceeded(string productId)
    {
        switch (productId)
        {
            case STARTER_PACK:
                GetSpecial(STARTER_PACK);
                break;
            case DIAMOND_200:
                GetDiamond(200, true);
                break;
            case DIAMOND_525:
                GetDiamond(525, true);
                break;
            case DIAMOND_1100:
                GetDiamond(1100, true);
                SetDiaBuyCount(1100);
                break;
            case DIAMOND_2300:
                GetDiamond(2300, true);
                SetDiaBuyCount(2300);
                break;
            case DIAMOND_6000:
                GetDiamond(6000, true);
                SetDiaBuyCount(6000);
                break;
            case DIAMOND_12500:
                GetDiamond(12500, true);
                SetDiaBuyCount(12500);
                break;
            case VIP_PACK:
                GetSpecial(VIP_PACK);
                break;
            case MASTER_PACK:
                GetSpecial(MASTER_PACK);
                break;
            case GOBLINE_EQUIP_PACK:
                GetSpecial(GOBLINE_EQUIP_PACK);
                break;
            case GOBLINE_FOREST_PACK:
                GetSpecial(GOBLINE_FOREST_PACK);
                break;
            case GOBLINE_BEACH_PACK:
                GetSpecial(GOBLINE_BEACH_PACK);
                break;
            case GOBLINE_DESERT_PACK:
                GetSpecial(GOBLINE_DESERT_PACK);
                break;
            case MONKEY_PACK:
                GetSpecial(MONKEY_PACK);
                break;
        }
    }
    /// <summary>
    /// Keeps the largest gem pack bought, and saves only when it grows. For example, buying 2300
    /// and then 1100 leaves 2300.
    /// </summary>
    private void SetDiaBuyCount(int num)
    {
        if (_diaBuyCount < num)
        {
            _diaBuyCount = num;
            ES2.Save(_diaBuyCount, _saveFileName + "DiaBC");
        }
    }
    public void GetSpecial(string name)
    {
        switch (name)
        {
            // The starter pack sets starter speed to 15, recalculates speeds, adds 1000 diamonds
            // with the fly animation, and schedules SpecialCoin half a second later. If the
            // countdown coroutine is running, EndSpecial(true) sets the time to 0; on its next
            // tick the time drops to -1, which calls EndSpecial(false) and hides the clock.
            case STARTER_PACK:
                _playerState._starterSpeed = 15;
                _playerState.AttackSpeedCalculate();
                _playerState.MoveSpeedCalculate();
                _gameManager.MakeSpeedCalculate();
                _gameManager._diamond += 1000;
                _gameManager.StartItemMoveAniCoroutine(5, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                // Invoke finds the method by its string name, so renaming SpecialCoin silently
                // stops the upgrade.
                Invoke("SpecialCoin", 0.5f);
                EndSpecial(true);
                ES2.Save(true, _saveFileName + "SpBuy");
                _packs[0].SetActive(false);
                _bestVipIcon.SetActive(true);
                // Recomputes the shop panel height now that one more pack object is hidden.
                SetShopPosPannel();
                break;
            case VIP_PACK:
                // Only registers the subscription through _renreViaManager. The VIP flags, icons
                // and countdown are set by SetVip.
                _renreViaManager.PostboxSubscriptionRegister("SUBSCRIPTION_CODE_PLACEHOLDER");
                break;
            case MASTER_PACK:
                _goblineShop[0].GetShopSpecialItem();
                _level.BuyShopPack();
                _adManager._masterBuy = true;
                ES2.Save(true, _saveFileName + "MsBuy");
                _packs[1].SetActive(false);
                SetShopPosPannel();
                break;
            case MONKEY_PACK:
                // The mark is set only when panel 4 is open at purchase time.
                if (_gameManager._panel[4].activeInHierarchy)
                {
                    _gameManager._markOn[2] = true;
                    _gameManager.CheckMark();
                }
                _playerState._warriorBuy[2] = true;
                _playerState.CheckPriceBox();
                ES2.Save(true, _saveFileName + "Mk");
                _gameManager._monkeyPack = true;
                // The shop window ends at once, and the buff starts at 30 days. If
                // MonkeyShopTimerCoroutine is running, its next tick goes below zero and ends
                // without hiding _packs[2], because _monkeyPack is already true.
                _monkeyShopRemainTime = 0;
                _monkeyBuffRemainTime = _storkMaxTime;
                ES2.Save(_monkeyShopRemainTime, _saveFileName + "MkST");
                ES2.Save(_monkeyBuffRemainTime, _saveFileName + "MkBT");
                SetMonkeyPack(true);
                _monkeyTimerText[1].text = MonkeyTimeText(_monkeyBuffRemainTime);
                break;
            // The equipment pack saves no flag, unlike the forest, beach and desert packs, so it
            // is not restored by Load or copied by RenreviaSave.
            case GOBLINE_EQUIP_PACK:
                _goblineShop[1].GetShopItem(1);
                break;
            case GOBLINE_FOREST_PACK:
                _goblineShop[0].GetShopItem(0);
                _adManager._goblinSetBuy[0] = true;
                ES2.Save(true, _saveFileName + "FPACK");
                break;
            case GOBLINE_BEACH_PACK:
                _goblineShop[0].GetShopItem(2);
                _adManager._goblinSetBuy[1] = true;
                ES2.Save(true, _saveFileName + "BPACK");
                break;
            case GOBLINE_DESERT_PACK:
                _goblineShop[0].GetShopItem(3);
                _adManager._goblinSetBuy[2] = true;
                ES2.Save(true, _saveFileName + "DPACK");
                break;
        }
        // Every handled and unhandled name reaches PayCheck, so any call to GetSpecial marks the
        // player as a payer.
        PayCheck();
    }

    private void SpecialCoin()
    {
        _specialShopItem.Upgrade();
    }
    /// <summary>
    /// The buy flag separates paid gems from other sources: only true calls PayCheck.
    /// </summary>
    public void GetDiamond(int num, bool buy)
    {
        _gameManager._diamond += num;
        _gameManager.StartItemMoveAniCoroutine(5, _gameManager._diamondPrefab[_gameManager._PrefabNum], _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
        if (buy) PayCheck();
    }

    /// <summary>
    /// Runs its body only once: the first paid reward sets _pay, switches the info panels and saves
    /// the Pay tag.
    /// </summary>
    public void PayCheck()
    {
        if (!_clickBtnCount._pay)
        {
            _clickBtnCount._pay = true;
            SetInfo();
            ES2.Save(true, _saveFileName + "Pay");
        }
    }

    /// <summary>
    /// When first is true, the label shows 30d and the countdown starts at the 30-day maximum.
    /// Otherwise time is the remaining seconds, shown as whole days, or as whole hours when under a
    /// day. For example, 82800 seconds shows 23h. Each call starts a new StorkTimerCountCoroutine.
    /// </summary>
    public void SetVip(bool first, double time)
    {
        _gameManager._vip = true;
        _vipIcon.SetActive(true);
        _vipTimerIcon.SetActive(true);
        _vipLockBtn.SetActive(true);
        _bestVipIcon.SetActive(false);
        string timeText = null;
        if (first)
        {
            timeText = "30d";
        }
        else
        {
            TimeSpan t = TimeSpan.FromSeconds(time);
            if (t.Days > 0)
            {
                timeText = t.Days.ToString() + "d";
            }
            else if (t.Hours > 0)
            {
                timeText = t.Hours.ToString() + "h";
            }
        }
        for (int i = 0; i < _vipTimerText.Length; i++)
        {
            _vipTimerText[i].text = timeText;
        }
        if (first) _storkRemainTime = _storkMaxTime;
        else _storkRemainTime = (float)time;
        StartCoroutine(StorkTimerCountCoroutine());
    }

    /// <summary>
    /// The argument is in minutes and is converted to seconds, so 1440 adds 86400 seconds (one day)
    /// without clamping to _storkMaxTime.
    /// </summary>
    public void MailStorkReward(double doubleTime)
    {
        float time;
        time = (float)doubleTime * 60;
        _storkRemainTime += time;
        StartCoroutine(StorkTimerCountCoroutine());
    }
    IEnumerator StarterTimerCountCoroutine()
    {
        while (true)
        {
            // Splits the remaining seconds into hours, minutes and seconds; the casts below drop
            // fractions. For example, 3725 gives 1, 2.08 and 5, which display as 01:02:05.
            float hours = Mathf.Floor(_starterRemainTime / 3600);
            float minutes = (_starterRemainTime % 3600) / 60;
            float seconds = (_starterRemainTime % 3600) % 60;
            _starterTimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)hours, (int)minutes, (int)seconds);
            yield return time;
            _starterRemainTime -= 1;
            // Ends when fewer than one second remains, hiding the clock and saving SpT as 0.
            if (_starterRemainTime < 1)
            {
                EndSpecial(false);
                yield break;
            }
        }
    }

    /// <summary>
    /// Always zeroes and saves SpT, so later loads treat the offer as finished. The clock and timer
    /// text are hidden only when pay is false.
    /// </summary>
    public void EndSpecial(bool pay)
    {
        if (!pay)
        {
            _starterClock.SetActive(false);
            _starterTimerText.gameObject.SetActive(false);
        }
        _starterRemainTime = 0f;
        ES2.Save(_starterRemainTime, _saveFileName + "SpT");
    }

    /// <summary>
    /// Shows _Info[1] for payers and _Info[0] otherwise, so exactly one of the two is active.
    /// </summary>
    private void SetInfo()
    {
        if (_clickBtnCount._pay)
        {
            _Info[1].SetActive(true);
            _Info[0].SetActive(false);
        }
        else
        {
            _Info[0].SetActive(true);
            _Info[1].SetActive(false);
        }
    }

    /// <summary>
    /// Activating shows the second monkey button and starts the buff countdown. Deactivating hides
    /// the monkey pack and clamps a negative buff time to 0 in storage. Both paths refresh the
    /// monkey state on _combineStar and _makeStar.
    /// </summary>
    private void SetMonkeyPack(bool buy)
    {
        if (buy)
        {
            _gameManager._monkeyPack = true;
            _monkeyBtn[0].SetActive(false);
            _monkeyBtn[1].SetActive(true);
            StartCoroutine(MonkeyBuffTimerCoroutine());
        }
        else
        {
            _gameManager._monkeyPack = false;
            _packs[2].SetActive(false);
            if (_monkeyBuffRemainTime < 0)
            {
                _monkeyBuffRemainTime = 0;
                ES2.Save(_monkeyBuffRemainTime, _saveFileName + "MkBT");
            }
        }
        _combineStar.SetMonkey();
        _makeStar.SetMonkey();
    }


    IEnumerator MonkeyShopTimerCoroutine()
    {
        while (true)
        {
            // Waits first and then subtracts 60, so the label changes once per minute and is not
            // refreshed at start. TimeLoad sets the first text.
            yield return storkTime;
            _monkeyShopRemainTime -= 60;

            if (_monkeyShopRemainTime <= 0)
            {
                _monkeyShopRemainTime = 0;
                ES2.Save(_monkeyShopRemainTime, _saveFileName + "MkST");
                // The pack object is hidden only if it was not bought. A bought pack stays visible
                // for its buff timer.
                if (!_gameManager._monkeyPack)
                {
                    _packs[2].SetActive(false);
                }
                yield break;
            }
            _monkeyTimerText[0].text = MonkeyTimeText(_monkeyShopRemainTime);
        }
    }
    IEnumerator MonkeyBuffTimerCoroutine()
    {
        while (true)
        {
            yield return storkTime;
            // When the buff reaches zero, it saves 0 and turns the pack off through
            // SetMonkeyPack(false).
            _monkeyBuffRemainTime -= 60;
            if (_monkeyBuffRemainTime <= 0)
            {
                _monkeyBuffRemainTime = 0;
                ES2.Save(_monkeyBuffRemainTime, _saveFileName + "MkBT");
                SetMonkeyPack(false);
                yield break;
            }
            _monkeyTimerText[1].text = MonkeyTimeText(_monkeyBuffRemainTime);
        }
    }

    /// <summary>
    /// Counts closed offers: the master pack bought, starter speed 15 (the starter pack bought),
    /// and both monkey timers at or below zero. Each closed offer moves offsetMin.y 150 up. For
    /// example, two closed offers give -2300, or -2200 when _s8Plus is set. A count of 0 leaves the
    /// offset unchanged.
    /// </summary>
    private void SetShopPosPannel()
    {
        int _num = 0;
        if (_adManager._masterBuy) _num++;
        if (_playerState._starterSpeed.Equals(15)) _num++;
        if (_monkeyShopRemainTime <= 0 && _monkeyBuffRemainTime <= 0) _num++;

        if (_gameManager._s8Plus)
        {
            switch (_num)
            {
                case 3:
                    _safeAreaController.offsetMin = new Vector2(0f, -2050);
                    break;
                case 2:
                    _safeAreaController.offsetMin = new Vector2(0f, -2200);
                    break;
                case 1:
                    _safeAreaController.offsetMin = new Vector2(0f, -2350);
                    break;
            }
        }
        else
        {
            switch (_num)
            {
                case 3:
                    _safeAreaController.offsetMin = new Vector2(0f, -2150);
                    break;
                case 2:
                    _safeAreaController.offsetMin = new Vector2(0f, -2300);
                    break;
                case 1:
                    _safeAreaController.offsetMin = new Vector2(0f, -2450);
                    break;
            }
        }
    }
    public void ClickShopBtn()
    {
        _shopOnClick.onClick.Invoke();
    }

    /// <summary>
    /// VIP countdown in one-minute steps. Under one second, it clears _gameManager._vip and deletes
    /// the saved STRT tag so a later load does not restore VIP. The timer labels are not updated
    /// here.
    /// </summary>
    IEnumerator StorkTimerCountCoroutine()
    {
        while (true)
        {
            yield return storkTime;
            _storkRemainTime -= 60;

            if (_storkRemainTime < 1)
            {
                _storkRemainTime = 0;
                _gameManager._vip = false;
                if (ES2.Exists(_saveFileName + "STRT"))
                {
                    ES2.Delete(_saveFileName + "STRT");
                }
                yield break;
            }
        }
    }
    /// <summary>
    /// Shows only whole days, so anything under a day shows 0d. For example, 172799 seconds shows
    /// 1d.
    /// </summary>
    private string MonkeyTimeText(float time)
    {
        string timeText = null;
        TimeSpan t = TimeSpan.FromSeconds(time);
        if (t.Days > 0)
        {
            timeText = t.Days.ToString() + "d";
        }
        else
        {
            timeText = "0d";
        }
        return timeText;
    }
    /// <summary>
    /// Restores VIP after a restart. The saved STRT seconds are reduced by the time since the saved
    /// ET date string, measured with UnbiasedTime, and then capped at 30 days. For example, 86400
    /// saved with one hour elapsed leaves 82800, and SetVip shows 23h. A negative result deletes
    /// the tag instead.
    /// </summary>
    public void CheckVipStork(ES2Data es2data)
    {
        if (es2data.TagExists("STRT"))
        {
            _storkRemainTime = es2data.Load<float>("STRT");
            string remainTime = es2data.Load<string>("ET");
            DateTime localBeforDate = Convert.ToDateTime(remainTime);
            TimeSpan timeDiff = UnbiasedTime.Instance.Now() - localBeforDate; // 시간차 계산
            float elapsedTime = (float)timeDiff.TotalSeconds; // 시간차
            _storkRemainTime = _storkRemainTime - elapsedTime;
            if (_storkRemainTime > _storkMaxTime) _storkRemainTime = _storkMaxTime;
            if (_storkRemainTime < 0)
            {
                if (ES2.Exists(_saveFileName + "STRT")) 
                { 
                    ES2.Delete(_saveFileName + "STRT");
                }
            }
            else
            {
                SetVip(false, _storkRemainTime);
            }
        }
    }
    /// <summary>
    /// Only non-zero or positive values are written. A tag that was never saved therefore means the
    /// timer has not started, which Load relies on.
    /// </summary>
    void TimeSave()
    {
        if (_starterRemainTime != 0) ES2.Save(_starterRemainTime, _saveFileName + "SpT");
        if (_storkRemainTime > 0) ES2.Save(_storkRemainTime, _saveFileName + "STRT");
        if (_monkeyShopRemainTime > 0) ES2.Save(_monkeyShopRemainTime, _saveFileName + "MkST");
        if (_monkeyBuffRemainTime > 0) ES2.Save(_monkeyBuffRemainTime, _saveFileName + "MkBT");
    }
    /// <summary>
    /// Applies saved purchase flags to this object and to shared managers. A missing SpT tag starts
    /// the starter countdown from its 72-hour default. A missing MkST tag opens a 30-day monkey
    /// shop window. Remaining times from earlier sessions are handled by TimeLoad.
    /// </summary>
    void Load(ES2Data es2data)
    {
        if (es2data.TagExists("SpBuy"))
        {
            _playerState._starterSpeed = 15;
            _gameManager.MakeSpeedCalculate();
            _packs[0].SetActive(false);
            _bestVipIcon.SetActive(true);
        }
        if (es2data.TagExists("MsBuy"))
        {
            _packs[1].SetActive(false);
            _adManager._masterBuy = true;
        }
        if (es2data.TagExists("FPACK")) _adManager._goblinSetBuy[0] = true;
        if (es2data.TagExists("BPACK")) _adManager._goblinSetBuy[1] = true;
        if (es2data.TagExists("DPACK")) _adManager._goblinSetBuy[2] = true;
        if (es2data.TagExists("Pay")) _clickBtnCount._pay = true;
        if (!es2data.TagExists("SpT")) StartCoroutine(StarterTimerCountCoroutine());
        if (!es2data.TagExists("MkST"))
        {
            _monkeyShopRemainTime = _storkMaxTime;
            StartCoroutine(MonkeyShopTimerCoroutine());
        }
        if (es2data.TagExists("DiaBC")) _diaBuyCount = es2data.Load<int>("DiaBC");
        SetInfo();
    }
    /// <summary>
    /// time is subtracted from each saved remaining time. A saved SpT of 0 means the offer has
    /// ended: EndSpecial keeps the clock when SpBuy exists and hides it otherwise. A starter time
    /// that only reaches zero after the subtraction starts no countdown.
    /// </summary>
    void TimeLoad(ES2Data es2data, float time)
    {
        if (es2data.TagExists("SpT"))
        {
            _starterRemainTime = es2data.Load<float>("SpT");
            if (_starterRemainTime != 0)
            {
                _starterRemainTime = _starterRemainTime - time;
                if (_starterRemainTime > 0) StartCoroutine(StarterTimerCountCoroutine());
            }
            else if (es2data.TagExists("SpBuy")) EndSpecial(true);
            else EndSpecial(false);
        }
        // A positive shop window continues or closes. Once the window is 0, the buff time decides
        // whether the monkey pack stays active. Every other case switches the pack off.
        if (es2data.TagExists("MkST"))
        {
            _monkeyShopRemainTime = es2data.Load<float>("MkST");
            if (_monkeyShopRemainTime > 0)
            {
                _monkeyShopRemainTime = _monkeyShopRemainTime - time;
                if (_monkeyShopRemainTime > 0)
                {
                    StartCoroutine(MonkeyShopTimerCoroutine());
                    _monkeyTimerText[0].text = MonkeyTimeText(_monkeyShopRemainTime);
                }
                else
                {
                    _monkeyShopRemainTime = 0;
                    ES2.Save(_monkeyShopRemainTime, _saveFileName + "MkST");
                    SetMonkeyPack(false);
                }
            }
            else if (es2data.TagExists("MkBT"))
            {
                _monkeyBuffRemainTime = es2data.Load<float>("MkBT");
                if (_monkeyBuffRemainTime > 0)
                {
                    _monkeyBuffRemainTime = _monkeyBuffRemainTime - time;
                    _monkeyTimerText[1].text = MonkeyTimeText(_monkeyBuffRemainTime);
                    if (_monkeyBuffRemainTime > 0)
                    {
                        SetMonkeyPack(true);
                    }
                    else SetMonkeyPack(false);
                }
                else SetMonkeyPack(false);
            }
            else SetMonkeyPack(false);
        }
        // Runs after the monkey times are restored, because the panel offset counts whether both
        // monkey timers are finished.
        SetShopPosPannel();
    }
    /// <summary>
    /// Only rewinds the stored remaining times by time, and starts or stops no coroutine. Any
    /// coroutine still running continues from the reduced values.
    /// </summary>
    void PauseOnLoad(ES2Data es2data, float time)
    {
        if (es2data.TagExists("SpT"))
        {
            _starterRemainTime = es2data.Load<float>("SpT");
            if (_starterRemainTime != 0)
            {
                _starterRemainTime = _starterRemainTime - time;
            }
        }

        if (es2data.TagExists("MkST"))
        {
            _monkeyShopRemainTime = es2data.Load<float>("MkST");
            if (_monkeyShopRemainTime > 0)
            {
                _monkeyShopRemainTime = _monkeyShopRemainTime - time;
            }
        }
        if (es2data.TagExists("MkBT"))
        {
            _monkeyBuffRemainTime = es2data.Load<float>("MkBT");
            if (_monkeyBuffRemainTime > 0)
            {
                _monkeyBuffRemainTime = _monkeyBuffRemainTime - time;
            }
        }
    }
    /// <summary>
    /// Copies purchase flags as "1" and current remaining values into dic, but only for tags
    /// present in storage. Dictionary.Add throws if dic already contains one of these keys.
    /// </summary>
    void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists("FPACK")) dic.Add("FPACK", "1");
        if (es2data.TagExists("BPACK")) dic.Add("BPACK", "1");
        if (es2data.TagExists("DPACK")) dic.Add("DPACK", "1");
        if (es2data.TagExists("Pay")) dic.Add("Pay", "1");
        if (es2data.TagExists("SpBuy")) dic.Add("SpBuy", "1");
        if (es2data.TagExists("MsBuy")) dic.Add("MsBuy", "1");
        if (es2data.TagExists("SpT")) dic.Add("SpT", _starterRemainTime.ToString());
        if (es2data.TagExists("DiaBC")) dic.Add("DiaBC", _diaBuyCount.ToString());
        if (es2data.TagExists("MkST")) dic.Add("MkST", _monkeyShopRemainTime.ToString());
        if (es2data.TagExists("MkBT")) dic.Add("MkBT", _monkeyBuffRemainTime.ToString());
    }
    /// <summary>
    /// Writes the dictionary back into ES2 storage under the same tags; the in-memory fields stay
    /// unchanged until the next Load or TimeLoad. A numeric value that float.Parse or int.Parse
    /// cannot read throws.
    /// </summary>
    void RenreviaLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("FPACK")) ES2.Save(true, _saveFileName + "FPACK");
        if (dic.ContainsKey("BPACK")) ES2.Save(true, _saveFileName + "BPACK");
        if (dic.ContainsKey("DPACK")) ES2.Save(true, _saveFileName + "DPACK");
        if (dic.ContainsKey("Pay")) ES2.Save(true, _saveFileName + "Pay");
        if (dic.ContainsKey("SpBuy")) ES2.Save(true, _saveFileName + "SpBuy");
        if (dic.ContainsKey("MsBuy")) ES2.Save(true, _saveFileName + "MsBuy");
        if (dic.ContainsKey("SpT")) ES2.Save(float.Parse(dic["SpT"].ToString()), _saveFileName + "SpT");
        if (dic.ContainsKey("DiaBC")) ES2.Save(int.Parse(dic["DiaBC"].ToString()), _saveFileName + "DiaBC");
        if (dic.ContainsKey("MkST")) ES2.Save(float.Parse(dic["MkST"].ToString()), _saveFileName + "MkST");
        if (dic.ContainsKey("MkBT")) ES2.Save(float.Parse(dic["MkBT"].ToString()), _saveFileName + "MkBT");
    }
}
