/*
 * The Play scene, as its scene file would hold it. The managers are direct children of the root
 * that holds ParentComponent, BigNumber and CheckPriceColor. Logic that listens to the load events
 * sits on objects that are always active; its texts and buttons sit in the panels. This part makes
 * the root, the managers, the top bar, the field with its tabs and pockets, and the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class PlayScene
    {
        /// <summary>
        /// Builds the Play scene's object tree in code: a root with ParentComponent, BigNumber,
        /// CheckPriceColor and EquipChange, then every manager as a direct child of the root. The
        /// static fields hold those managers and the main holders, so the partial parts called from
        /// Build can wire into each other without passing arguments. Build creates the managers
        /// first, then runs each part in a fixed order, and adds SaveLoadData last. Tiers sets how
        /// many item and pet tiers every equipment manager gets, and _typeNames ties the type
        /// indices 0 to 3 to object, sprite and tab names.
        /// </summary>
        public const int Tiers = 40;
        static readonly string[] _typeNames = { "Sword", "Shield", "Hammer", "Pet" };

        /// <summary>
        /// Holders shared by all parts: _logic for logic that must stay active, _names for inactive
        /// name texts, _field for the play field and _canvas for the UI.
        /// </summary>
        static Transform _root, _canvas, _fx, _logic, _field, _names;
        static ParentComponent _pc;
        static GameManager _gm;
        static PopUpManager _popUp;
        static SoundManager _sound;
        static PlayerState _player;
        static Generator _generator;
        static StageManager _stage;
        static ShopManager _shop;
        static OptionManager _option;
        static AdManager _ad;
        static RenreViaManager _renrevia;
        static RankingManager _ranking;
        static SaveLoadData _saveLoad;
        static PlayFirst _playFirst;
        static TapjoyManager _tapjoy;
        static ClickBtnCount _clickCount;
        static FxObjPool _fxPool;
        static Button _makeBtn;
        static EquipWeapon[] _equips;
        static EquipStar _equipStar;
        static WeaponBook[] _books;
        static PlayerWpState[] _states;
        static global::Story _story;
        static WarriorUpgrade_OffAddCoin _offAddCoin;

        public static void Build()
        {
            _root = Obj("Play", null).transform;
            _pc = _root.gameObject.AddComponent<ParentComponent>();
            _root.gameObject.AddComponent<BigNumber>();
            CheckPriceColor priceColor = _root.gameObject.AddComponent<CheckPriceColor>();
            // Prices are shown white when they can be bought and grey when they can't.
            priceColor._buyColor = Color.white;
            priceColor._notBuyColor = new Color(0.5f, 0.5f, 0.5f);
            EquipChange equipChange = _root.gameObject.AddComponent<EquipChange>();

            // The managers first, so every part can reference them.
            _gm = _pc._gameManager = Manager<GameManager>("GameManager");
            _generator = _pc._generator = Manager<Generator>("Generator");
            _sound = _pc._soundManager = Manager<SoundManager>("SoundManager");
            _player = _pc._playerState = Manager<PlayerState>("PlayerState");
            _popUp = _pc._popUpManager = Manager<PopUpManager>("PopUpManager");
            _stage = _pc._stageManager = Manager<StageManager>("StageManager");
            _shop = _pc._shopManager = Manager<ShopManager>("ShopManager");
            // SpecialShopItem shares the shop manager's object.
            _shop.gameObject.AddComponent<SpecialShopItem>();
            _option = _pc._optionManager = Manager<OptionManager>("OptionManager");
            _ad = _pc._adManager = Manager<AdManager>("AdManager");
            // These four managers are children of the root but are not set on ParentComponent;
            // only the static fields reach them.
            _renrevia = Manager<RenreViaManager>("RenreViaManager");
            _ranking = Manager<RankingManager>("RankingManager");
            _playFirst = Manager<PlayFirst>("PlayFirst");
            _tapjoy = Manager<TapjoyManager>("TapjoyManager");
            _equips = new EquipWeapon[4];
            // _states must exist before the Equip calls, because Equip writes each new state into
            // it.
            _states = new PlayerWpState[4];
            _equips[0] = Equip<EquipWeapon, PlayerWpState>("EquipWeapon", 0);
            _equips[1] = Equip<EquipWeapon, PlayerSdState>("EquipShield", 1);
            _equips[2] = Equip<EquipWeapon, PlayerHmState>("EquipHammer", 2);
            _equips[3] = Equip<EquipPet, PlayerPtState>("EquipPet", 3);
            _pc._equips = _equips;
            _equipStar = _pc._equipStar = Manager<EquipStar>("EquipStar");
            _logic = Obj("Logic", _root).transform;
            // Created inactive, so the name texts stored under it never show.
            _names = Obj("Names", _root, false).transform;
            // Four weapon books on the _logic holder, one per type index.
            _books = _pc._weaponBook = Many(4, i => Obj("Book" + i, _logic).AddComponent<WeaponBook>());

            _canvas = Ui("Canvas", _root).transform;
            _fx = Scenes.Fx(_root);
            _field = Obj("Field", _root).transform;
            _fxPool = Obj("UpgradeFx", _canvas).AddComponent<FxObjPool>();
            // Five upgrade effect animators, each started by the Start trigger with a time of 0.5.
            _fxPool._fxAni = Many(5, i => Popup("UpgradeFxAni", _fxPool.transform, "Start", 0.5f));

            equipChange._box = Image("EquipBox", _canvas, false).gameObject;
            Animator box = equipChange._box.AddComponent<Animator>();
            // 0.5 into its Exit animation, the equip box deactivates itself.
            box.On("Exit", 0.5f, equipChange._box, "SetActive", false);

            // Each part wires into the managers and holders created above, in this order; Skills
            // runs inside Battle.
            Pools();
            Sounds();
            TopBar();
            MainBar();
            PopUps();
            Field();
            Battle();
            Prefabs();
            Equips();
            Books();
            Upgrades();
            Artifacts();
            Shop();
            Ads();
            Options();
            Online();
            Character();
            Chapters();
            FirstPlay();

            SafeAreaController safeArea = Obj("SafeArea", _root).AddComponent<SafeAreaController>();
            // The canvas's CanvasScaler is added here and only handed to the safe area controller.
            safeArea._cs = new[] { _canvas.gameObject.AddComponent<CanvasScaler>() };
            safeArea._gameManager = _gm;
            safeArea._arrayPos = Obj("ArrayPos", _field).transform;
            // Four bar anchors and four book anchors on the canvas.
            safeArea._bPos = Many(4, i => (RectTransform)Ui("BarPos" + i, _canvas).transform);
            safeArea._bookPos = Many(4, i => (RectTransform)Ui("BookPos" + i, _canvas).transform);

            // Saving and loading last, so every listener has subscribed when it starts.
            _saveLoad = Manager<SaveLoadData>("SaveLoadData");
            // SaveLoadData is linked to RenreVia and the star manager both ways, so either side
            // can reach the other.
            _saveLoad._renreViaManager = _renrevia;
            _equipStar._saveLoadData = _saveLoad;
            _renrevia._saveLoadData = _saveLoad;
            // The Tapjoy plugin in this scene connects by itself.
            TapjoyUnity.Tapjoy.Connect();
        }

        /// <summary>
        /// Every manager is a new child of the root holding one component of the given type.
        /// </summary>
        static T Manager<T>(string name) where T : Component
        {
            return Obj(name, _root).AddComponent<T>();
        }

        static TEquip Equip<TEquip, TState>(string name, int type) where TEquip : EquipWeapon where TState : PlayerWpState
        {
            // The equipment manager and its player state share one object, and both get the same
            // type index.
            TEquip equip = Manager<TEquip>(name);
            TState state = equip.gameObject.AddComponent<TState>();
            equip._type = state._type = type;
            // Each state starts with two warrior bonus slots and three artifact bonus slots, all
            // zero.
            state._warriorBonus = new double[2];
            state._artifactBonus = new double[3];
            _states[type] = state;
            return equip;
        }

        static void Pools()
        {
            // The three pools are created as root children but are not stored in any field.
            Manager<CObjectPool>("CObjectPool");
            Manager<EquipObjectPool>("EquipObjectPool");
            Manager<MonObjectPool>("MonObjectPool");
        }

        static void Sounds()
        {
            _sound._fx = _fx.gameObject;
            // The move sound has its own AudioSource on the effects object; the other sounds come
            // from Sound.
            _sound._moveAudioSource = _fx.gameObject.AddComponent<AudioSource>();
            _sound._beHit = Sound("BeHit", _fx);
            _sound._criHit = Sound("CriHit", _fx);
            _sound._shouting = Many(3, i => Sound("Shouting" + i, _fx));
            _sound._lightning = Sound("Lightning", _fx);
            _sound._coin = Sound("CoinSound", _fx);
            _sound._popUp = Sound("PopUpSound", _fx);
            _sound._hammer = Sound("HammerSound", _fx);
            _sound._boom = Sound("Boom", _fx);
            _sound._dieBoom = Sound("DieBoom", _fx);
            _sound._lvUp = Sound("LvUp", _fx);
            _sound._error = Sound("Error", _fx);
            _sound._yeah = Sound("Yeah", _fx);
            _sound._btn = Sound("BtnSound", _fx);
            _sound._upgrade = Sound("UpgradeSound", _fx);
        }

        static void TopBar()
        {
            Transform bar = Ui("TopBar", _canvas).transform;
            _gm._coinText = Text("CoinText", bar, "0");
            _gm._diamondText = Text("DiamondText", bar, "0");
            _gm._diamondScaleAni = _gm._diamondText.gameObject.AddComponent<Animator>();
            _gm._curMakeNumText = Text("MakeNumText", bar, "0");
            _gm._makeNumText = Text("MakeMaxText", bar, "10");
            // Four power texts and their scale animators use the same type index.
            _gm._powerText = Many(4, i => Text("PowerText" + i, bar, "0"));
            _gm._powerScaleAni = Many(4, i => _gm._powerText[i].gameObject.AddComponent<Animator>());
            _gm._curPutNumText = Many(4, i => Text("PutNumText" + i, bar, "1"));
            _gm._maxPutNumText = Many(4, i => Text("MaxPutText" + i, bar, "12"));
            // The texts start at the values set below: 10 makes, 12 put slots and one of each
            // type.
            _stage._stageText = Text("StageText", bar, "1-1");

            // Values the scene starts with; the upgrades and the save replace them.
            _gm._makeNum = 10;
            // Put limits start at 12 and each of the four types starts with 1 placed.
            _gm._maxPutNum = 12;
            _gm._curPutNum = new[] { 1, 1, 1, 1 };
            // The make time and its default both start at 5.
            _gm._defaultMakeTime = _gm._makeTime = 5f;
            _gm._starRate = 20;
            _gm._anvilSkillTime = 60f;
            _gm._makeHammerXpos = new[] { -3.5f, 3.5f };
            _gm._makeHammerYpos = new[] { -6f, -0.3f };
            _gm._warriorPrice = 300;
            _gm._firstBossReward = 100;
        }

        static void Field()
        {
            // Only the Sword tab (index 0) starts active.
            _gm._tapForder = Many(4, i => Obj(_typeNames[i] + "Tab", _field, i == 0));
            _gm._pocketBack = Obj("PocketBack", _field, false);
            _gm._pocketCol = Many(4, i =>
            {
                // x = -3 + 2i places the four bags at -3, -1, 1 and 3, at y 1, inside the hidden
                // PocketBack.
                GameObject bag = Obj("Bag" + i, _gm._pocketBack.transform, false).At(-3f + 2f * i, 1f);
                bag.tag = "Pocket";
                bag.AddComponent<CircleCollider2D>().radius = 0.6f;
                Bag b = bag.AddComponent<Bag>();
                b._soundManager = _sound;
                b._gameManager = _gm;
                b._bagNum = i;
                b._bagIcon = Obj("BagIcon" + i, bag.transform);
                b._bagIcon.AddComponent<Animator>();
                // Each bag is also a button that calls ClickPocketBtn with its own index.
                bag.AddComponent<Button>().onClick.AddPersistentListener(_gm, "ClickPocketBtn", i);
                return bag;
            });

            Transform tabs = Ui("Tabs", _canvas).transform;
            // Each tab button calls ClickEquipBtn with its type index.
            for (int i = 0; i < 4; i++) Button(_typeNames[i] + "TabBtn", tabs, _gm, "ClickEquipBtn", i);
            _makeBtn = Button("MakeBtn", _canvas, _gm, "ClickMakeButton");
            _gm._hammerPrefab = Many(4, i =>
            {
                GameObject hammer = Obj("Anvil" + i, null);
                hammer.tag = "ObjPool";
                AniEvent e = hammer.AddComponent<AniEvent>();
                e._equips = _equips;
                e._hammerType = i;
                e._soundManager = _sound;
                e._gameManager = _gm;
                // Make plays the hammer sound at 0.2, the hammer event at 0.3 and returns to the
                // pool at 0.5. AutoMake does the same without the sound.
                hammer.AddComponent<Animator>()
                    .On("Make", 0.2f, e, "HammerSoundEvent").On("Make", 0.3f, e, "HammerAniEvent").On("Make", 0.5f, e, "DestroyAniEvent")
                    .On("AutoMake", 0.3f, e, "AutoHammerAniEvent").On("AutoMake", 0.5f, e, "DestroyAniEvent");
                return Prefab(hammer);
            });
        }

        static void Battle()
        {
            Transform world = Obj("World", _root).transform;
            Transform bg = Obj("Background", world).transform;
            _stage._bgFront = Many(2, i => Obj("BgFront" + i, bg).AddComponent<SpriteRenderer>());
            _stage._bgBack = Obj("BgBack", bg).AddComponent<SpriteRenderer>();
            // Only the first front background gets BackgroundMove, which holds the player state.
            BackgroundMove bgMove = _stage._bgFront[0].gameObject.AddComponent<BackgroundMove>();
            bgMove._oriMoveSpeed = 1f;
            bgMove._playerState = _player;
            _stage._fires = Many(2, i => Obj("Fire" + i, bg, false));
            _stage._specialBgUp = Obj("SpecialBg", bg, false);

            // Seven damage text positions from x 2.0 to 3.8 in steps of 0.3, at y 5.
            _pc._textPos = Many(7, i => Obj("TextPos" + i, world).At(2f + 0.3f * i, 5f).transform);
            // Index 0 is white and index 1 a gold color.
            _pc._textColor = new[] { Color.white, new Color(1f, 0.8f, 0.2f) };
            _pc._targetPos = Obj("PetTarget", world).At(2f, 4f).transform;
            _generator._genPoint = Obj("GenPoint", world).At(6f, 4f).transform;

            // One hidden boss bar, shared by ParentComponent, the generator and the stage manager.
            BossTimer boss = _pc._bossTimer = _generator._bossTimer = Ui("BossBar", _canvas, false).AddComponent<BossTimer>();
            boss._bossHpBar = Image("BossHpBar", boss.transform);
            boss._warriorHpBar = Image("WarriorHpBar", boss.transform);
            _stage._bossBar = boss.gameObject;

            // The warrior: three bodies whose attack animation hits the monster and loops.
            Transform player = Obj("Player", world).At(-1f, 4f).transform;
            _player._playerScale = player;
            _player._blackFire = Obj("BlackFire", player, false);
            _player._playerAnimator = new Animator[3];
            _player._normalBody = new GameObject[3];
            _player._crazyBody = new GameObject[3];
            var gear = new SpriteRenderer[3, 3];
            for (int i = 0; i < 3; i++)
            {
                // All three warrior bodies start hidden.
                GameObject warrior = Obj("Warrior" + i, player, false);
                AniEvent e = warrior.AddComponent<AniEvent>();
                e._playerState = _player;
                // Attack hits at 0.25, calls LightningAttackEvent at 0.3 and ends at 0.5.
                // DoubleAttack hits at 0.2 and again at 0.4, and ends at 0.6.
                _player._playerAnimator[i] = warrior.AddComponent<Animator>()
                    .On("Attack", 0.25f, e, "Attack").On("Attack", 0.25f, e, "AttackEffect").On("Attack", 0.3f, e, "LightningAttackEvent").On("Attack", 0.5f, e, "AttackEndEvent")
                    .On("DoubleAttack", 0.2f, e, "Attack").On("DoubleAttack", 0.2f, e, "AttackEffect").On("DoubleAttack", 0.4f, e, "Attack").On("DoubleAttack", 0.6f, e, "AttackEndEvent");
                _player._normalBody[i] = Obj("Body", warrior.transform);
                _player._crazyBody[i] = Obj("CrazyBody", warrior.transform, false);
                // gear[t, i] is the sprite of gear type t on warrior i.
                for (int t = 0; t < 3; t++) gear[t, i] = Obj(_typeNames[t] + "Gear", warrior.transform).AddComponent<SpriteRenderer>();
            }
            // Each of the first three types gets its gear sprite on all three warriors; pets have
            // no gear, so they get an empty array rather than null.
            for (int t = 0; t < 3; t++) _equips[t]._objectSprite = new[] { gear[t, 0], gear[t, 1], gear[t, 2] };
            _equips[3]._objectSprite = new SpriteRenderer[0];

            _player._popUpManager = _popUp;
            _player._shopManager = _shop;
            _player._stageManager = _stage;
            _player._generator = _generator;
            _player._soundManager = _sound;
            _player._gameManager = _gm;
            _player._equipWeapon = _equips;
            // Both speed rate pairs start at zero.
            _player._moveSpeedRate = new float[2];
            _player._attackSpeedRate = new float[2];
            _player._criticalRate = new[] { 50, 0 };
            _player._criticalDamage = 50;
            _player._lightningRate = 50;
            _player._crazyModeTime = 15;
            _player._crazyModeTimer = Obj("CrazyModeTimer", _canvas, false);
            _player._crazyModeTimer.AddComponent<CrazyMode>()._playerState = _player;
            // Runs after the player fields above are set, since the skill timers reference the
            // player.
            Skills();

            _generator._playerWpState = _states;
            // Seven chapters; only chapter 1 starts with a best stage of 1, and the others start
            // at 0.
            _generator._chapterMaxStage = new[] { 1, 0, 0, 0, 0, 0, 0 };
            _generator._chapterMonCount = new int[7];
            _generator._curChapter = 1;
            _generator._curStage = 1;
            _generator._chap01Monster = Monsters(1); _generator._chap01Boss = Bosses(1);
            _generator._chap02Monster = Monsters(2); _generator._chap02Boss = Bosses(2);
            _generator._chap03Monster = Monsters(3); _generator._chap03Boss = Bosses(3);
            _generator._chap04Monster = Monsters(4); _generator._chap04Boss = Bosses(4);
            _generator._chap05Monster = Monsters(5); _generator._chap05Boss = Bosses(5);
            _generator._chap06Monster = Monsters(6); _generator._chap06Boss = Bosses(6);
            _generator._chap07Monster = Monsters(7); _generator._chap07Boss = Bosses(7);
            // Max bosses get numbers 1 to 7, which sets their _maxBoss flag; chapter bosses pass
            // 0.
            _generator._maxBoss = Many(7, i => Monster("MaxBoss" + (i + 1), true, i + 1));
        }

        static GameObject[] Monsters(int chapter)
        {
            // Two monsters per chapter, named like Monster3_1 and Monster3_2.
            return Many(2, i => Monster("Monster" + chapter + "_" + (i + 1), false, 0));
        }

        static GameObject[] Bosses(int chapter)
        {
            return new[] { Monster("Boss" + chapter, true, 0) };
        }

        static GameObject Monster(string name, bool boss, int maxBossNum)
        {
            GameObject mob = Obj(name, null);
            mob.tag = boss ? "Boss" : "Monster";
            MonsterMove move = mob.AddComponent<MonsterMove>();
            move._oriMoveSpeed = 3f;
            MonsterDamage damage = mob.AddComponent<MonsterDamage>();
            damage._monsterAnimator = mob.AddComponent<Animator>();
            damage._hpProgressBar = Image(name + "Hp", mob.transform);
            // The flag comes from the number: any value above 0 marks a max boss.
            damage._maxBoss = maxBossNum > 0;
            damage._maxBossNum = maxBossNum;
            mob.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            return Prefab(mob);
        }

        /// <summary>The three skill buttons (crazy mode, lightning, anvil) with their cooldown timers, hidden as a level-0 load leaves them.</summary>
        static void Skills()
        {
            // These three arrays line up by index, with skill 0 as crazy mode, 1 as lightning and
            // 2 as the anvil.
            string[] names = { "Crazy", "Lightning", "AnvilSkill" };
            Component[] targets = { _player, _player, _gm };
            string[] methods = { "CrazyAttackStart", "LightningCriStart", "ClickAnvilSkill" };
            _player._skillOnOff = Many(3, i =>
            {
                GameObject group = Ui(names[i] + "Skill", _canvas, false);
                // Each timer sits in a hidden group and starts with a 300 delay.
                SkillOnOff skill = Ui(names[i] + "Timer", group.transform).AddComponent<SkillOnOff>();
                skill._playerState = _player;
                skill._gameManager = _gm;
                skill._skillNum = i;
                skill._delayTime = 300f;
                skill._alram = Ui(names[i] + "Ready", skill.transform, false);
                skill._timerCountText = Text(names[i] + "TimerText", skill.transform);
                // Only the crazy mode button passes the extra false argument; either way, the
                // button is disabled right after.
                skill._skillBtn = i == 0 ? Button(names[i] + "Btn", skill.transform, targets[i], methods[i], false) : Button(names[i] + "Btn", skill.transform, targets[i], methods[i]);
                skill._skillBtn.enabled = false;
                // The animated button gets a null target and method.
                skill._aniBtn = Button(names[i] + "AniBtn", skill.transform, null, null);
                return skill;
            });
        }
    }
}
