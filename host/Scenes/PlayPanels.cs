/*
 * Play's main bar and panels: 0 coin upgrades, 1 diamond upgrades, 2 artifacts, 3 weapon book,
 * 4 shop, 5 chapters, 6 options, 7 mailbox, 8 ranking, 9 warriors. Each button is bound to the
 * method the game's UI calls (BtnAni numbers, CheckPrice, ...).
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class PlayScene
    {
        /// <summary>
        /// The index is the panel number. Index i gives the object name plus "Panel", so index 3 is
        /// "BookPanel", which Books reads as _panels[3].
        /// </summary>
        static readonly string[] _panelNames = { "Upgrade", "DiaUpgrade", "Artifact", "Book", "Shop", "Chapter", "Option", "Mail", "Ranking", "Character" };
        /// <summary>
        /// Filled only by MainBar. Books, Row and Artifacts index it, so MainBar must run before
        /// them.
        /// </summary>
        static Transform[] _panels;
        /// <summary>
        /// Active holder under _logic. Upgrade logic sits here while its rows sit in panels that
        /// start hidden.
        /// </summary>
        static Transform _upgrades;
        /// <summary>
        /// Created at the top of MainBar before any Ani call, because Ani copies it into each
        /// BtnAni.
        /// </summary>
        static ClickPannel _optionPages;
        /// <summary>
        /// Indices are fixed by MainBar's array: 3 ShopBtn, 4 MapBtn, 6 BookBtn, 7 OptionBtn, 8
        /// MailBtn and 10 CharacterBtn are referred to by number below.
        /// </summary>
        static Button[] _mainBtns;

        /// <summary>A button that runs BtnAni's action for num (closing animator where the action does).</summary>
        static Button Ani(string name, Transform parent, int num, Animator animator = null)
        {
            // Created with no listener. AniEndEvent is added only after the BtnAni is filled in.
            Button b = Button(name, parent, null, null);
            BtnAni ani = b.gameObject.AddComponent<BtnAni>();
            ani._num = num;
            ani._animator = animator;
            ani._button = b;
            // Each BtnAni receives the references as they stand at this call, which is why MainBar
            // sets _story and _offAddCoin before its first Ani.
            ani._playerState = _player;
            ani._renreViaManager = _renrevia;
            ani._clickPannel = _optionPages;
            ani._shopManager = _shop;
            ani._tapjoyManager = _tapjoy;
            ani._optionManager = _option;
            ani._adManager = _ad;
            ani._gameManager = _gm;
            ani._popUpManager = _popUp;
            ani._stageManager = _stage;
            ani._addCoin = _offAddCoin;
            ani._story = _story;
            b.onClick.AddPersistentListener(ani, "AniEndEvent");
            return b;
        }

        static void MainBar()
        {
            _optionPages = _option.gameObject.AddComponent<ClickPannel>();
            _story = Manager<global::Story>("Story");
            _upgrades = Obj("Upgrades", _logic).transform;
            _offAddCoin = Obj("OffAddCoin", _upgrades).AddComponent<WarriorUpgrade_OffAddCoin>();
            _clickCount = Manager<ClickBtnCount>("AdMob");
            _clickCount.gameObject.AddComponent<ADMob>()._optionManager = _option;

            // All ten panels start inactive, named for example "UpgradePanel" and
            // "CharacterPanel".
            _panels = Many(_panelNames.Length, i => Ui(_panelNames[i] + "Panel", _canvas, false).transform);
            _gm._panel = Many(_panels.Length, i => _panels[i].gameObject);
            // BackBtn is created active through Image and Ui, so the next line hides it.
            _gm._panelBacks = new[] { Ui("PanelBack", _canvas, false), Ani("BackBtn", _canvas, 7).gameObject };
            _gm._panelBacks[1].SetActive(false);
            Transform bar = Ui("MainBar", _canvas).transform;
            // MoreMenu starts inactive, so its Book, Option, Ranking and News buttons are found by
            // neither Find nor show until it is shown.
            _gm._moreBtns = Ui("MoreMenu", bar, false);
            Transform more = _gm._moreBtns.transform;
            // ClickMainBtn arguments are panel indices: DiaUpgradeBtn 1, ArtifactBtn 2, BookBtn 3,
            // ShopBtn 4. Ani numbers are BtnAni's own codes, not panel indices; MoreBtn uses 2,
            // yet panel 2 is Artifact.
            _mainBtns = new[]
            {
                Ani("UpgradeBtn", bar, 0), Button("DiaUpgradeBtn", bar, _gm, "ClickMainBtn", 1),
                Button("ArtifactBtn", bar, _gm, "ClickMainBtn", 2), Button("ShopBtn", bar, _gm, "ClickMainBtn", 4),
                Ani("MapBtn", bar, 3), Ani("MoreBtn", bar, 2), Button("BookBtn", more, _gm, "ClickMainBtn", 3),
                Ani("OptionBtn", more, 6), Ani("MailBtn", bar, 4), Ani("RankingBtn", more, 57), Ani("CharacterBtn", bar, 69),
                Ani("NewsOpenBtn", more, 5)
            };
            // Every main-bar button also calls ConutAdNum on the click counter, after its own
            // listener.
            foreach (Button b in _mainBtns) b.Also(_clickCount, "ConutAdNum");
            // Index 7 is OptionBtn.
            _mainBtns[7].Also(_option, "SetOption");
            _shop._shopOnClick = _mainBtns[3];
            // Hidden marks are children of MapBtn, MailBtn and CharacterBtn, at main-button
            // indices 4, 8 and 10.
            _gm._mark = new[] { Ui("ChapterMark", _mainBtns[4].transform, false), Ui("MailMark", _mainBtns[8].transform, false), Ui("CharacterMark", _mainBtns[10].transform, false) };
        }

        static void Books()
        {
            Transform panel = _panels[3];
            ClickPannel pages = panel.gameObject.AddComponent<ClickPannel>();
            BookCurTap cur = panel.gameObject.AddComponent<BookCurTap>();
            cur._gameManager = _gm;
            cur._clickPannel = pages;
            // Four pages with four tabs. Each tab calls ClickPanelBtn with its page number.
            pages._panels = Many(4, t => Ui(_typeNames[t] + "BookPage", panel));
            pages._images = Many(4, t => Button(_typeNames[t] + "BookTab", panel, pages, "ClickPanelBtn", t).GetComponent<Image>());
            for (int t = 0; t < 4; t++)
            {
                WeaponBook book = _books[t];
                string type = _typeNames[t];
                Transform page = pages._panels[t].transform;
                // Only the first book receives _playFirst.
                book._playFirst = t == 0 ? _playFirst : null;
                book._fxObjPool = _fxPool;
                book._equipWeapon = _equips[t];
                // The book mark hangs under BookBtn, which lies inside the hidden MoreMenu.
                book._bookMark = Ui(type + "BookMark", _mainBtns[6].transform, false);
                book._btnMark = Ui(type + "BookTabMark", pages._images[t].transform, false);
                // Save keys per type: type 2 uses "BC2" and the prefix "BR2_".
                book._countSaveName = "BC" + t;
                book._saveName = "BR" + t + "_";
                // Per-tier arrays use index n - 1 for tier n, which runs from 1 to Tiers.
                book._rewardState = new int[Tiers];
                book._hideBox = new GameObject[Tiers];
                book._reward = new GameObject[Tiers];
                book._image = new Image[Tiers];
                for (int n = 1; n <= Tiers; n++)
                {
                    Transform row = Ui(type + "BookRow" + n, page).transform;
                    book._image[n - 1] = Button(type + "Book" + n, row, book, "ClickBookBtn", n).GetComponent<Image>();
                    // The sprite comes from the equip's object for the same tier, so
                    // _equips[t]._objects needs at least Tiers entries.
                    book._image[n - 1].sprite = _equips[t]._objects[n - 1].GetComponent<SpriteRenderer>().sprite;
                    book._image[n - 1].color = Color.black;
                    // With the button disabled, Tap reports "is disabled" and show leaves it out.
                    book._image[n - 1].GetComponent<Button>().enabled = false;
                    book._hideBox[n - 1] = Ui(type + "Hide" + n, row);
                    book._reward[n - 1] = Button(type + "BookReward" + n, row, book, "ClickRewardBtn", n).gameObject;
                    book._reward[n - 1].SetActive(false);
                }
                AchieveWeapon achieve = book.gameObject.AddComponent<AchieveWeapon>();
                achieve._achieveLevel = new[] { 5, 10, 20, 30, 40 };
                // One achievement ID per level: for level 20 it is "ACHIEVEMENT_", the upper-cased
                // type name, then "_20".
                achieve._achieveId = Many(5, i => "ACHIEVEMENT_" + type.ToUpper() + "_" + achieve._achieveLevel[i]);
            }
        }

        /// <summary>An upgrade: its logic on an always-active holder, its row (texts, buy button) in a panel.</summary>
        static T Upgrade<T>(string name, int panel, string saveName, int saveNum, Action<T> set = null) where T : WarriorUpgrade
        {
            T up = Obj(name, _upgrades).AddComponent<T>();
            // Row runs before set, so callbacks can use _upGradeTr, _buyBtn and _buyBtnImage, as
            // SpeedMakeStar and Mode do.
            Row(up, name, panel, saveName, saveNum);
            if (set != null) set(up);
            return up;
        }

        static void Row(WarriorUpgrade up, string name, int panel, string saveName, int saveNum)
        {
            // Save name and number together form the slot. Level and LvFast use "Lv" 0 and 1; the
            // others use "Up" with distinct numbers: 1–10, 13–16 and 17–31.
            up._saveName = saveName;
            up._saveNum = saveNum;
            up._fxObjPool = _fxPool;
            Transform row = Ui(name + "Row", _panels[panel]).transform;
            up._upGradeTr = row;
            up._curLevelText = Text(name + "Lv", row, "0");
            up._curInfoText = Text(name + "Cur", row);
            up._nextInfoText = Text(name + "Next", row);
            Button buy = Button(name + "Btn", row, up, "CheckPrice");
            up._buyBtnImage = buy.GetComponent<Image>();
            // GetField with default flags finds only public instance fields; when a type has no
            // _priceText or _buyBtn, the value is skipped.
            up.GetType().GetField("_priceText")?.SetValue(up, Text(name + "Price", row));
            up.GetType().GetField("_buyBtn")?.SetValue(up, buy);
        }

        /// <summary>
        /// Chosen for types deriving from WarriorUpgrade_MakeTime; whole-number arguments such as 0
        /// and 2 arrive here as floats.
        /// </summary>
        static void Range<T>(T up, float init, float step, int max) where T : WarriorUpgrade_MakeTime
        {
            up._initDataFloat = init;
            up._calculNumFloat = step;
            up._maxLevel = max;
        }

        static void Range(WarriorUpgrade_Int up, int init, int step, int max)
        {
            up._initData = init;
            up._calculNum = step;
            up._maxLevel = max;
        }

        static void Upgrades()
        {
            // Timed modes: crazy mode and lightning skills, auto make and auto combine; they open at warrior levels 25, 50, 75, 100.
            AutoMakeOnOff autoMake = Timer<AutoMakeOnOff>("AutoMake");
            // AutoCombineOnOff fits an AutoMakeOnOff variable, so it derives from it.
            AutoMakeOnOff autoCombine = Timer<AutoCombineOnOff>("AutoCombine");
            // Save numbers 13–16 in array order. Both level upgrades share this one array as
            // _modes.
            var modes = new WarriorUpgrade_CrazyMode[]
            {
                Mode<WarriorUpgrade_CrazyMode>("CrazyMode", 13, _player._skillOnOff[0], 300f),
                Mode<WarriorUpgrade_MagicMode>("MagicMode", 14, _player._skillOnOff[1], 300f),
                Mode<WarriorUpgrade_CrazyMode>("AutoMakeMode", 15, autoMake, 30f),
                Mode<WarriorUpgrade_CrazyMode>("AutoCombineMode", 16, autoCombine, 30f)
            };

            WarriorUpgrade_Level level = Upgrade<WarriorUpgrade_Level>("Level", 0, "Lv", 0, u => Range(u, 0, 1, 1000));
            // LvFast sits in panel 1 but shares the "Lv" save name with Level, with number 1.
            WarriorUpgrade_Level fast = Upgrade<WarriorUpgrade_LvFast>("LvFast", 1, "Lv", 1, u => Range(u, 0, 10, 200));
            foreach (WarriorUpgrade_Level u in new[] { level, fast })
            {
                u._stageManager = _stage;
                u._playerWp = _states;
                u._modes = modes;
                // Bonus button hidden and bar empty at start.
                u._bonusBtn = Button(u.name + "BonusBtn", u._upGradeTr, u, "ClickBonus").gameObject;
                u._bonusBtn.SetActive(false);
                u._bonusProgressBar = Image(u.name + "BonusBar", u._upGradeTr);
                u._bonusProgressBar.fillAmount = 0;
            }
            // Every weapon state receives both level upgrades, in the same order.
            foreach (PlayerWpState state in _states) state._wUpgrade = new[] { level, fast };
            _stage._warriorUpgrade = level;
            _shop._level = level;
            _ad._offAddCoin = _offAddCoin;

            Upgrade<WarriorUpgrade_AttackSpeed>("AttackSpeed", 0, "Up", 1, u => Range(u, 0, 2, 100));
            Upgrade<WarriorUpgrade_MoveSpeed>("MoveSpeed", 0, "Up", 2, u => Range(u, 0, 2, 100));
            Upgrade<WarriorUpgrade_CriRate>("CriRate", 0, "Up", 3, u => Range(u, 5, 0.1f, 100));
            Upgrade<WarriorUpgrade_CriDmg>("CriDmg", 0, "Up", 4, u => { Range(u, 50, 1, 100); u._playerWpState = _states[0]; });
            Upgrade<WarriorUpgrade_Magic>("Magic", 0, "Up", 5, u => { Range(u, 0, 1, 100); u._playerWpState = _states[2]; });
            // A negative step: the value starts at 5 and moves by -0.05 per level, up to level 60.
            _gm._makeTimeUpgrade = Upgrade<WarriorUpgrade_MakeTime>("MakeTime", 0, "Up", 6, u => { Range(u, 5, -0.05f, 60); u._makeTime = true; });
            Upgrade<WarriorUpgrade_MakeMax>("MakeMax", 0, "Up", 7, u => Range(u, 10, 1, 20));
            Upgrade<WarriorUpgrade_DoubleMake>("DoubleMake", 0, "Up", 8, u => Range(u, 0, 1, 50));
            Upgrade<Upgrade_MaxPut>("MaxPut", 0, "Up", 9, u => { Range(u, 12, 1, 116); u._pocketPutNum = 32; u._pocketCount = 1; });
            // The cast requires the fourth equip to be an EquipPet; otherwise it throws
            // InvalidCastException.
            Upgrade<WarriorUpgrade_Pet>("PetUpgrade", 0, "Up", 10, u => { Range(u, 0, 1, 5); u._curLevel = 1; u._equipPet = (EquipPet)_equips[3]; u._playerWpState = _states[3]; });

            Upgrade<WarriorUpgrade_GameSpeed>("GameSpeed", 1, "Up", 17, u => Range(u, 0, 15, 3));
            Upgrade<WarriorUpgrade_MakeBonus>("MakeBonus", 1, "Up", 18, u => Range(u, 0, 1, 50));
            Upgrade<WarriorUpgrade_MakeFastRate>("MakeFastRate", 1, "Up", 19, u => Range(u, 0, 0.5f, 30));
            _shop._makeStar = Upgrade<WarriorUpgrade_MakeStar>("MakeStar", 1, "Up", 20, u => Range(u, 2, 0.1f, 30));
            _shop._combineStar = Upgrade<WarriorUpgrade_CombineStar>("CombineStar", 1, "Up", 21, u => { Range(u, 2, 0.1f, 30); u._equips = _equips; });
            Upgrade<WarriorUpgrade_BonusStar>("BonusStar", 1, "Up", 22, u => { Range(u, 0, 1, 50); u._equipStar = _equipStar; });
            Upgrade<WarriorUpgrade_MakeSave>("MakeSave", 1, "Up", 23, u => { Range(u, 0, 0.5f, 50); u._equips = _equips; });
            for (int t = 0; t < 4; t++)
            {
                // A per-iteration copy; a for loop shares t across iterations, so a lambda holding
                // t itself would see later values if run later.
                int type = t;
                // InitTier0 to InitTier3 take save numbers 24 to 27.
                Upgrade<Upgrade_InitTearUp>("InitTier" + t, 1, "Up", 24 + t, u =>
                {
                    Range(u, 0, 1, 10);
                    u._curLevel = 1;
                    u._typeNum = type;
                    u._equipWeapon = _equips[type];
                    u._equipPet = (EquipPet)_equips[3];
                    u._playerWpState = _states[type];
                });
            }
            Upgrade<WarriorUpgrade_AddCoin>("AddCoin", 1, "Up", 28, u => Range(u, 0, 5, 100));
            // The offline-coin upgrade exists before the rows, as BtnAni and AdManager reference it.
            Row(_offAddCoin, "OffAddCoin", 1, "Up", 29);
            // Set after Row, since Range only stores values and Row does not touch them.
            Range(_offAddCoin, 0, 10, 50);
            Upgrade<WarriorUpgrade_SpeedMakeStar>("SpeedMakeStar", 1, "Up", 30, u =>
            {
                u._equipStar = _equipStar;
                // The lock starts hidden, so the buy button, taken from _buyBtnImage's object,
                // accepts taps until the lock is shown.
                u._lockBtn = Lock("SpeedMakeStarLock", u._upGradeTr, u._buyBtnImage.GetComponent<Button>(), false);
                u._timerText = Text("SpeedMakeStarTimer", u._upGradeTr, "50");
            });
            Upgrade<Upgrade_Auto>("AnvilUpgrade", 1, "Up", 31, u =>
            {
                // Uses the third skill switch; the group holding the switch serves as _totalBtn.
                u._autoMakeOnOff = _player._skillOnOff[2];
                u._maxLevel = 10;
                u._initData = 300;
                u._calculNum = -20;
                u._timerBtn = u._autoMakeOnOff.gameObject;
                u._totalBtn = u._autoMakeOnOff.transform.parent.gameObject;
            });
        }

        /// <summary>An auto timer in its group, hidden as a level-0 load leaves it.</summary>
        static T Timer<T>(string name) where T : AutoMakeOnOff
        {
            // The group starts inactive. Timer text and switch buttons are its children.
            GameObject group = Ui(name, _canvas, false);
            T timer = Ui(name + "Timer", group.transform).AddComponent<T>();
            timer._gameManager = _gm;
            timer._timerCountText = Text(name + "TimerText", timer.transform);
            return timer;
        }

        /// <summary>
        /// Mode upgrades live in panel 0, cost factor 1.5, with 20 levels. The step is -delay / 40:
        /// 300 gives -7.5 and 30 gives -0.75. The timer's own _delayTime gets the same delay.
        /// </summary>
        static T Mode<T>(string name, int saveNum, AutoMakeOnOff timer, float delay) where T : WarriorUpgrade_CrazyMode
        {
            return Upgrade<T>(name, 0, "Up", saveNum, u =>
            {
                u._autoMakeOnOff = timer;
                timer._delayTime = delay;
                u._initDataFloat = delay;
                u._calculNumFloat = -delay / 40f;
                u._priceFloat = 1.5f;
                u._maxLevel = 20;
                u._timerBtn = timer.gameObject;
                u._totalBtn = timer.transform.parent.gameObject;
                // The lock is created active, so the buy button is locked from the start.
                u._lockBtn = Lock(name + "Lock", u._upGradeTr, u._buyBtn);
                Button(name + "Switch", timer.transform.parent, u, "ClickOnOffBtn");
            });
        }

        static void Artifacts()
        {
            ArtifactManager manager = Manager<ArtifactManager>("ArtifactManager");
            Transform panel = _panels[2];
            // Reads the level upgrade that Upgrades stored, so Upgrades must run first.
            manager._warriorUpgrade_Level = _stage._warriorUpgrade;
            Button buy = Button("ArtifactBuyBtn", panel, manager, "CheckPrice");
            manager._priceBtn = buy;
            manager._buyBtnImage = buy.GetComponent<Image>();
            manager._priceText = Text("ArtifactPrice", panel, "15");
            Transform holder = Obj("Artifacts", _logic).transform;
            // Shared by Art: save numbers follow the array order, 0 for CrazyChance through 18 for
            // AnvilTime, and reordering the list moves saved levels.
            int count = 0;
            Artifact_03 Art<T>(string name, int max, int step = 1, float stepFloat = 1f, Action<T> set = null) where T : Artifact_03
            {
                T a = Obj(name, holder).AddComponent<T>();
                a._saveName = "Art";
                a._saveNum = count++;
                a._maxLevel = max;
                a._calculNum = step;
                Transform row = Ui(name + "Row", panel).transform;
                a._image = Image(name + "Image", row);
                a._name = Text(name + "Name", row, name);
                a._curLevelText = Text(name + "Lv", row, "0");
                a._curInfoText = Text(name + "Cur", row);
                a._nextInfoText = Text(name + "Next", row);
                // The cheat object starts hidden.
                a._cheatBtn = Ui(name + "Cheat", row, false);
                // stepFloat reaches only artifacts that are Artifact_00 or derive from it; for the
                // others it is dropped.
                if (a is Artifact_00 f) f._calculNumFloat = stepFloat;
                if (set != null) set(a);
                return a;
            }
            manager._artifacts = new[]
            {
                Art<Artifact_00>("CrazyChance", 20), Art<Artifact_02>("CrazyTime", 15), Art<Artifact_03>("CrazyDamage", 20, 10),
                Art<Artifact_06>("SwordPower", 20, 10, 1, a => a._playerWpState = _states[0]),
                Art<Artifact_04>("ShieldAll", 20, 10, 1, a => a._playerWpState = _states[1]),
                Art<Artifact_05>("SwordAll", 20, 10, 1, a => a._playerWpState = _states[0]),
                Art<Artifact_01>("LightningCritical", 20, 1, 5, a => a._playerWpState = _states[2]),
                Art<Artifact_09>("BossWeaken", 20, 1, 5), Art<Artifact_10>("AttackSpeedAll", 50), Art<Artifact_11>("CoinGain", 40, 5),
                Art<Artifact_12>("MoveSpeedAll", 50), Art<Artifact_13>("CriticalChance", 20, 5), Art<Artifact_14>("DoubleAttack", 30),
                Art<Artifact_15>("BonusStar", 30, 1, 1, a => a._equipStar = _equipStar),
                Art<Artifact_16>("FastMake", 20, 10, 0.5f, a => a._number = 0), Art<Artifact_16>("FasterMake", 20, 5, 0.25f, a => a._number = 1),
                Art<Artifact_17>("LightningChance", 50), Art<Artifact_18>("MakeSpeed", 30), Art<Artifact_19>("AnvilTime", 25, 1, 2.4f)
            };
        }
    }
}
