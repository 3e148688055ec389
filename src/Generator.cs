/*
 * Spawns one monster at a time under _genPoint and keeps the chapter, stage and kill-count
 * progress that sets how strong that monster is. CalculTotal derives the stage bonus, monster HP
 * and coin reward from _curChapter and _curStage. Regen waits _regenDelayTime, clears the previous
 * monster, then picks a normal monster, a chapter boss or the max boss from the kill count and
 * stage. RegenCalcul moves to the next stage, records new chapter bests and reports them to a
 * Google Play Games leaderboard. Progress is saved and restored through static events, which are
 * subscribed only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;


public class Generator : MonoBehaviour
{
    //-------------------------------Value Area-------------------------------//
    #region 캐릭터 데이터 저장을 위한
    private string _saveFileName = "Save.txt?tag=";
    #endregion
    #region 매니저 할당
    private GameManager _gameManager;
    private StageManager _stageManager;
    private PopUpManager _popUpManager;
    private PlayerState _playerState;
    #endregion
    #region 대상 할당
    public BossTimer _bossTimer;
    public PlayerWpState[] _playerWpState;
    public bool _special;

    public Transform _genPoint;

    public GameObject[] _chap01Monster;
    public GameObject[] _chap02Monster;
    public GameObject[] _chap03Monster;
    public GameObject[] _chap04Monster;
    public GameObject[] _chap05Monster;
    public GameObject[] _chap06Monster;
    public GameObject[] _chap07Monster;

    public GameObject[] _chap01Boss;
    public GameObject[] _chap02Boss;
    public GameObject[] _chap03Boss;
    public GameObject[] _chap04Boss;
    public GameObject[] _chap05Boss;
    public GameObject[] _chap06Boss;
    public GameObject[] _chap07Boss;

    public GameObject[] _maxBoss;
    #endregion
    #region 각종 모타 할당
    public double _stageBonus;
    public double _monsterHp;
    public double _bossDmg;
    public float _regenDelayTime;
    #endregion

    #region 저장값

    /// <summary>
    /// Best stage reached in each chapter, indexed by chapter minus one; RegenCalcul raises it and
    /// StageBonusCalculate weighs it.
    /// </summary>
    public int[] _chapterMaxStage;
    public int[] _chapterMonCount;

    /// <summary>
    /// Difficulty index built from chapter and stage by MonsterHpCalculate and reused by the coin
    /// and boss-damage formulas, so those must run after it.
    /// </summary>
    public int _stageLevel;
    public int _curChapter;
    public int _curStage;
    /// <summary>
    /// Monsters killed in the current stage; GenTimerCoroutine turns it into the sub-stage shown on
    /// screen, and RegenCalcul resets it to zero.
    /// </summary>
    public int _curMonKillCount;
    public float _artifactBonus;
    /// <summary>
    /// Percent chance, 0 to 100, that a boss spawn starts the player's crazy attack.
    /// </summary>
    public int _crazyModeRate;
    #endregion

    void Awake()
    {
        // All four managers come from a ParentComponent on the parent transform, so the generator
        // must sit under an object that has one.
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _stageManager = transform.parent.GetComponent<ParentComponent>()._stageManager;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
        _playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled generator from
        // answering the static save and load events.
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.LoadEventManager += Load;
        RenreViaManager.RenreviaSaveEvent += RenreviaSave;
        RenreViaManager.RenreviaLoadEvent += RenreviaLoad;
    }

    void OnDisable()
    {
        SaveLoadData.TimeSaveEvent -= Save;
        SaveLoadData.LoadEventManager -= Load;
        RenreViaManager.RenreviaSaveEvent -= RenreviaSave;
        RenreViaManager.RenreviaLoadEvent -= RenreviaLoad;
    }

    #region 데미지 계산
    /// <summary>
    /// Order matters: MonsterHpCalculate sets _stageLevel, which MonsterCoinCalculate then reads.
    /// </summary>
    public void CalculTotal()
    {
        StageBonusCalculate();
        MonsterHpCalculate();
        MonsterCoinCalculate();
    }

    public void StageBonusCalculate()
    {
        // Each chapter's best stage is weighted by its chapter number, so bests of 50, 20 and 0
        // give 50×1 + 20×2 = 90.
        _stageBonus = 0;
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            _stageBonus += _chapterMaxStage[i] * (i + 1);
        }

        // Each weapon state is asked to recompute its total once the bonus has changed.
        for (int i = 0; i < _playerWpState.Length; i++)
        {
            _playerWpState[i].TotalValue();
        }
    }

    public void MonsterHpCalculate()
    {
        // chapterTotal is 1+2+…+(_curChapter−1), so each earlier chapter i adds 100×i levels. For
        // chapter 3, stage 5: chapterTotal is 3 and _stageLevel is 300 + 15 = 315.
        int chapterTotal = 0;
        for (int i = 1; i < _curChapter; i++)
        {
            chapterTotal += i;
        }
        _stageLevel = 100 * chapterTotal + _curChapter * _curStage;

        // HP is 300 per level, multiplied by 1.5 for each full ten levels: level 1 gives 300, and
        // level 315 gives 300×315×1.5^31, rounded.
        _monsterHp = System.Math.Round(300 * _stageLevel * RootCalculate(10));
    }

    public void MonsterCoinCalculate()
    {
        // The coin reward grows 4.8% per level. Level 1 in chapter 1 gives 30, and coin-rate
        // bonuses that add up to 10 percent raise it to 33.
        double scale = System.Math.Pow(1.048, _stageLevel - 1);
        double curGetCoin = System.Math.Round(30.0 * scale * _curChapter);
        _gameManager._totalCoin =
               System.Math.Round(curGetCoin * (1 + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1] + _gameManager._rewardCoin)));
    }

    private void BossAttackCalculate()
    {
        // With _stageLevel 1 and no artifact bonus, scale is 1 and the basic attack is 102. The
        // artifact percentage divides only the scaled part, never the 101 base.
        double scale = _stageLevel * RootCalculate(10);
        double basicAttack = 101.0 + scale / (1 + 0.01 * _artifactBonus);

        _bossDmg = basicAttack *
                   (1 + 0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _playerState._rewardSpeed));

        // Damage never drops below a thirtieth of the player's HP. With 6000 HP, a computed 102
        // becomes 200, so the boss timer that CreateMonster derives from it is at most 30.
        if (_bossDmg < (_playerState._hp / 30.0))
            _bossDmg = _playerState._hp / 30.0;

        _bossDmg = System.Math.Round(_bossDmg);
    }

    private double RootCalculate(int diviNum)
    {
        // _stageLevel / diviNum is integer division, so the value is already truncated before
        // Mathf.Floor: level 315 with 10 gives 31, and 1.5^31 is returned.
        double rootDivi = Mathf.Floor(_stageLevel / diviNum);
        double rootCalcul = System.Math.Pow(1.5, rootDivi);
        return rootCalcul;
    }
    #endregion

    public void Regen()
    {
        // Regen returns at once; the monster appears _regenDelayTime seconds later, when the
        // coroutine runs.
        StartCoroutine(GenTimerCoroutine());
    }

    public void RegenCalcul()
    {
        // Moves to the next stage with the kill count cleared. A stage above the chapter's stored
        // best becomes the new best and is reported, and only then are stats recomputed for the
        // new stage.
        _curMonKillCount = 0;
        _curStage++;
        if (_curStage > _chapterMaxStage[_curChapter - 1])
        {
            _chapterMaxStage[_curChapter - 1] = _curStage;
            CheckAchieve(_curChapter - 1);
        }

        CalculTotal();
    }

    public void CheckMonsterCount()
    {
        // Only the first child under _genPoint goes to MonsterReset before a new monster is placed
        // there.
        if (_genPoint.transform.childCount > 0)
            _playerState.MonsterReset(_genPoint.transform.GetChild(0).gameObject);
    }

    #region 클래스 - Generate 코루틴
    IEnumerator GenTimerCoroutine()
    {
        yield return new WaitForSeconds(_regenDelayTime);

        CheckMonsterCount();

        // In _special mode every spawn is an ordinary chapter monster, and the stage label is left
        // unchanged.
        if (_special)
        {
            ChapterCheck(0);
            yield break;
        }

        else
        {
            // The sub-stage shown is kills plus one, with 11 wrapping back to 1; stage 0 is shown
            // and used as stage 1. With 9 kills the label reads as the stage followed by -10.
            int nextStage = _curMonKillCount + 1;
            if (_curStage == 0) { _curStage = 1; }
            if (nextStage == 11) { nextStage = 1; }

            _stageManager._stageText.text = _curStage + "-" + nextStage;

            // The tenth sub-stage shows caution pop-up 3 and spawns a boss: the chapter boss
            // normally, or the max boss when _curStage is a multiple of 100, such as 100 or 200.
            if (nextStage >= 10)
            {
                if ((nextStage % 10).Equals(0))
                {
                    _popUpManager.CautionPopUp(3);
                    if ((_curStage % 100).Equals(0))
                    {
                        ChapterCheck(2);
                        yield break;
                    }
                    else
                    {
                        ChapterCheck(1);
                        yield break;
                    }
                }
            }

            ChapterCheck(0);
        }
    }
    #endregion

    public void RegenDelayCalculate()
    {
        // The move-speed percentage shortens the delay from 1.6 s. A total of 50 gives 1.6/1.5 ≈
        // 1.07 s, and totals above about 128 hit the 0.7 s floor.
        float speedAdd = 1 + 0.01f * _playerState._moveSpeedTotal;
        _regenDelayTime = 1.6f / speedAdd;
        if (_regenDelayTime < 0.7f)
            _regenDelayTime = 0.7f;
    }

    #region 해당 챕터 몬스터 체크
    private void ChapterCheck(int num)
    {
        // num 0 spawns a normal monster, 1 the current chapter's boss and 2 the max boss; a
        // chapter outside 1–7 spawns nothing for 0 or 1.
        switch (num)
        {
            case 0:
                switch (_curChapter)
                {
                    case 1: CreateMonster(_chap01Monster, false, false); break;
                    case 2: CreateMonster(_chap02Monster, false, false); break;
                    case 3: CreateMonster(_chap03Monster, false, false); break;
                    case 4: CreateMonster(_chap04Monster, false, false); break;
                    case 5: CreateMonster(_chap05Monster, false, false); break;
                    case 6: CreateMonster(_chap06Monster, false, false); break;
                    case 7: CreateMonster(_chap07Monster, false, false); break;
                }
                break;

            case 1:
                switch (_curChapter)
                {
                    case 1: CreateMonster(_chap01Boss, true, false); break;
                    case 2: CreateMonster(_chap02Boss, true, false); break;
                    case 3: CreateMonster(_chap03Boss, true, false); break;
                    case 4: CreateMonster(_chap04Boss, true, false); break;
                    case 5: CreateMonster(_chap05Boss, true, false); break;
                    case 6: CreateMonster(_chap06Boss, true, false); break;
                    case 7: CreateMonster(_chap07Boss, true, false); break;
                }
                break;

            case 2:
                CreateMonster(_maxBoss, true, true);
                break;
        }
    }
    #endregion

    private void CreateMonster(GameObject[] objs, bool boss, bool maxBoss)
    {
        int monsterCount;
        // The max boss is chosen by chapter, so chapter 3 uses _maxBoss[2]. Other spawns take a
        // random index from 0 to Length−1, since integer Random.Range excludes its maximum.
        if (maxBoss)
        {
            monsterCount = _curChapter - 1;
        }
        else
        {
            monsterCount = UnityEngine.Random.Range(0, objs.Length);
        }

        // The pooled instance is placed at _genPoint and parented to it, which is where
        // CheckMonsterCount later finds it.
        GameObject Mob = MonObjectPool.current.GetObject(objs[monsterCount]);
        Mob.transform.position = _genPoint.position;
        Mob.transform.parent = _genPoint.transform;
        Mob.SetActive(true);

        MonsterDamage Mob_Damage = Mob.GetComponent<MonsterDamage>();
        if (boss)
        {
            // Range(0, 100) yields 0–99, so a rate of 30 starts the crazy attack 30% of the time,
            // and only while the first skill's object is active.
            if (UnityEngine.Random.Range(0, 100) < _crazyModeRate &&  _playerState._skillOnOff[0].gameObject.activeInHierarchy)
            {
                _playerState.CrazyAttackStart(true);
            }
            // Boss damage is recomputed for each spawn. The boss gets five times normal HP, and
            // the timer limit is player HP divided by boss damage, for example 6000 / 200 = 30.
            BossAttackCalculate();
            Mob_Damage._maxHp = _monsterHp * 5;
            _bossTimer._bossHp = Mob_Damage._maxHp;
            _bossTimer._limitTime = (float)(_playerState._hp / _bossDmg);
        }
        else
            Mob_Damage._maxHp = _monsterHp;

        // Every spawn starts at full HP.
        Mob_Damage._curHp = Mob_Damage._maxHp;
    }

    public void Save()
    {
        // Only positive values are written, so a zero entry leaves no key, and Load then keeps
        // whatever that slot already held.
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        { 
            if (_chapterMaxStage[i] > 0)
            {
                ES2.Save<int>(_chapterMaxStage[i], _saveFileName + "CMS" + i);
            }
        }

        for (int i = 0; i < _chapterMonCount.Length; i++)
        {
            if (_chapterMonCount[i] > 0)
            {
                ES2.Save<int>(_chapterMonCount[i], _saveFileName + "CMC" + i);
            }
        }

        ES2.Save<int>(_curChapter, _saveFileName + "CurCp");
        ES2.Save<int>(_curStage, _saveFileName + "CurSg");
        ES2.Save<int>(_curMonKillCount, _saveFileName + "CurMon");
    }

    /// <summary>
    /// Fields change only for tags found in es2data; missing tags keep their current values. The
    /// background update, stat recalculation and new spawn then run in that order, so CalculTotal
    /// sees the loaded chapter and stage.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            if(es2data.TagExists("CMS" + i))
            {
                _chapterMaxStage[i] = es2data.Load<int>("CMS" + i);
            }
        }

        for (int i = 0; i < _chapterMonCount.Length; i++)
        {
            if (es2data.TagExists("CMC" + i))
            {
                _chapterMonCount[i] = es2data.Load<int>("CMC" + i);
            }
        }

        if (es2data.TagExists("CurCp"))
        {
            _curChapter = es2data.Load<int>("CurCp");
        }
        if (es2data.TagExists("CurSg"))
        {
            _curStage = es2data.Load<int>("CurSg");
        }
        if (es2data.TagExists("CurMon"))
        {
            _curMonKillCount = es2data.Load<int>("CurMon");
        }

        _stageManager.ChangeStageBackground();
        CalculTotal();
        Regen();
    }

    /// <summary>
    /// Entries are added only for tags that exist in es2data, but the values come from the current
    /// fields; Dictionary.Add throws if dic already holds a key.
    /// </summary>
    private void RenreviaSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            if (es2data.TagExists("CMS" + i))
            {
                dic.Add("CMS" + i, _chapterMaxStage[i].ToString());
            }
        }

        for (int i = 0; i < _chapterMonCount.Length; i++)
        {
            if (es2data.TagExists("CMC" + i))
            {
                dic.Add("CMC" + i, _chapterMonCount[i].ToString());
            }
        }

        if (es2data.TagExists("CurCp"))
        {
            dic.Add("CurCp", _curChapter.ToString());
        }
        if (es2data.TagExists("CurSg"))
        {
            dic.Add("CurSg", _curStage.ToString());
        }
        if (es2data.TagExists("CurMon"))
        {
            dic.Add("CurMon", _curMonKillCount.ToString());
        }
    }

    /// <summary>
    /// Values are parsed and written straight to storage, not to the fields, so they take effect
    /// only when a later load event runs Load. Int32.Parse throws on text that is not numeric.
    /// </summary>
    private void RenreviaLoad(Dictionary<string, string> dic)
    {
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            if (dic.ContainsKey("CMS" + i))
            {
                ES2.Save<int>(Int32.Parse(dic["CMS" + i].ToString()), _saveFileName + "CMS" + i);
            }
        }

        for (int i = 0; i < _chapterMonCount.Length; i++)
        {
            if (dic.ContainsKey("CMC" + i))
            {
                ES2.Save<int>(Int32.Parse(dic["CMC" + i].ToString()), _saveFileName + "CMC" + i);
            }
        }

        if (dic.ContainsKey("CurCp"))
        {
            ES2.Save<int>(Int32.Parse(dic["CurCp"].ToString()), _saveFileName + "CurCp");
        }
        if (dic.ContainsKey("CurSg"))
        {
            ES2.Save<int>(Int32.Parse(dic["CurSg"].ToString()), _saveFileName + "CurSg");
        }
        if (dic.ContainsKey("CurMon"))
        {
            ES2.Save<int>(Int32.Parse(dic["CurMon"].ToString()), _saveFileName + "CurMon");
        }
    }

    private void CheckAchieve(int stage)
    {
        // Nothing is reported unless the local user is signed in.
        if (!Social.localUser.authenticated)
            return;

        // stage is the zero-based chapter index, and the new best _curStage goes to that chapter's
        // leaderboard; an index above 6 posts nothing.
        switch (stage)
        {
            case 0:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_1", null);
                }
                break;

            case 1:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_2", null);
                }
                break;

            case 2:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_3", null);
                }
                break;

            case 3:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_4", null);
                }
                break;

            case 4:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_5", null);
                }
                break;

            case 5:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_6", null);
                }
                break;

            case 6:
                {
                    PlayGamesPlatform.Instance.ReportScore(_curStage, "LEADERBOARD_ID_CHAPTER_7", null);
                }
                break;
        }
    }
}
