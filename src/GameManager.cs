/*
 * Play's central manager: coins, diamonds and stored makes (loaded and saved through the
 * SaveLoadData and RenreViaManager events like its neighbours), the anvil that makes items, tabs
 * and pockets, auto make and auto combine, the anvil skill, main panels and marks, pooled effects
 * and the flying coins and diamonds that update the counters when they arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Raised after the tab or pocket changes; the null checks skip it when nobody listens.
    /// </summary>
    public delegate void MoveEventHandler();
    public static event MoveEventHandler MoveEvent;

    private ParentComponent _parentComponent;
    private BigNumber _bigNumber;
    private CheckPriceColor _checkPriceColor;
    private PopUpManager _popUpManager;
    private SoundManager _soundManager;
    private PlayerState _playerState;
    private Generator _generator;
    private ShopManager _shopManager;

    #region 재화
    public double _coin;
    public double _diamond;
    /// <summary>
    /// Coins per ordinary monster kill; a boss kill adds five times this.
    /// </summary>
    public double _totalCoin;
    public Text _coinText;
    public Text _diamondText;
    public Animator _diamondScaleAni;
    public Text[] _powerText;
    public Animator[] _powerScaleAni;
    public int[] _getCoinRate = new int[2];
    public int _rewardCoin;
    #endregion

    #region 생성
    public GameObject[] _hammerPrefab;      // 탭별 망치, 애니메이션 이벤트가 장비를 만든다
    public WarriorUpgrade_MakeTime _makeTimeUpgrade;
    /// <summary>
    /// Cap on stored makes: the timer stops at it and TimeLoad clamps to it.
    /// </summary>
    public int _makeNum;
    /// <summary>
    /// Stored makes; a manual make spends one unless the bonus roll spares it, while auto makes
    /// never spend any.
    /// </summary>
    public int _curMakeNum;
    public Text _curMakeNumText;
    public Text _makeNumText;
    public float _defaultMakeTime;
    public float _makeTime;
    public float _artifactSpeed;
    public int _rewardSpeed;
    /// <summary>
    /// _makeBonus and _doubleRate are percent chances and _starRate is per mille, each compared
    /// with an integer roll in ClickMakeButton.
    /// </summary>
    public int _makeBonus;
    public int _doubleRate;
    public int _starRate;
    public int _makeFastRateUp;
    public int[] _makeFastRateArt = new int[2];
    /// <summary>
    /// Index 0 and 1 are the low and high bounds of the random spot where a new item appears.
    /// </summary>
    public float[] _makeHammerXpos = new float[2];
    public float[] _makeHammerYpos = new float[2];
    private float _makeTimer;
    #endregion

    #region 탭, 포켓
    /// <summary>
    /// One container per tab whose children are the items; only the current tab's container is
    /// active.
    /// </summary>
    public GameObject[] _tapForder;
    public int _curTap;
    public int _curPocket;
    /// <summary>
    /// Item count per tab, raised by Make and checked against _maxPutNum before every make.
    /// </summary>
    public int[] _curPutNum = new int[4];
    public int _maxPutNum;
    public Text[] _curPutNumText;
    public Text[] _maxPutNumText;
    public GameObject[] _pocketCol;
    public GameObject _pocketBack;
    #endregion

    #region 프리팹
    public GameObject _boomPrefab;
    public GameObject _makeSavePrefab;
    public GameObject[] _makeFastPrefab;
    public GameObject _bonusStarPrefab;
    public GameObject _makeStarPrefab;
    public GameObject _combineStarPrefab;
    public GameObject _hitPrefab;
    public GameObject _lightningPrefab;
    public GameObject _criLightningPrefab;
    public GameObject _dieSmokePrefab;
    public GameObject _skullPrefab;
    public GameObject _lvUpPrefab;
    public GameObject _dmgPrefab;
    public GameObject _criDmgPrefab;
    public GameObject _goblineBagPrefab;
    public GameObject[] _boxCoinPrefab;
    public GameObject[] _diamondPrefab;
    public int _PrefabNum;
    #endregion

    #region 패널, 마크
    public GameObject[] _panel;
    public GameObject[] _panelBacks;
    public GameObject _moreBtns;
    public bool[] _markOn = new bool[3];     // 0 챕터 1 메일 2 캐릭터
    /// <summary>
    /// Driven by CheckMark from the same index in _markOn, so it needs at least as many entries.
    /// </summary>
    public GameObject[] _mark;
    #endregion

    #region 스킬, 상태
    public bool _anvilSkill;
    public float _anvilSkillTime = 60;
    public double _warriorPrice;
    public double _firstBossReward;
    public bool _vip;
    public bool _monkeyPack;
    public bool _iphoneX;
    public bool _s8Plus;
    /// <summary>
    /// Set once by FirstBossKill and restored by Load from the presence of the FBK tag.
    /// </summary>
    private bool _firstBossKill;
    #endregion

    /// <summary>
    /// ES2 path prefix; each save appends a key such as Coin as the tag, the same names Load looks
    /// up with TagExists.
    /// </summary>
    private string _saveFileName = "Save.txt?tag=";
    private WaitForSeconds _itemMoveTime = new WaitForSeconds(0.1f);
    private WaitForSeconds _anvilTime = new WaitForSeconds(0.5f);

    /// <summary>
    /// Takes BigNumber and CheckPriceColor from the parent object and the other managers from its
    /// ParentComponent; later methods assume all are set.
    /// </summary>
    void Awake()
    {
        _parentComponent = transform.parent.GetComponent<ParentComponent>();
        _bigNumber = transform.parent.GetComponent<BigNumber>();
        _checkPriceColor = transform.parent.GetComponent<CheckPriceColor>();
        _popUpManager = _parentComponent._popUpManager;
        _soundManager = _parentComponent._soundManager;
        _playerState = _parentComponent._playerState;
        _generator = _parentComponent._generator;
        _shopManager = _parentComponent._shopManager;
    }

    /// <summary>
    /// Both load-time events go to TimeLoad and both save events to Save; OnDisable removes the
    /// same handlers so a disabled manager receives none.
    /// </summary>
    void OnEnable()
    {
        SaveLoadData.LoadEventManager += Load;
        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += TimeLoad;
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.CoroutineSaveEvent += Save;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= TimeLoad;
        SaveLoadData.TimeSaveEvent -= Save;
        SaveLoadData.CoroutineSaveEvent -= Save;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    void Start()
    {
        StartCoroutine(MakeTimerCoroutine());
    }

    #region 생성
    public void MakeSpeedCalculate()
    {
        // Percent speedups are summed and taken off first, then the reward speed divides: base 10
        // s with 10+5+5 percent gives 8 s, reward speed 25 gives 6.4 s, and the special flag
        // halves that to 3.2 s.
        _makeTime = _defaultMakeTime * (1f - 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _artifactSpeed)) / (1f + 0.01f * _rewardSpeed);
        if (_generator._special)
        {
            _makeTime *= 0.5f;
        }
        _makeTimeUpgrade.CalCulText();
    }

    // 저장된 생성 횟수를 생성 시간마다 하나씩 채운다
    IEnumerator MakeTimerCoroutine()
    {
        while (true)
        {
            yield return null;
            // At the cap the timer is held at zero, so after a make is spent the next one takes a
            // full _makeTime.
            if (_curMakeNum >= _makeNum)
            {
                _makeTimer = 0;
                continue;
            }
            _makeTimer += Time.deltaTime;
            // Only one make can be added per frame, and any time past _makeTime is dropped when
            // the timer resets.
            if (_makeTimer >= _makeTime)
            {
                _makeTimer = 0;
                _curMakeNum++;
                _curMakeNumText.text = _curMakeNum.ToString();
            }
        }
    }

    /// <summary>
    /// Checks run in order: no stored make, then a full tab, each showing its caution popup and
    /// making nothing.
    /// </summary>
    public void ClickMakeButton()
    {
        if (_curMakeNum < 1)
        {
            _popUpManager.CautionPopUp(7);
            return;
        }
        if (_curPutNum[_curTap] >= _maxPutNum)
        {
            _popUpManager.CautionPopUp(2);
            return;
        }

        // 생성 보너스: 확률로 생성 횟수를 쓰지 않는다
        if (Random.Range(0, 100) >= _makeBonus)
        {
            // The roll above is 0 to 99, so _makeBonus 30 keeps the stored make 30 percent of the
            // time, 0 never and 100 always.
            _curMakeNum--;
            _curMakeNumText.text = _curMakeNum.ToString();
        }
        Make(_curTap, "Make");

        // The second item needs its own free space, checked after the first one raised the count.
        if (Random.Range(0, 100) < _doubleRate && _curPutNum[_curTap] < _maxPutNum)
        {
            Make(_curTap, "Make");
        }
        // A roll of 0 to 999 against _starRate: a rate of 5 is a 0.5 percent chance.
        if (Random.Range(0, 1000) < _starRate)
        {
            _parentComponent._equipStar.CreateDefultEquip(_curTap, 1);
        }
    }

    /// <summary>
    /// Spends no stored make and rolls no bonuses; a full tab is skipped silently.
    /// </summary>
    public void AutoMakeButton(int tab)
    {
        if (_curPutNum[tab] < _maxPutNum)
        {
            Make(tab, "AutoMake");
        }
    }

    /// <summary>
    /// The count rises as soon as the hammer starts, before its animation makes the item, so the
    /// full-tab check already includes pending items.
    /// </summary>
    void Make(int tab, string trigger)
    {
        _curPutNum[tab]++;
        PutNumCalcul(tab);
        StartObjPool(_hammerPrefab[tab], RandomMakePos(), _tapForder[tab].transform, trigger);
    }

    Vector2 RandomMakePos()
    {
        return new Vector2(Random.Range(_makeHammerXpos[0], _makeHammerXpos[1]), Random.Range(_makeHammerYpos[0], _makeHammerYpos[1]));
    }

    // 같은 등급 두 개를 골라 합친다: 둘 다 보이면 가운데로, 하나만 보이면 그쪽으로, 둘 다 안 보이면 바로
    public void AutoCombineButton(int tab)
    {
        // Candidates are active objects tagged Equip that are not already moving, not held by the
        // pointer and below their max tier.
        List<GameObject> equips = new List<GameObject>();
        foreach (Transform tr in _tapForder[tab].transform)
        {
            MouseEventEquip equip = tr.GetComponent<MouseEventEquip>();
            if (tr.CompareTag("Equip") && tr.gameObject.activeSelf && !equip._autoMoving && !equip._mouseButtonDown && equip._tearLevel != equip._equip._maxTearLevel)
            {
                equips.Add(tr.gameObject);
            }
        }
        // The loop only compares neighbours, so a pair is found only when Sort places equal tiers
        // side by side.
        equips.Sort(new Sort());

        for (int i = 0; i + 1 < equips.Count; i++)
        {
            MouseEventEquip a = equips[i].GetComponent<MouseEventEquip>();
            MouseEventEquip b = equips[i + 1].GetComponent<MouseEventEquip>();
            if (a._tearLevel != b._tearLevel)
            {
                continue;
            }
            // After this swap b is in the current pocket whenever either one is, so a always moves
            // toward the item on screen: both there gives CurMove, only one gives PocketMove, none
            // gives NoAniMove.
            if (b._pocketNum != _curPocket)
            {
                MouseEventEquip temp = a;
                a = b;
                b = temp;
            }

            // Marking both keeps them out of the candidates on later calls, such as the anvil
            // skill's next round, while they move.
            a._autoMoving = b._autoMoving = true;
            if (a._pocketNum == _curPocket)
            {
                a.CurMove(b.gameObject, b._mouseButtonDown);
            }
            else if (b._pocketNum == _curPocket)
            {
                a.PocketMove(b.gameObject, b._mouseButtonDown);
            }
            else
            {
                a.NoAniMove(b.gameObject, b._mouseButtonDown);
            }
            return;
        }
    }

    // 세 번째 스킬: 시간 동안 모루가 스스로 만들고 합친다
    public void ClickAnvilSkill()
    {
        // Skill slot 2 is clicked and its button hidden until the coroutine ends.
        _playerState._skillOnOff[2].AutoClick();
        _playerState._skillOnOff[2].gameObject.SetActive(false);
        StartCoroutine(AnvilSkillCoroutine());
    }

    IEnumerator AnvilSkillCoroutine()
    {
        _anvilSkill = true;
        // Time.time follows the time scale; 60 s with a 0.5 s wait gives about 120 rounds, each
        // acting on whichever tab is current at that moment.
        float endTime = Time.time + _anvilSkillTime;
        while (Time.time < endTime)
        {
            AutoMakeButton(_curTap);
            AutoCombineButton(_curTap);
            yield return _anvilTime;
        }
        _anvilSkill = false;
        _playerState._skillOnOff[2].gameObject.SetActive(true);
    }
    #endregion

    #region 탭, 포켓
    public void ClickEquipBtn(int tab)
    {
        // Only the chosen tab's container stays active; items in the other tabs stay where they
        // are while hidden.
        _curTap = tab;
        for (int i = 0; i < _tapForder.Length; i++)
        {
            _tapForder[i].SetActive(i == tab);
        }
        PutNumCalcul(tab);
        if (MoveEvent != null)
        {
            MoveEvent();
        }
    }

    public void ClickPocketBtn(int num)
    {
        _curPocket = num;
        if (MoveEvent != null)
        {
            MoveEvent();
        }
    }

    public void PutNumCalcul(int type)
    {
        _curPutNumText[type].text = _curPutNum[type].ToString();
    }
    #endregion

    #region 연출
    public void StartObjPool(GameObject prefab, Vector3 pos, Transform parent = null, string trigger = null)
    {
        // The pooled object comes back inactive; it is placed, optionally reparented, then
        // activated, and the trigger is set on its Animator last.
        GameObject obj = CObjectPool.current.GetObject(prefab);
        obj.transform.position = pos;
        // Without a parent it stays a child of the pool while active, which GetObject skips, so it
        // is not reused until it is deactivated.
        if (parent != null)
        {
            obj.transform.parent = parent;
        }
        obj.SetActive(true);
        if (trigger != null)
        {
            obj.GetComponent<Animator>().SetTrigger(trigger);
        }
    }

    public void StartItemMoveAniCoroutine(int count, GameObject prefab, Vector3 pos, string trigger, string lastTrigger)
    {
        StartCoroutine(ItemMoveAniCoroutine(count, prefab, pos, trigger, lastTrigger));
    }

    /// <summary>
    /// Spawns count objects 0.1 s apart and gives the last one lastTrigger, so count 5 gives four
    /// Move and one LastMove over about 0.4 s.
    /// </summary>
    IEnumerator ItemMoveAniCoroutine(int count, GameObject prefab, Vector3 pos, string trigger, string lastTrigger)
    {
        for (int i = 0; i < count; i++)
        {
            StartObjPool(prefab, pos, null, i == count - 1 ? lastTrigger : trigger);
            yield return _itemMoveTime;
        }
    }

    // 날아간 코인(0)이나 보석(1)이 도착하면 숫자를 갱신하고 저장한다
    public void GetItem(int type)
    {
        // 0 is coins and any other type diamonds; coins are saved here, diamonds inside
        // ShowPowertext.
        if (type.Equals(0))
        {
            _coinText.text = _bigNumber.ChangeBigNumber(_coin);
            ES2.Save(_coin, _saveFileName + "Coin");
        }
        else
        {
            ShowPowertext(true, _diamondText, _diamond, _diamondScaleAni);
        }
        _checkPriceColor.CheckBtnColor();
    }

    /// <summary>
    /// With diamond true it saves the _diamond field, not value, whatever number was shown.
    /// </summary>
    public void ShowPowertext(bool diamond, Text text, double value, Animator ani)
    {
        text.text = _bigNumber.ChangeBigNumber(value);
        ani.SetTrigger("Scale");
        if (diamond)
        {
            ES2.Save(_diamond, _saveFileName + "Dia");
        }
    }

    public void Destroyer(GameObject obj)
    {
        CObjectPool.current.PoolObject(obj);
    }

    public void SetActiveFalse(GameObject obj)
    {
        obj.SetActive(false);
    }
    #endregion

    #region 전투
    public void MonsterDieEvent(bool boss)
    {
        // The coin total rises at once while the text is left as it is: _totalCoin 200 adds 1000
        // with five flying coins for a boss, or 200 with one.
        _coin += boss ? _totalCoin * 5 : _totalCoin;
        StartItemMoveAniCoroutine(boss ? 5 : 1, _boxCoinPrefab[_PrefabNum], _boxCoinPrefab[_PrefabNum].transform.position, "Move", "LastMove");
    }

    public void CheckFirstBossKill()
    {
        // Shows the popup only while FirstBossKill has not yet run.
        if (!_firstBossKill)
        {
            _popUpManager.FirstRewardPopUp();
        }
    }

    public void FirstBossKill()
    {
        // Later calls grant nothing; the flag is saved at once, while the diamond total itself is
        // written by a later diamond save or by Save.
        if (_firstBossKill)
        {
            return;
        }
        _firstBossKill = true;
        ES2.Save(true, _saveFileName + "FBK");
        _diamond += _firstBossReward;
        StartItemMoveAniCoroutine(5, _diamondPrefab[_PrefabNum], _diamondPrefab[_PrefabNum].transform.position, "Move", "LastMove");
    }
    #endregion

    #region 패널
    public void ClickMainBtn(int num)
    {
        // Shows only panel num, turns on every panel back and closes the more menu.
        _soundManager.BtnSound();
        for (int i = 0; i < _panel.Length; i++)
        {
            _panel[i].SetActive(i == num);
        }
        for (int i = 0; i < _panelBacks.Length; i++)
        {
            _panelBacks[i].SetActive(true);
        }
        _moreBtns.SetActive(false);

        // Opening panel 9 clears mark 2 and refreshes all marks.
        if (num.Equals(9) && _markOn[2])
        {
            _markOn[2] = false;
            CheckMark();
        }
    }

    public void ClickMoreBtn()
    {
        _soundManager.BtnSound();
        _moreBtns.SetActive(!_moreBtns.activeSelf);
    }

    public void ClickBackBtn()
    {
        for (int i = 0; i < _panel.Length; i++)
        {
            _panel[i].SetActive(false);
        }
        for (int i = 0; i < _panelBacks.Length; i++)
        {
            _panelBacks[i].SetActive(false);
        }
    }

    public void CheckMark()
    {
        for (int i = 0; i < _markOn.Length; i++)
        {
            _mark[i].SetActive(_markOn[i]);
        }
    }
    #endregion

    #region 전사
    // 기본 전사 둘을 보석으로 산다. load는 저장에서 불러올 때로 값을 치르지 않는다
    public void BuyDefaultWarriorBtn(bool load)
    {
        if (!load)
        {
            // The DWar flag is saved with the new diamond total, so Load later calls this with
            // load true and no price is taken.
            if (_diamond < _warriorPrice)
            {
                _popUpManager.CautionPopUp(1);
                return;
            }
            _diamond -= _warriorPrice;
            _diamondText.text = _bigNumber.ChangeBigNumber(_diamond);
            ES2.Save(_diamond, _saveFileName + "Dia");
            ES2.Save(true, _saveFileName + "DWar");
        }
        _playerState.SetDefaultWarrior(true, load);
    }

    public void BuyMonkeyBtn()
    {
        _shopManager.ClickBuyBtn(13);
    }
    #endregion

    #region 저장
    void Save()
    {
        // Only coins, diamonds and stored makes; the FBK and DWar flags are saved where they are
        // set.
        ES2.Save(_coin, _saveFileName + "Coin");
        ES2.Save(_diamond, _saveFileName + "Dia");
        ES2.Save(_curMakeNum, _saveFileName + "MkN");
    }

    void Load(ES2Data es2data)
    {
        // A missing tag keeps the current value; for FBK, Mk and DWar only the tag's presence
        // counts.
        if (es2data.TagExists("Coin"))
        {
            _coin = es2data.Load<double>("Coin");
        }
        if (es2data.TagExists("Dia"))
        {
            _diamond = es2data.Load<double>("Dia");
        }
        if (es2data.TagExists("MkN"))
        {
            _curMakeNum = es2data.Load<int>("MkN");
        }
        if (es2data.TagExists("FBK"))
        {
            _firstBossKill = true;
        }
        if (es2data.TagExists("Mk"))
        {
            _playerState._warriorBuy[2] = true;
        }
        if (es2data.TagExists("DWar"))
        {
            BuyDefaultWarriorBtn(true);
        }
        else
        {
            // Without DWar the current warrior id is copied to _oriId before SetDefaultWarrior
            // runs with false.
            _playerState._oriId = _playerState._warriorId;
            _playerState.SetDefaultWarrior(false, true);
        }

        // 장비 위치는 저장하지 않으므로 불러온 장비를 생성 구역에 다시 놓는다
        for (int i = 0; i < _tapForder.Length; i++)
        {
            foreach (Transform tr in _tapForder[i].transform)
            {
                MouseEventEquip equip = tr.GetComponent<MouseEventEquip>();
                if (equip != null)
                {
                    Vector2 pos = RandomMakePos();
                    tr.position = pos;
                    equip._pocketNum = _curPocket;
                    equip._oriPos = pos;
                    equip._movePos = new Vector2(pos.x - 15, pos.y);
                }
            }
            PutNumCalcul(i);
            _maxPutNumText[i].text = _maxPutNum.ToString();
        }

        _coinText.text = _bigNumber.ChangeBigNumber(_coin);
        _diamondText.text = _bigNumber.ChangeBigNumber(_diamond);
        _curMakeNumText.text = _curMakeNum.ToString();
        _makeNumText.text = _makeNum.ToString();
        // TimeLoad divides by _makeTime, so it uses whatever value the latest call here computed.
        MakeSpeedCalculate();
        _checkPriceColor.CheckBtnColor();
    }

    // 떠나 있던 시간만큼 생성 횟수를 채운다
    void TimeLoad(ES2Data es2data, float time)
    {
        // Whole makes only, capped at _makeNum: 100 s away at 6.4 s each adds 15, the leftover 4 s
        // is dropped and _makeTimer is not touched.
        _curMakeNum = Mathf.Min(_makeNum, _curMakeNum + (int)(time / _makeTime));
        _curMakeNumText.text = _curMakeNum.ToString();
    }

    void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        // The R format writes a double that parses back to the same value; Add throws if the
        // dictionary already holds one of these keys.
        dic.Add("Coin", _coin.ToString("R"));
        dic.Add("Dia", _diamond.ToString("R"));
        dic.Add("MkN", _curMakeNum.ToString());
        string[] flags = { "FBK", "DWar", "Mk" };
        foreach (string flag in flags)
        {
            if (es2data.TagExists(flag))
            {
                dic.Add(flag, "1");
            }
        }
    }

    void RenreviaLoad(Dictionary<string, string> dic)
    {
        // Values go straight to ES2 storage, not to the fields, so the game shows them only after
        // Load runs.
        if (dic.ContainsKey("Coin"))
        {
            ES2.Save(double.Parse(dic["Coin"]), _saveFileName + "Coin");
        }
        if (dic.ContainsKey("Dia"))
        {
            ES2.Save(double.Parse(dic["Dia"]), _saveFileName + "Dia");
        }
        if (dic.ContainsKey("MkN"))
        {
            ES2.Save(int.Parse(dic["MkN"]), _saveFileName + "MkN");
        }
        string[] flags = { "FBK", "DWar", "Mk" };
        foreach (string flag in flags)
        {
            // Only presence matters; a flag missing from dic leaves an existing saved tag in
            // place.
            if (dic.ContainsKey(flag))
            {
                ES2.Save(true, _saveFileName + flag);
            }
        }
    }
    #endregion
}
