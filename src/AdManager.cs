/*
 * Decides which ad network plays a rewarded video and what the player gets for it, and runs the
 * timed bonus-creature loop. AdTimerCoroutine spawns one of the two _stork objects after a minute.
 * Clicking _stork[0] goes through TreasureClick to a direct reward, an ad offer, or a shop, VIP or
 * master popup; clicking _stork[1] goes through GoblineClick to the goblin shop. An ad offer
 * stores its reward in _curState and _curReward, ShowRewardedAd tries Unity Ads and then the
 * AdColonyManager chain, and Reward applies the pending state. The counters are saved with Easy
 * Save 2 and mirrored to the Renrevia cloud dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// World position where either bonus creature is placed each time it spawns.
    /// </summary>
    private static readonly Vector3 _storkPos = new Vector3(6.0f, 6.0f, -1.0f);

    //UnityAd
    private static readonly string _unityAd_android_id = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    private static readonly string _unityAd_ios_id = "YOUR_UNITY_ADS_IOS_GAME_ID";
    private const string rewarded_video_id = "rewardedVideo";
    public bool _testMode;
    public int _unityRate = 100;

    public AdColonyManager _adColonyManager;

    private GameManager _gameManager;
    private Generator _generator;
    private PopUpManager _popUpManager;
    private BigNumber _bigNumber;
    private PlayerState _playerState;
    private StageManager _stageManager;
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];

    public Ad_MakeDouble[] _ad_MakeDouble;
    public Ad_MakeDouble[] _shop_MakeDouble;
    public BuffOnOff[] _buffOnOff;
    public WarriorUpgrade_OffAddCoin _offAddCoin;
    public double _curReward;

    public GameObject[] _stork;
    [HideInInspector]
    public enum RewardState
    {
        Null = 0,
        RewardCoin,
        RewardDiamond,
        MakeX2,
        CoinX2,
        SpeedX2,
        AdCoin,
        AdDiamond,
        OffLine
    }
    [HideInInspector]
    public RewardState _curState;

    /// <summary>
    /// Cached wait object reused by AdTimerCoroutine as the delay before each spawn.
    /// </summary>
    WaitForSeconds _storkTime = new WaitForSeconds(60.0f);

    [HideInInspector]
    public int _adViewCount;
    /// <summary>
    /// Counts _stork[0] spawns since the last shop-type popup. Reaching 60 or 180 sets
    /// _storkShopPopUp.
    /// </summary>
    public int _storkCount;
    /// <summary>
    /// A value of 0 makes TreasureClick give an ordinary reward. Values 1 to 4 open the shop, shop,
    /// VIP or master popup.
    /// </summary>
    public int _storkShopPopUp;
    /// <summary>
    /// Cycles through 0, 1 and 2, and picks which popup kind is offered at the next threshold.
    /// </summary>
    public int _countTime;

    /// <summary>
    /// Easy Save 2 path prefix. Appending a tag name stores each value as its own tag inside
    /// Save.txt.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";

    void Awake()
    {
        // BigNumber is read from the parent itself, while the other managers come from the
        // parent's ParentComponent.
        _bigNumber = transform.parent.GetComponent<BigNumber>();

        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _generator = transform.parent.GetComponent<ParentComponent>()._generator;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;

        // Fills all four weapon slots. GoblineClick and DefaultGoblinOpen index them by position.
        for (int i = 0; i < _equipWeapon.Length; i++)
        {
            _equipWeapon[i] = transform.parent.GetComponent<ParentComponent>()._equips[i];
        }
    }

    void OnEnable()
    {
        // Load fills the counters from the local save. RenreviaSave and RenreviaLoad copy them to and
        // from the cloud dictionary.
        SaveLoadData.LoadEventManager += Load;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    void Start()
    {
        _curState = RewardState.Null;
        Initialize();
        StartAdTimerCoroutine();
    }

    void Initialize()
    {
        Advertisement.Initialize(_unityAd_android_id, _testMode);
    }

    public void StartAdTimerCoroutine()
    {
        // Each call runs one spawn cycle. The coroutine does not loop, so every later spawn needs
        // another call.
        StartCoroutine(AdTimerCoroutine());
    }

    IEnumerator AdTimerCoroutine()
    {
        // Waits 60 seconds of scaled game time before spawning.
        yield return _storkTime;
        // Integer Random.Range excludes the upper bound, so 0 comes up in 1 of 5 draws. That gives
        // 20% for _stork[1] and 80% for _stork[0].
        if (Random.Range(0, 5).Equals(0))
        {
            _stork[1].transform.position = _storkPos;
            _stork[1].SetActive(true);
        }
        else
        {
            _stork[0].transform.position = _storkPos;
            _stork[0].SetActive(true);
            // Only _stork[0] spawns count towards the shop threshold, and the count is saved at
            // once.
            _storkCount++;
            ES2.Save(_storkCount, _saveFileName + "StC");
            // Players whose _starterSpeed is 0 reach a shop-type popup after 60 counted spawns;
            // all others need 180.
            if (_playerState._starterSpeed.Equals(0))
            {
                if (_storkCount >= 60)
                {
                    // Example: with _countTime 0, plain popup 1 is chosen and _countTime becomes
                    // 1. At the next threshold a non-VIP player gets popup 3 and _countTime
                    // becomes 2. Then popup 4 follows if _masterBuy is false, and _countTime wraps
                    // to 0. VIP players and master buyers get the plain popup in their slot
                    // instead.
                    if (_countTime.Equals(1) && !_gameManager._vip)
                    {
                        _storkShopPopUp = 3;
                    }
                    else if (_countTime.Equals(2) && !_masterBuy)
                    {
                        _storkShopPopUp = 4;
                    }
                    else
                    {
                        _storkShopPopUp = 1;
                    }
                    // The counter is reset only by SetStorkCount in TreasureClick. While it stays
                    // at or above the threshold, every further spawn chooses again and advances
                    // _countTime.
                    SetCountTime();
                }
            }
            else
            {
                if (_storkCount >= 180)
                {
                    if (_countTime.Equals(1) && !_gameManager._vip)
                    {
                        _storkShopPopUp = 3;
                    }
                    else if (_countTime.Equals(2) && !_masterBuy)
                    {
                        _storkShopPopUp = 4;
                    }
                    else
                    {
                        // Same cycle as above, but the plain popup here is 2, which TreasureClick
                        // opens as ShopPopUp(false).
                        _storkShopPopUp = 2;
                    }
                    SetCountTime();
                }
            }
        }
    }

    void SetCountTime()
    {
        // Advances the popup cycle through 0, 1 and 2, then back to 0, and saves it under tag CT.
        _countTime++;
        if (_countTime > 2)
        {
            _countTime = 0;
        }
        ES2.Save(_countTime, _saveFileName + "CT");
    }

    public void ShowRewardedAd()
    {
        // Without a network connection, failure popup 1 opens and no network is tried. _curState
        // keeps the pending reward.
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            _popUpManager.FailPopUp(1);
            return;
        }

        // Random.Range(0, 100) returns 0 to 99, so _unityRate is the percent chance of trying
        // Unity Ads first: 100 means always and 0 means never. Every other call goes straight to
        // Mobvista, with AdColony behind it.
        if (Random.Range(0, 100) < _unityRate)
        {
            if (Advertisement.IsReady(rewarded_video_id))
            {
                ShowOptions options = new ShowOptions();
                // The result arrives later through HandleShowResult, which grants the reward only
                // for a finished view.
                options.resultCallback = HandleShowResult;
                Advertisement.Show(rewarded_video_id, options);
            }
            else
            {
                //**❗ 유니티ads가 로딩상태가 아니면 mobvista 보여주기
                _adColonyManager.ShowInterstitial(true);
            }
        }
        else
        {
            _adColonyManager.ShowInterstitial(true);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // Skipped and failed views both open failure popup 0 and leave _curState unchanged.
        if (result.Equals(ShowResult.Finished))
        {
            Reward();
        }
        else
        {
            //**❗ 실패할수도 있으면 실패팝업창 보여주기
            _popUpManager.FailPopUp(0);
        }
    }

    //광고 보고 얻는 보상
    public void Reward()
    {
        // Applies the pending reward chosen earlier by StartAdReward or OffLineClickYes. Buff
        // states start the matching _ad_MakeDouble timer with _buffOnOff[i]._delayTime.
        // RewardCoin, RewardDiamond and Null grant nothing here; RewardPopUp pays the first two.
        switch (_curState)
        {
            case RewardState.MakeX2:
                _ad_MakeDouble[0].StartTimerCountCoroutine(_buffOnOff[0]._delayTime);
                break;
            case RewardState.CoinX2:
                _ad_MakeDouble[1].StartTimerCountCoroutine(_buffOnOff[1]._delayTime);
                break;
            case RewardState.SpeedX2:
                _ad_MakeDouble[2].StartTimerCountCoroutine(_buffOnOff[2]._delayTime);
                break;
            case RewardState.AdCoin:
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._boxCoinPrefab[_gameManager._PrefabNum],
                            _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                // _curReward was fixed when the offer was shown, so the granted amount matches the
                // popup text.
                _gameManager._coin += _curReward;
                break;
            case RewardState.AdDiamond:
                _gameManager.StartItemMoveAniCoroutine(3, _gameManager._diamondPrefab[_gameManager._PrefabNum],
                            _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
                _gameManager._diamond += _curReward;
                break;
            case RewardState.OffLine:
                _offAddCoin.ClickGet(true);
                break;
        }

        // Every call, whatever the state, clears the pending reward and adds one to _adViewCount
        // before the optional leaderboard report.
        _curState = RewardState.Null;
        _adViewCount++;
        ES2.Save(_adViewCount, _saveFileName + "AdVC");
        // The score goes to Google Play Games only when the local user is signed in. The saved
        // count is updated either way.
        if (!Social.localUser.authenticated)
        {
            return;
        }
        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(_adViewCount, "YOUR_LEADERBOARD_ID", null);
    }

    public GoblineShop[] _goblineItemNum;
    public GameObject[] _goblineNum1;
    public bool[] _goblinSetBuy;
    public bool[] _goblinSetBuyRate;
    public bool _masterBuy;
    /// <summary>
    /// Handles a click on _stork[0]. With _storkShopPopUp at 0, Random.Range(0, 10) &lt; 7 gives a
    /// 70% chance of an immediate reward popup and a 30% chance of an ad offer from StartAdReward.
    /// Values 1 to 4 reset the spawn count and open the shop, VIP or master popup instead.
    /// </summary>
    public void TreasureClick()
    {
        _stork[0].SetActive(false);
        switch (_storkShopPopUp)
        {
            case 0:
                //보상팝업
                if (Random.Range(0, 10) < 7)
                {
                    // The two outcomes are equally likely: diamonds worth 1 (2 for VIP), or coins
                    // worth CoinCalcul(5) (CoinCalcul(10) for VIP). The amount stays in _curReward
                    // until RewardPopUp grants it.
                    if (Random.Range(0, 2).Equals(0))
                    {
                        //보석보상
                        _curState = RewardState.RewardDiamond;
                        if (_gameManager._vip)
                        {
                            _curReward = 2;
                        }
                        else
                        {
                            _curReward = 1;
                        }
                        _popUpManager.RewardPopUp(1, _curReward);
                    }
                    else
                    {
                        _curState = RewardState.RewardCoin;

                        if (_gameManager._vip)
                        {
                            _curReward = CoinCalcul(10);
                        }
                        else
                        {
                            _curReward = CoinCalcul(5);
                        }

                        _popUpManager.RewardPopUp(0, _curReward);
                    }
                }
                else
                {
                    StartAdReward();
                }

                break;
            case 1:
                // Resets both the spawn count and the popup choice, so the next shop-type popup
                // needs a full 60 or 180 spawns again. _countTime is kept.
                SetStorkCount();
                _popUpManager.ShopPopUp(true);
                break;

            case 2:
                //상점 팝업 180이상
                SetStorkCount();
                _popUpManager.ShopPopUp(false);
                break;
            case 3:
                SetStorkCount();
                _popUpManager.VipPopUp();
                break;
            case 4:
                SetStorkCount();
                _popUpManager.MasterPopUp();
                break;
        }
    }

    /// <summary>
    /// Handles a click on _stork[1] and opens the goblin shop in stages. With _masterBuy set, the
    /// default shop opens at once. Otherwise stage 1 needs the checked weapon slots above make tier
    /// level 9 (or set 0 bought), stage 2 above 16 (or set 1), and stage 3 above 24 (or set 2). The
    /// first stage not met opens its set popup 1, 2 or 3; passing all three opens the default shop.
    /// </summary>
    public void GoblineClick()
    {
        _stork[1].SetActive(false);

        if (_masterBuy == true)
        {
            DefaultGoblinOpen();
        }
        else
        {
            int _deckEquip = 0;
            // The loop stops at Length - 1, so only slots 0 to 2 are counted and slot 3 never
            // affects the stages. All three must pass for _deckEquip to equal 3.
            for (int i = 0; i < _equipWeapon.Length - 1; i++)
            {
                if (_equipWeapon[i]._maxMakeTearLevel > 9)
                {
                    _deckEquip++;
                }
            }

            if (_deckEquip.Equals(3) || _goblinSetBuy[0] == true)
            {
                _deckEquip = 0;
                for (int i = 0; i < _equipWeapon.Length - 1; i++)
                {
                    if (_equipWeapon[i]._maxMakeTearLevel > 16)
                    {
                        _deckEquip++;
                    }
                }

                // Example: levels 12, 18 and 20 all pass stage 1, but only two pass stage 2.
                // Without set 1 bought, the player gets set popup 2 on the first visit and a 40%
                // chance of it afterwards.
                if (_deckEquip.Equals(3) || _goblinSetBuy[1] == true)
                {
                    _deckEquip = 0;
                    for (int i = 0; i < _equipWeapon.Length - 1; i++)
                    {
                        if (_equipWeapon[i]._maxMakeTearLevel > 24)
                        {
                            _deckEquip++;
                        }
                    }

                    if (_deckEquip.Equals(3) || _goblinSetBuy[2] == true)
                    {
                        DefaultGoblinOpen();
                    }
                    else
                    {
                        // The first time stage 3 fails, its set popup 3 is forced and
                        // _goblinSetBuyRate[1] records that. Later visits leave the choice to
                        // RandomCheckGobline.
                        if (_goblinSetBuyRate[1] == false)
                        {
                            _goblinSetBuyRate[1] = true;
                            _popUpManager.GoblinePopUp(3);
                        }
                        else
                        {
                            RandomCheckGobline(3);
                        }
                    }
                }
                else
                {
                    if (_goblinSetBuyRate[0] == false)
                    {
                        _goblinSetBuyRate[0] = true;
                        _popUpManager.GoblinePopUp(2);
                    }
                    else
                    {
                        RandomCheckGobline(2);
                    }
                }

            }
            else
            {
                // A failed stage 1 always opens set popup 1, with no random check.
                _popUpManager.GoblinePopUp(1);
            }
        }

        // Runs after whichever popup was opened. Items from index 4 up are cleared, then every
        // item gets Init(false, true), including those DefaultGoblinOpen just set.
        for (int i = 4; i < _goblineItemNum.Length; i++)
        {
            _goblineItemNum[i].GoblineItems(false, false, 0);
        }

        for (int i = 0; i < _goblineItemNum.Length; i++)
        {
            _goblineItemNum[i].Init(false, true);
        }
    }

    void RandomCheckGobline(int num)
    {
        // Random.Range(0, 20) gives 0 to 19, and 8 to 19 is 12 of 20. The default shop therefore
        // opens 60% of the time and set popup num 40%.
        if (Random.Range(0, 20) > 7)
        {
            DefaultGoblinOpen();
        }
        else
        {
            _popUpManager.GoblinePopUp(num);
        }
    }

    /// <summary>
    /// Opens popup 0 and hides every _goblineNum1 entry. It then shows one equipment offer for a
    /// random slot, plus the fixed items 2 and 3.
    /// </summary>
    void DefaultGoblinOpen()
    {
        _popUpManager.GoblinePopUp(0);

        for (int i = 0; i < _goblineNum1.Length; i++)
        {
            _goblineNum1[i].SetActive(false);
        }

        // Random.Range(0, 4) can pick any of the four slots, including slot 3, which the stage
        // checks leave out.
        int _deckEquip = Random.Range(0, 4);
        // Below level 10, item 0 shows the money offer with true. Between 10 and _maxTearLevel -
        // 11, it shows the same offer with false.
        if (_equipWeapon[_deckEquip]._maxMakeTearLevel < 10)
        {
            _goblineNum1[0].SetActive(true);
            _goblineItemNum[0].GoblineEquipItemMoney(true, _deckEquip);
        }
        else if (_equipWeapon[_deckEquip]._maxMakeTearLevel >= (_equipWeapon[_deckEquip]._maxTearLevel - 10))
        {
            // Reached when the slot's make tier is at least _maxTearLevel - 10. With _maxTearLevel
            // 30, level 20 shows item 1 here, while level 19 falls through to the money offer.
            _goblineItemNum[1].GoblineItems(true, true, _deckEquip);
            _goblineNum1[1].SetActive(true);
        }
        else
        {
            _goblineItemNum[0].GoblineEquipItemMoney(false, _deckEquip);
            _goblineNum1[0].SetActive(true);
        }

        _goblineItemNum[2].GoblineItems(true, false, 0);
        _goblineItemNum[3].GoblineItems(true, false, 0);
    }

    void SetStorkCount()
    {
        // Clears both values in one chained assignment. Only the spawn count is written to the
        // save; _storkShopPopUp is not saved anywhere in this class.
        _storkCount = _storkShopPopUp = 0;
        ES2.Save(_storkCount, _saveFileName + "StC");
    }

    /// <summary>
    /// Grants the immediate reward that TreasureClick offered once the popup is confirmed. Any
    /// state other than RewardDiamond is paid as coins, so this relies on TreasureClick having just
    /// set RewardCoin or RewardDiamond.
    /// </summary>
    public void RewardPopUp()
    {
        if (_curState.Equals(RewardState.RewardDiamond))
        {
            _gameManager.StartItemMoveAniCoroutine(1, _gameManager._diamondPrefab[_gameManager._PrefabNum],
                        _gameManager._diamondPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
            _gameManager._diamond += _curReward;
        }
        else
        {
            _gameManager.StartItemMoveAniCoroutine(3, _gameManager._boxCoinPrefab[_gameManager._PrefabNum],
                        _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
            _gameManager._coin += _curReward;
        }
        _curState = RewardState.Null;
    }

    /// <summary>
    /// Draws 0 to 199 and offers one ad reward. 0 to 29 gives MakeX2, 30 to 59 CoinX2 and 60 to 89
    /// SpeedX2, 15% each. 90 to 144 gives coins and 145 to 199 diamonds, 27.5% each.
    /// </summary>
    void StartAdReward()
    {
        int randomSet = Random.Range(0, 200);
        if (randomSet < 30)
        {
            // A buff already running from an ad or the shop is not offered again. The method calls
            // itself to draw anew, which stops once a free buff, coins or diamonds are drawn.
            if (_ad_MakeDouble[0]._buffIcon.gameObject.activeInHierarchy ||
                _shop_MakeDouble[0]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
            }
            else
            {
                _curState = RewardState.MakeX2;
                _popUpManager.AdPopUp(2, null);
            }
        }
        else if (randomSet < 60)
        {
            if (_ad_MakeDouble[1]._buffIcon.gameObject.activeInHierarchy ||
                _shop_MakeDouble[1]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
            }
            else
            {
                _curState = RewardState.CoinX2;
                _popUpManager.AdPopUp(3, null);
            }
        }
        else if (randomSet < 90)
        {
            if (_ad_MakeDouble[2]._buffIcon.gameObject.activeInHierarchy ||
                _shop_MakeDouble[2]._buffIcon.gameObject.activeInHierarchy)
            {
                StartAdReward();
            }
            else
            {
                _curState = RewardState.SpeedX2;
                _popUpManager.AdPopUp(4, null);
            }
        }
        else if (randomSet < 145)
        {
            _curState = RewardState.AdCoin;
            if (_gameManager._vip)
            {
                // VIP players are offered CoinCalcul(200) and others CoinCalcul(100). The popup
                // shows the amount formatted by BigNumber.
                _curReward = CoinCalcul(200);
            }
            else
            {
                _curReward = CoinCalcul(100);
            }
            _popUpManager.AdPopUp(0, "X " + _bigNumber.ChangeBigNumber(_curReward));
        }
        else
        {
            _curState = RewardState.AdDiamond;

            if (_gameManager._vip)
            {
                _curReward = 20f;
            }
            else
            {
                _curReward = 10f;
            }
            _popUpManager.AdPopUp(1, "X " + _curReward);
        }
    }

    public void TreasureClickYes(bool yes)
    {
        // Yes keeps _curState for Reward to use after the ad; no drops the offer.
        if (yes)
        {
            ShowRewardedAd();
        }
        else
        {
            _curState = RewardState.Null;
        }
    }

    public void OffLineClickYes()
    {
        // The state must be set before the ad starts, because Reward reads it when the view
        // finishes.
        _curState = RewardState.OffLine;
        ShowRewardedAd();
    }

    /// <summary>
    /// Coin reward scaled by chapter progress. sumNum is 1 + ... + (chapter - 1). _value is 100 ×
    /// sumNum + chapter × _chapterMaxStage[chapter - 1]. The result is 30 × 1.05^_value × chapter,
    /// raised by the two coin-rate percents and multiplied by multi. Example: chapter 1,
    /// _chapterMaxStage[0] of 10, rates summing to 20, multi 5. That gives 1.05^10 ≈ 1.629, 30 ×
    /// 1.629 = 48.87 rounded to 49, 49 × 1.2 = 58.8 rounded to 59, and 59 × 5 = 295.
    /// </summary>
    double CoinCalcul(int multi)
    {
        int sumNum = 0;
        int _cNum = _stageManager._chapNum;
        for (int i = 1; i < _cNum; i++)
        {
            sumNum = sumNum + i;
        }
        // _chapNum must be at least 1, because 0 would index _chapterMaxStage at -1 and throw.
        int _value = (100 * sumNum + _cNum * _generator._chapterMaxStage[_cNum - 1]);
        double _coinStandard = System.Math.Pow(1.05, _value);
        // Math.Round without a mode rounds exact halves to the nearest even number.
        double _temp = System.Math.Round(30d * _coinStandard * _cNum);
        _temp = System.Math.Round(_temp * (1d + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1])));
        _temp = _temp * multi;
        return _temp;
    }

    /// <summary>
    /// Restores the three counters from the local save. A missing tag leaves that field at its
    /// current value.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        if (es2data.TagExists("AdVC"))
        {
            _adViewCount = es2data.Load<int>("AdVC");
        }
        if (es2data.TagExists("StC"))
        {
            _storkCount = es2data.Load<int>("StC");
        }
        if (es2data.TagExists("CT"))
        {
            _countTime = es2data.Load<int>("CT");
        }
    }

    /// <summary>
    /// Copies the in-memory counters into the cloud dictionary, but only for tags that already
    /// exist locally. Dictionary.Add throws if a key is already present, so each key can be added
    /// once per pass.
    /// </summary>
    protected virtual void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists("AdVC"))
        {
            dic.Add("AdVC", _adViewCount.ToString());
        }
        if (es2data.TagExists("StC"))
        {
            dic.Add("StC", _storkCount.ToString());
        }
        if (es2data.TagExists("CT"))
        {
            dic.Add("CT", _countTime.ToString());
        }
    }

    /// <summary>
    /// Writes cloud values into the local save file, not into the fields. They reach _adViewCount
    /// and the other counters on the next Load. int.Parse throws on text that is not a number.
    /// </summary>
    protected virtual void RenreviaLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("AdVC"))
        {
            ES2.Save(int.Parse(dic["AdVC"].ToString()), _saveFileName + "AdVC");
        }
        if (dic.ContainsKey("StC"))
        {
            ES2.Save(int.Parse(dic["StC"].ToString()), _saveFileName + "StC");
        }
        if (dic.ContainsKey("CT"))
        {
            ES2.Save(int.Parse(dic["CT"].ToString()), _saveFileName + "CT");
        }
    }
}
