/*
 * Play's shop, ad rewards and timed buffs, the flying creatures, options, mailbox, ranking,
 * warriors, chapters and the first-play guide.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class PlayScene
    {
        static ShopBuff[] _shopBuffs;
        static Ad_MakeDouble[] _adBuffs, _shopDoubles;

        static void Shop()
        {
            Transform panel = _panels[4];
            panel.gameObject.AddComponent<OnEnableCoin>();
            _shop._renreViaManager = _renrevia;
            _shop._safeAreaController = (RectTransform)Ui("ShopContent", panel).transform;
            _shop._clickBtnCount = _clickCount;
            // The order of this array fixes the indexes used below. Index 0 is the starter pack,
            // which holds the clock, timer, coin text and Starter button. Index 1 is the master
            // pack, with its button. Index 2 is the monkey pack, with its buy/owned buttons and
            // its two timers.
            _shop._packs = new[] { Ui("StarterPack", panel), Ui("MasterPack", panel), Ui("MonkeyPack", panel) };
            _shop._Info = new[] { Text("PayInfo", panel, "Buy once and ads go away").gameObject, Text("PaidInfo", panel, "No ads", false).gameObject };
            _shop._starterClock = Ui("StarterClock", _shop._packs[0].transform);
            _shop._starterTimerText = Text("StarterTimer", _shop._packs[0].transform);
            // Ten price labels come from the shop panel and twelve popup price labels from _names.
            // They are named PriceText0 to PriceText9 and PopUpPriceText0 to PopUpPriceText11.
            _shop._priceText = Many(10, i => Text("PriceText" + i, panel));
            _shop._popUpPriceText = Many(12, i => Text("PopUpPriceText" + i, _names));
            _shop._currencyText = new[] { Text("CurrencyText", panel) };
            _shop._vipIcon = Ui("VipIcon", _canvas, false);
            _shop._vipTimerText = new[] { Text("VipTimer", _shop._vipIcon.transform) };
            _shop._bestVipIcon = Ui("BestVipIcon", _canvas, false);
            _shop._vipTimerIcon = Ui("VipTimerIcon", _canvas, false);
            _shop._monkeyBtn = new[] { Ui("MonkeyBuy", _shop._packs[2].transform), Ui("MonkeyOwned", _shop._packs[2].transform, false) };
            _shop._monkeyTimerText = new[] { Text("MonkeyShopTimer", _shop._packs[2].transform), Text("MonkeyBuffTimer", _shop._packs[2].transform) };

            // The starter pack reuses the SpecialShopItem already on the shop object instead of
            // adding a new one. The popup manager gets that same instance.
            SpecialShopItem starter = _shop.GetComponent<SpecialShopItem>();
            starter._monCoinText = Text("StarterCoins", _shop._packs[0].transform);
            starter._calculNum = 500;
            starter._itemMove = 5;
            _popUp._starterShopItem = starter;

            string[] products = { "Starter", "Gem200", "Gem525", "Gem1100", "Gem2300", "Gem6000", "Gem12500" };
            // Only the first product, Starter, is parented to the starter pack; the six gem
            // buttons sit on the panel. Their Ani ids run from 30 for Starter to 36 for Gem12500.
            for (int i = 0; i < products.Length; i++) Ani(products[i] + "Btn", i == 0 ? _shop._packs[0].transform : panel, 30 + i);
            // The VIP button is created first and passed into Lock, so the lock wraps that button.
            // The lock starts inactive.
            _shop._vipLockBtn = Lock("VipLock", panel, Ani("VipBtn", panel, 56), false);
            Ani("MasterBtn", _shop._packs[1].transform, 65);
            Ani("MonkeyBtn", _shop._monkeyBtn[0].transform, 68);
            Ani("OfferwallBtn", panel, 29);
            _tapjoy._popUpManager = _popUp;
            _tapjoy._gameManager = _gm;

            // Coin packs paid with diamonds.
            int[] sizes = { 10, 50, 200 };
            // The sizes and prices arrays pair by index. CoinPack0 gives 10 coins for 30,
            // CoinPack1 gives 50 for 120, and CoinPack2 gives 200 for 400.
            int[] prices = { 30, 120, 400 };
            for (int i = 0; i < 3; i++)
            {
                // Each pack gets its own object under _logic. Clicking its button calls CheckPrice
                // on that pack, and the button's Image is kept on the pack as _buyBtnImage.
                ShopItem pack = Obj("CoinPack" + i, _logic).AddComponent<ShopItem>();
                pack._monCoinText = Text("CoinPackCoins" + i, panel);
                pack._calculNum = sizes[i];
                pack._itemMove = 3;
                pack._price = prices[i];
                pack._buyBtnImage = Button("CoinPackBtn" + i, panel, pack, "CheckPrice").GetComponent<Image>();
            }
        }

        /// <summary>Ad buffs (x2 for 30 minutes) and shop buffs (x3 for an hour, discounted near their end).</summary>
        static void Ads()
        {
            // The AdColony manager is added to the same object as _ad.
            _ad._adColonyManager = _ad.gameObject.AddComponent<AdColonyManager>();
            // Flag arrays of three and two entries, all false at start.
            _ad._goblinSetBuy = new bool[3];
            _ad._goblinSetBuyRate = new bool[2];
            _clickCount._renreViaManager = _renrevia;
            _clickCount._generator = _generator;

            // These names also fix the index meaning throughout this method: 0 is Make, 1 is Coin,
            // 2 is Speed.
            string[] kinds = { "Make", "Coin", "Speed" };
            Transform buffs = Obj("Buffs", _logic).transform;
            // Local factory. Index 0 adds the base Ad_MakeDouble, 1 adds Ad_CoinDouble and 2 adds
            // Ad_SpeedDouble. The cast on the last branch gives the nested conditional the single
            // result type Ad_MakeDouble.
            Ad_MakeDouble Double(int i, string name)
            {
                GameObject go = Obj(name, buffs);
                Ad_MakeDouble d = i == 0 ? go.AddComponent<Ad_MakeDouble>() : i == 1 ? go.AddComponent<Ad_CoinDouble>() : (Ad_MakeDouble)go.AddComponent<Ad_SpeedDouble>();
                return d;
            }
            // The same factory builds both sets, so an ad buff and a shop buff at one index share
            // a class. For example, _adBuffs[1] and _shopDoubles[1] are both Ad_CoinDouble, named
            // AdCoinBuff and ShopCoinBuff.
            _adBuffs = Many(3, i => Double(i, "Ad" + kinds[i] + "Buff"));
            _shopDoubles = Many(3, i => Double(i, "Shop" + kinds[i] + "Buff"));
            _shopBuffs = new ShopBuff[3];
            _ad._buffOnOff = new BuffOnOff[3];
            for (int i = 0; i < 3; i++)
            {
                Ad_MakeDouble ad = _adBuffs[i], shop = _shopDoubles[i];
                // Ad and shop doubles share the save name "Buff" and are told apart only by
                // _saveNum: Ad0 to Ad2 and Shop0 to Shop2. The ad reward value is 100 and the shop
                // reward value is 200.
                ad._rewardValue = 100;
                ad._saveName = shop._saveName = "Buff";
                ad._saveNum = "Ad" + i;
                shop._rewardValue = 200;
                shop._saveNum = "Shop" + i;
                BuffOnOff adIcon = Ui("Ad" + kinds[i] + "BuffIcon", _canvas, false).AddComponent<BuffOnOff>();
                adIcon._callBack = ad;
                adIcon._delayTime = 1800;
                adIcon._timerCountText = Text("Ad" + kinds[i] + "BuffTime", adIcon.transform);
                // One icon is stored in two places: on the ad double and in _ad._buffOnOff at the
                // same index.
                ad._buffIcon = _ad._buffOnOff[i] = adIcon;

                // Unlike the ad icon, the shop icon also gets the popup manager and its type
                // index. It also gets a _disCountBuffTime of 180, against its _delayTime of 3600.
                ShopBuffOnOff shopIcon = Ui("Shop" + kinds[i] + "BuffIcon", _canvas, false).AddComponent<ShopBuffOnOff>();
                shopIcon._callBack = shop;
                shopIcon._delayTime = 3600;
                shopIcon._timerCountText = Text("Shop" + kinds[i] + "BuffTime", shopIcon.transform);
                shopIcon._popUpManager = _popUp;
                shopIcon._typeNum = i;
                shopIcon._disCountBuffTime = 180;
                shop._buffIcon = shopIcon;

                // Each kind gets a row on the shop panel holding the normal buy button, its lock
                // and the discount button.
                Transform row = Ui("Shop" + kinds[i] + "BuffRow", _panels[4]).transform;
                // Two ShopBuff items are made per kind. The normal item costs 100 and the discount
                // item 50. Each points at the other through _shopBuff, and both share the row's
                // discount button as _disCountBtn.
                ShopBuff buy = Obj("Shop" + kinds[i] + "BuffItem", _logic).AddComponent<ShopBuff>();
                ShopBuff discount = Obj("Shop" + kinds[i] + "BuffDiscount", _logic).AddComponent<ShopBuff>();
                Transform popup = _popUp._buffPopUp[i].transform;
                // The row's discount button starts hidden. Its BtnAni targets the discount item,
                // not the normal one.
                GameObject disBtn = Ani("Shop" + kinds[i] + "BuffDisBtn", row, 26).gameObject;
                disBtn.GetComponent<BtnAni>()._shopBuff = discount;
                disBtn.SetActive(false);
                buy._buyBtn = Ani("Shop" + kinds[i] + "BuffBtn", row, 26).gameObject;
                buy._buyBtn.GetComponent<BtnAni>()._shopBuff = buy;
                buy._lockBtn = Lock("Shop" + kinds[i] + "BuffLock", row, buy._buyBtn.GetComponent<Button>(), false);
                // The shop icon's remaining text is parented to the normal item's lock button
                // rather than to the icon itself.
                shopIcon._shopText = Text("Shop" + kinds[i] + "BuffLeft", buy._lockBtn.transform);
                buy._disCountBtn = disBtn;
                buy._price = 100;
                buy._shopBuff = discount;
                // The discount item's buy button lives in this kind's buff popup, so
                // _popUp._buffPopUp needs at least three entries before Ads runs.
                discount._buyBtn = Ani(kinds[i] + "DiscountBuyBtn", popup, 26, _popUp._buffPopUp[i]).gameObject;
                discount._buyBtn.GetComponent<BtnAni>()._shopBuff = discount;
                discount._lockBtn = Lock(kinds[i] + "DiscountLock", popup, discount._buyBtn.GetComponent<Button>(), false);
                discount._disCountBtn = disBtn;
                discount._disCount = true;
                discount._price = 50;
                discount._shopBuff = buy;
                // These fields are shared by both items: the same ad and shop doubles, both icons
                // and the type index. The loop reads _buyBtn, so it has to stay after both buttons
                // are assigned above.
                foreach (ShopBuff b in new[] { buy, discount })
                {
                    b._ad_MakeDouble = ad;
                    b._shop_MakeDouble = shop;
                    b._adBuffIcon = adIcon.gameObject;
                    b._shopBuffIcon = shopIcon;
                    b._typeNum = i;
                    b._buyBtnImage = b._buyBtn.GetComponent<Image>();
                }
                // The shop icon and the shop double both refer to the normal item, never to the
                // discount item. Only the normal item is stored in _shopBuffs.
                shopIcon._shopBuff = shop._shopBuff = buy;
                _shopBuffs[i] = buy;
            }
            // Both arrays are handed over after the loop in the same 0 Make, 1 Coin, 2 Speed
            // order.
            _ad._ad_MakeDouble = _adBuffs;
            _ad._shop_MakeDouble = _shopDoubles;

            // The flying creatures: the stork brings rewards, the goblin opens his shop.
            _ad._stork = Many(2, i =>
            {
                // Index 0 is named Stork and index 1 Goblin. Both run the same StorkMove component
                // and are told apart by _storkNum.
                string name = i == 0 ? "Stork" : "Goblin";
                // Both creatures start inactive at x 6, y 6, z -1, with the same _goalPos of -6
                // and the same _oriMoveSpeed of 1.5.
                GameObject go = Obj(name, _root, false).At(6f, 6f, -1f);
                go.AddComponent<CircleCollider2D>().radius = 0.8f;
                StorkMove stork = go.AddComponent<StorkMove>();
                stork._adManager = _ad;
                stork._gameManager = _gm;
                stork._playerState = _player;
                stork._popUpManager = _popUp;
                stork._storkNum = i;
                stork._oriMoveSpeed = 1.5f;
                stork._goalPos = -6f;
                // Both creatures keep a reference to the fourth main button, _mainBtns[3].
                stork._shopBtn = _mainBtns[3].gameObject;
                Button b = Ani(name + "Btn", go.transform, 19);
                b.GetComponent<BtnAni>()._storkMove = stork;
                stork._storkBtn = b.gameObject;
                // The click button is a child of the creature and starts hidden.
                stork._storkBtn.SetActive(false);
                return go;
            });
        }

        static void Options()
        {
            Transform panel = _panels[6];
            // Page order is 0 save/load, 1 language, 2 main; only the main page starts active.
            // Later lines reach the pages by these indexes, and the popup manager shares the same
            // array.
            _optionPages._panels = new[] { Ui("SaveLoadPage", panel, false), Ui("LanguagePage", panel, false), Ui("OptionMain", panel) };
            _optionPages._backBtn = Ani("OptionBackBtn", panel, 40).gameObject;
            // The back button starts hidden.
            _optionPages._backBtn.SetActive(false);
            _popUp._options = _optionPages._panels;
            _popUp._clickPannel = _optionPages;
            Transform main = _optionPages._panels[2].transform;
            Ani("SaveLoadPageBtn", main, 38);
            Ani("LanguagePageBtn", main, 39);

            GameObject music = Obj("Music", _root);
            music.AddComponent<AudioSource>();
            // Index 0 is the new Music object with its AudioSource, and index 1 is the fx object.
            _option._music = new[] { music, _fx.gameObject };
            _option._xBtnOn = new bool[3];
            // There are three off marks and three flags, one per switch below. SetOnOff receives 0
            // for music, 1 for sound and 2 for alarm.
            _option._xBtn = Many(3, i => Ui("OffMark" + i, main, false));
            string[] switches = { "MusicBtn", "SoundBtn", "AlarmBtn" };
            for (int i = 0; i < 3; i++) Button(switches[i], main, _option, "SetOnOff", i);
            _option._weaponBook = _books;
            _option._offAddCoin = _offAddCoin;
            // The two switch colours are white and (1, 0.8, 0.2).
            _option._onOffColor = new[] { Color.white, new Color(1f, 0.8f, 0.2f) };
            Transform languages = _optionPages._panels[1].transform;
            // Each of the fifteen buttons calls LanguageOnOff with its index and also
            // ApplyLanguage on its own SetLanguage. That SetLanguage's language is the index as
            // text; button 3, for example, sets "3".
            _option._languageBtnColor = Many(15, i =>
            {
                I2.Loc.SetLanguage set = Obj("SetLanguage" + i, _logic).AddComponent<I2.Loc.SetLanguage>();
                set.language = i.ToString();
                return Button("LanguageBtn" + i, languages, _option, "LanguageOnOff", i).Also(set, "ApplyLanguage").GetComponent<Image>();
            });
            _option._promiseKor = Ui("PromiseKor", languages, false);
            // All three first-visit flags start true, one for each page button below.
            _option._firstVisit = new[] { true, true, true };
            string[] pages = { "FacebookBtn", "TwitterBtn", "ForumBtn" };
            // Each VisitReward mark is a child of its page button; the buttons use Ani ids 49, 50
            // and 51.
            _option._visitReward = Many(3, i => Ui("VisitReward" + i, Ani(pages[i], main, 49 + i).transform));
            Ani("HelpBtn", main, 44);
            Ani("StoryBtn", main, 52);
            Ani("AchievementBtn", main, 41);
            Ani("LeaderboardBtn", main, 42);
            Ani("MoreGamesBtn", main, 43);
            // Three review lines go in the review popup: the question shows at start, and the like
            // and dislike replies start hidden.
            _option._reviewTalk = new[] { Text("ReviewAsk", _popUp._reviewPopUp.transform, "Do you like the game?").gameObject, Text("ReviewLike", _popUp._reviewPopUp.transform, "Thank you!", false).gameObject, Text("ReviewDislike", _popUp._reviewPopUp.transform, "We will do better.", false).gameObject };
            // The iOS icon array is empty; the single Play Games icon starts hidden.
            _option._iosIcons = new GameObject[0];
            _option._aosIcons = new[] { Ui("PlayGamesIcon", main, false) };
            _option._title = Text("NotificationTitle", _names, "Your warrior is waiting");
            _option._message = Text("NotificationMessage", _names, "Your anvil is full of makes.");
            _option._spMessage = Text("NotificationSpecial", _names, "The special dungeon is open again.");

            // The option manager is set before StoryCutScene builds the cut scene under Play's
            // canvas.
            _story._optionManager = _option;
            Scenes.StoryCutScene(_story, _canvas);

            Transform saveLoad = _optionPages._panels[0].transform;
            Ani("CloudSaveBtn", saveLoad, 45);
            Ani("CloudLoadBtn", saveLoad, 46);
            Button("CopyIdBtn", saveLoad, _renrevia, "CopyId");
            _renrevia._uuidText = Text("UuidText", saveLoad);
            _renrevia._couponInputField = Ui("CouponInput", saveLoad).AddComponent<InputField>();
            // One Text object serves as both the input field's text component and _couponText.
            _renrevia._couponText = _renrevia._couponInputField.textComponent = Text("CouponText", _renrevia._couponInputField.transform);
            Ani("CouponBtn", saveLoad, 55);
        }

        static void Online()
        {
            // Two plugin components are added to _renrevia's object, and a third is kept as
            // _obraNix.
            _renrevia.gameObject.AddComponent<EvdeLia.Plugin>();
            _renrevia.gameObject.AddComponent<EvdeLia.EventHandler>();
            _renrevia._obraNix = _renrevia.gameObject.AddComponent<ObraNix.Plugin>();
            _renrevia._rankingManager = _ranking;
            _renrevia._offAddCoin = _offAddCoin;
            _renrevia.versionCode = 1;
            // These two arrays are filled by Ads, so Ads must run before Online or they are null
            // here.
            _renrevia._shopBuff = _shopBuffs;
            _renrevia._ad_MakeDouble = _adBuffs;
            _renrevia._newsTitleText = Many(3, i => Text("NewsTitle" + i, _popUp._newsPopUp.transform));
            // Each news button calls OpenForumView with its index, 0 to 2, matching the three
            // title texts.
            for (int i = 0; i < 3; i++) Button("NewsBtn" + i, _popUp._newsPopUp.transform, _renrevia, "OpenForumView", i);
            _renrevia._blockIcon = new GameObject[0];
            _renrevia._crossProImg = Image("CrossProImage", _popUp._crossProPopUp.transform, false);
            _renrevia._eventImg = Image("EventImage", _popUp._newsPopUp.transform, false);
            _renrevia._imageLoading = Many(2, i => Ui("ImageLoading" + i, _canvas, false));

            Transform panel = _panels[7];
            _renrevia._mailTr = Ui("MailList", panel).transform;
            // The RectOffset component added to the mail list is handed the list's own
            // RectTransform.
            _renrevia._rectOffset = _renrevia._mailTr.gameObject.AddComponent<RectOffset>();
            _renrevia._rectOffset._rectOffset = (RectTransform)_renrevia._mailTr;
            _renrevia._mailBlankText = Text("MailBlank", panel, "No mail").gameObject;
            _renrevia._cautionText = Text("MailCaution", panel, "Mail expires after its time.", false).gameObject;
            // Each mail row is a template built by MailRow, and array order fixes the index
            // meaning. For example, _buffMail[0] is GoldX3 and _buffMail[5] is CraftX2.
            _renrevia._packMail = new[] { MailRow("StarterMail"), MailRow("MasterMail"), MailRow("VipMail"), MailRow("MonkeyMail") };
            _renrevia._buffMail = new[] { MailRow("GoldX3Mail"), MailRow("SpeedX3Mail"), MailRow("CraftX3Mail"), MailRow("GoldX2Mail"), MailRow("SpeedX2Mail"), MailRow("CraftX2Mail") };
            _renrevia._storkMail = MailRow("StorkMail");
            _renrevia._noAdsMail = MailRow("NoAdsMail");
            _renrevia._goblinMail = new[] { MailRow("SwordBagMail"), MailRow("ShieldBagMail"), MailRow("HammerBagMail"), MailRow("PetBagMail") };
            _renrevia._coinMail = MailRow("GoldMail");
            _renrevia._diaMail = MailRow("GemMail");

            // Ranking: 50 rows, and the layout of each gear tier that the rows copy.
            Transform ranking = _panels[8];
            _ranking._weaponBook = _books;
            _ranking._equipWeapon = _equips;
            // The pet slot is taken from _equips[3] by cast, which throws if that element is not
            // an EquipPet.
            _ranking._equipPet = (EquipPet)_equips[3];
            _ranking._renreViaManager = _renrevia;
            _ranking._clickBtnCount = _clickCount;
            // Seven chapter names from "Chapter 1" to "Chapter 7" on _names. Chapters reuses this
            // array, so Online must run first.
            _ranking._chapLang = Many(7, i => Text("ChapterName" + (i + 1), _names, "Chapter " + (i + 1)));
            _ranking._idImage = Many(3, i => Image("WarriorFace" + i, _names));
            Transform layout = Ui("GearLayout", _names).transform;
            // There is one layout per tier for each gear type, all under a single GearLayout.
            // Within a type, every layout has the same name.
            _ranking._wpRect = Many(Tiers, i => (RectTransform)Ui("WpLayout", layout).transform);
            _ranking._sdRect = Many(Tiers, i => (RectTransform)Ui("SdLayout", layout).transform);
            _ranking._hmManRect = Many(Tiers, i => (RectTransform)Ui("HmLayout", layout).transform);
            _ranking._hmGirlRect = Many(Tiers, i => (RectTransform)Ui("HmGirlLayout", layout).transform);
            Transform list = Ui("RankingList", ranking).transform;
            // Fifty rows numbered from 1, Rank1 to Rank50. Each row has a name, chapter, stage,
            // face, three gear images and five hidden pet images.
            _ranking._rankInfo = Many(50, i =>
            {
                RankInfo info = Ui("Rank" + (i + 1), list).AddComponent<RankInfo>();
                info._nickNameText = Text("RankName" + (i + 1), info.transform);
                info._chapText = Text("RankChapter" + (i + 1), info.transform);
                info._stageCountText = Text("RankStage" + (i + 1), info.transform);
                info._idImage = Image("RankFace", info.transform);
                info._wp = Image("RankWeapon", info.transform).gameObject;
                info._sd = Image("RankShield", info.transform).gameObject;
                info._hm = Image("RankHelmet", info.transform).gameObject;
                info._petImage = Many(5, p => Image("RankPet", info.transform, false));
                return info;
            });
            // These texts show the player's own rank, name, chapter and stage.
            _ranking._curRankText = Text("MyRank", ranking);
            _ranking._nickNameText = Text("MyName", ranking);
            _ranking._stageText = new[] { Text("MyChapter", ranking), Text("MyStage", ranking) };
        }

        /// <summary>
        /// Builds a mail template with no parent: an Image, a Mail with count, time and message
        /// texts, and a Button whose click calls ClickUse. The row is then passed through Prefab.
        /// </summary>
        static GameObject MailRow(string name)
        {
            GameObject row = Ui(name, null);
            row.AddComponent<Image>();
            Mail mail = row.AddComponent<Mail>();
            mail._countText = Text(name + "Count", row.transform);
            mail._timeText = Text(name + "Time", row.transform);
            mail._messageText = Text(name + "Message", row.transform);
            row.AddComponent<Button>().onClick.AddPersistentListener(mail, "ClickUse");
            return Prefab(row);
        }

        static void Character()
        {
            Transform panel = _panels[9];
            // The names give the warrior index meaning: 0 Knight, 1 Amazon, 2 Monkey King. All
            // three boxes start hidden.
            string[] names = { "Knight", "Amazon", "Monkey King" };
            _player._rect = (RectTransform)Ui("CharacterContent", panel).transform;
            _player._warriorBox = Many(3, i => Text("WarriorBox" + i, panel, names[i], false).gameObject);
            // Price box order is 0 owned, with the select button; 1 buy, with price 300; 2 monkey
            // sold out; and 3 monkey pack.
            _player._priceBox = new[]
            {
                Ui("OwnedBox", panel, false), Ui("BuyWarriorBox", panel, false), Ui("MonkeyGoneBox", panel, false), Ui("MonkeyPackBox", panel, false)
            };
            Ani("SelectWarriorBtn", _player._priceBox[0].transform, 72);
            Text("WarriorPrice", _player._priceBox[1].transform, "300");
            Text("MonkeyGone", _player._priceBox[2].transform, "Sold out");
            Ani("ArrowLeftBtn", panel, 70);
            Ani("ArrowRightBtn", panel, 71);
            _player._warriorUpgradeBoxTotal = Ui("WarriorUpgradeBox", panel);
            // The three per-warrior upgrade boxes are children of the total box.
            _player._warriorUpgradeBox = Many(3, i => Ui("WarriorUpgradeBox" + i, _player._warriorUpgradeBoxTotal.transform));
            Ani("BuyWarriorBtn", _player._priceBox[1].transform, 73);
            Ani("BuyMonkeyBtn", _player._priceBox[3].transform, 74);
            _player._warriorBuy = new bool[3];
        }

        static void Chapters()
        {
            Transform panel = _panels[5];
            // Ani ids by chapter: Chapter1 is 11 through Chapter5 at 15, then Chapter6 is 62 and
            // Chapter7 is 66.
            int[] chapterButtons = { 11, 12, 13, 14, 15, 62, 66 };
            // Each chapter button holds a hidden mark, and the dungeon button holds its own hidden
            // mark.
            _stage._chapMark = Many(7, i => Ui("ChapterMark" + (i + 1), Ani("Chapter" + (i + 1) + "Btn", panel, chapterButtons[i]).transform, false));
            _stage._specialMark = Ui("DungeonMark", Ani("DungeonBtn", panel, 10).transform, false);
            _stage._rankingManager = _ranking;
            _stage._chapterNameText = _ranking._chapLang;
            // Unlock levels are indexed by chapter. For example, index 2 (chapter 3) pairs weapon
            // level 14 with warrior level 30.
            _stage._unlockWpLv = new[] { 1, 8, 14, 20, 26, 32, 38 };
            _stage._unlockWarriorLv = new[] { 0, 10, 30, 60, 100, 150, 200 };
            _stage._unlockPtLv = 5;
            // Sprite names are built from the weapon unlock levels: index 2 loads "Sword 14",
            // "Shield 14" and "Hammer 14".
            _stage._unlockWpImage = Many(7, i => Sprite("Sword " + _stage._unlockWpLv[i]));
            _stage._unlockSdImage = Many(7, i => Sprite("Shield " + _stage._unlockWpLv[i]));
            _stage._unlockHmImage = Many(7, i => Sprite("Hammer " + _stage._unlockWpLv[i]));
            _stage._chapterImage = Many(7, i => Sprite("Chapter " + (i + 1)));
            // Play starts in chapter 1 with the special dungeon available. _specialTime is 300.
            _stage._chapNum = 1;
            _stage._todaySpecial = true;
            _stage._specialEnterTime = "";
            _stage._specialTime = 300f;
            _stage._specialBgFrontImages = Sprite("Dungeon front");
            _stage._specialBgBackImages = Many(3, i => Sprite("Dungeon back " + i));
            // Each call loads three sprites. Bg(3, "back") loads "Chapter 3 back 0" to "Chapter 3
            // back 2".
            Sprite[] Bg(int chapter, string part) { return Many(3, i => Sprite("Chapter " + chapter + " " + part + " " + i)); }
            _stage._chap01BgFrontImages = Bg(1, "front"); _stage._chap01BgBackImages = Bg(1, "back");
            _stage._chap02BgFrontImages = Bg(2, "front"); _stage._chap02BgBackImages = Bg(2, "back");
            _stage._chap03BgFrontImages = Bg(3, "front"); _stage._chap03BgBackImages = Bg(3, "back");
            _stage._chap04BgFrontImages = Bg(4, "front"); _stage._chap04BgBackImages = Bg(4, "back");
            _stage._chap05BgFrontImages = Bg(5, "front"); _stage._chap05BgBackImages = Bg(5, "back");
            _stage._chap06BgFrontImages = Bg(6, "front"); _stage._chap06BgBackImages = Bg(6, "back");
            _stage._chap07BgFrontImages = Bg(7, "front"); _stage._chap07BgBackImages = Bg(7, "back");

            // The dungeon timer starts hidden and keeps a reference back to the stage manager.
            DungenTimer timer = _stage._dungenTimer = Ui("DungeonTimer", _canvas, false).AddComponent<DungenTimer>();
            timer._stageManager = _stage;

            // Stage changes: the animation moves the stage on (boss kill), back (timeout) or to a new chapter, then the next monster comes.
            GameObject change = Ui("StageChange", _canvas, false);
            AniEvent e = change.AddComponent<AniEvent>();
            e._generator = _generator;
            e._stageManager = _stage;
            e._popUpManager = _popUp;
            e._gameManager = _gm;
            // Each clip calls ChangeStageBackground at 1 and CheckGen at 1.5, so the background
            // changes before the next monster check. The background index is 0 for SuccessRegen, 1
            // for FailRegen and 2 for ChangeRegen.
            _stage._stageChangeAni = change.AddComponent<Animator>()
                .On("SuccessRegen", 1f, e, "ChangeStageBackground", 0).On("SuccessRegen", 1.5f, e, "CheckGen")
                .On("FailRegen", 1f, e, "ChangeStageBackground", 1).On("FailRegen", 1.5f, e, "CheckGen")
                .On("ChangeRegen", 1f, e, "ChangeStageBackground", 2).On("ChangeRegen", 1.5f, e, "CheckGen");
        }

        static void FirstPlay()
        {
            _playFirst._renreViaManager = _renrevia;
            // The make-first button starts hidden and calls ClickMakeFirstBtn on _playFirst.
            _playFirst._makeFirstBtn = Button("MakeFirstBtn", _canvas, _playFirst, "ClickMakeFirstBtn").gameObject;
            _playFirst._makeFirstBtn.SetActive(false);
            _playFirst._sdFxCircle = Ui("EquipHint", _canvas, false);
            _playFirst._hand = Obj("Hand", _field, false);
            // The list is a copy of the main buttons with the make button appended, so _mainBtns
            // itself is left unchanged.
            var locked = new System.Collections.Generic.List<Button>(_mainBtns);
            locked.Add(_makeBtn);
            _playFirst._btns = locked.ToArray();
        }
    }
}
