/*
 * Play's popups: each opens with its trigger and hides itself at the end of its closing animation.
 * Their buttons run the BtnAni actions the game's UI uses. The goblin shop's offers live here too.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static partial class PlayScene
    {
        /// <summary>
        /// Builds every popup of the Play scene under one PopUps layer of the canvas and stores
        /// each popup's animator, texts, images and buttons in the shared PopUpManager through the
        /// alias p. Most popups come from Pop, which wraps Popup with the layer. Their close
        /// buttons run BtnAni action 8 with the popup's animator, so closing goes through the
        /// popup's own animation. Popups that show one of several messages get an array from Kinds,
        /// which callers select by index. The goblin shop is wired in Goblin after its caution
        /// popup, and p._popUpTotal is filled last, once every popup it lists exists.
        /// </summary>
        static void PopUps()
        {
            // One parent for all popups, so they all draw on the same canvas layer.
            Transform layer = Ui("PopUps", _canvas).transform;
            PopUpManager p = _popUp;
            Animator Pop(string name) { return Popup(name, layer); }
            // Builds one hidden text per message, named after the parent plus "Kind" and its
            // index. For example, Kinds(fail, 7 texts) yields indices 0 to 6 in the order given,
            // so the order of the strings is the index callers use.
            GameObject[] Kinds(Transform parent, params string[] texts)
            {
                return Many(texts.Length, i => Text(parent.name + "Kind" + i, parent, texts[i], false).gameObject);
            }

            p._exitPopUp = Pop("ExitPopUp");
            Text("ExitText", p._exitPopUp.transform, "Quit the game?");
            // The quit action is passed no animator, so this button runs action 25 without closing
            // the popup through Ani; cancel passes the popup's animator.
            Ani("QuitBtn", p._exitPopUp.transform, 25);
            Ani("ExitCancelBtn", p._exitPopUp.transform, 8, p._exitPopUp);

            p._equipPopUp = Pop("EquipPopUp");
            // The AniEvent holds the popup's own animator, so the event fired 0.3 into the Equip
            // animation can act on this popup.
            AniEvent equipEvent = p._equipPopUp.gameObject.AddComponent<AniEvent>();
            equipEvent._animator = p._equipPopUp;
            p._equipPopUp.On("Equip", 0.3f, equipEvent, "EquipEventMiddle");
            p._equipTitleText = Text("EquipTitle", p._equipPopUp.transform);
            p._equipImage = Image("EquipImage", p._equipPopUp.transform);
            p._equipKindText = Text("EquipKind", p._equipPopUp.transform);
            p._equipPowerText = Text("EquipPower", p._equipPopUp.transform);
            // The four kind labels sit under the inactive _names holder, so they serve only as
            // stored names, in the order Attack, HP, Magic, Pet.
            p._powerKindText = new[] { Text("KindAttack", _names, "Attack"), Text("KindHp", _names, "HP"), Text("KindMagic", _names, "Magic"), Text("KindPet", _names, "Pet") };
            // One press sets the Equip trigger, which reaches the 0.3 event above, and also calls
            // PlayFirst's ClickEquipBtn.
            p._equipPopUpBtn = Button("EquipBtn", p._equipPopUp.transform, p._equipPopUp, "SetTrigger", "Equip").Also(_playFirst, "ClickEquipBtn");
            // The same press also disables the button, so it can't set the trigger a second time
            // while the animation runs.
            p._equipPopUpBtn.Also(p._equipPopUpBtn, "set_enabled", false);

            p._newsPopUp = Pop("NewsPopUp");
            // Closing the news popup also runs NewsPopUpEnd on _offAddCoin, on top of the usual
            // close action.
            Ani("NewsCloseBtn", p._newsPopUp.transform, 8, p._newsPopUp).Also(_offAddCoin, "NewsPopUpEnd");
            p._bookPopUp = Pop("BookPopUp");
            p._bookTitleText = Text("BookTitle", p._bookPopUp.transform);
            p._bookImage = Image("BookImage", p._bookPopUp.transform);
            p._bookLvText = Text("BookLv", p._bookPopUp.transform);
            Ani("BookCloseBtn", p._bookPopUp.transform, 8, p._bookPopUp);
            p._artifactPopUp = Pop("ArtifactPopUp");
            p._artifactTitleText = Text("ArtifactTitle", p._artifactPopUp.transform);
            p._artifactImage = Image("ArtifactImage", p._artifactPopUp.transform);
            Ani("ArtifactCloseBtn", p._artifactPopUp.transform, 8, p._artifactPopUp);

            // Index 0 is the plain reward popup and index 1 the ad offer; _rewardText and _vipBuff
            // use the same indices.
            p._rewardPopUp = new[] { Pop("RewardPopUp"), Pop("AdOfferPopUp") };
            p._rewardText = new[] { Text("RewardText", p._rewardPopUp[0].transform), Text("AdOfferText", p._rewardPopUp[1].transform) };
            p._rewardKindNom = Kinds(p._rewardPopUp[0].transform, "Coins", "Diamonds");
            // The five ad offer messages, picked by index the same way as the two plain reward
            // kinds above.
            p._rewardKindAd = Kinds(p._rewardPopUp[1].transform, "Watch an ad for coins", "Watch an ad for diamonds", "Watch an ad: make speed x2", "Watch an ad: coins x2", "Watch an ad: speed x2");
            // OK first calls the ad manager's RewardPopUp and then sets Close, so the reward is
            // handled before the popup starts to close.
            p._rewardPopUpBtn = Button("RewardOkBtn", p._rewardPopUp[0].transform, _ad, "RewardPopUp").Also(p._rewardPopUp[0], "SetTrigger", "Close");
            // Like the equip button, OK disables itself on press, so one popup grants its reward
            // only once per press.
            p._rewardPopUpBtn.Also(p._rewardPopUpBtn, "set_enabled", false);
            Ani("AdYesBtn", p._rewardPopUp[1].transform, 18, p._rewardPopUp[1]);
            // The No button calls TreasureClickYes with false and then closes the ad offer; the
            // Yes button runs action 18 instead.
            Button("AdNoBtn", p._rewardPopUp[1].transform, _ad, "TreasureClickYes", false).Also(p._rewardPopUp[1], "SetTrigger", "Close");
            // One hidden "VIP x2" badge per reward popup: badge 0 in the plain popup, badge 1 in
            // the ad offer.
            p._vipBuff = Many(2, i => Text("VipBonus" + i, p._rewardPopUp[i].transform, "VIP x2", false).gameObject);

            p._failPopUp = Pop("FailPopUp");
            // Seven failure messages; their order sets the index callers use, so inserting one
            // shifts every later index.
            p._failKind = Kinds(p._failPopUp.transform, "The ad did not finish.", "No internet connection.", "The purchase failed.", "The code is not valid.", "The server did not answer.", "Sign in to use this.", "Premium only.");
            // Two holders: SocialOn starts active and SocialOff starts hidden.
            p._failSocial = new[] { Ui("SocialOn", p._failPopUp.transform), Ui("SocialOff", p._failPopUp.transform, false) };
            Ani("FailCloseBtn", p._failPopUp.transform, 8, p._failPopUp);

            // Built with Popup directly, so it opens on the Caution trigger with a time of 1.5
            // rather than with Pop's arguments, and it gets no close button.
            p._cautionPopUpAni = Popup("CautionPopUp", layer, "Caution", 1.5f);
            // Nine caution messages selected by index; "The boss is coming!" is index 3.
            p._cautionText = Kinds(p._cautionPopUpAni.transform, "Not enough coins.", "Not enough diamonds.", "The tab is full.", "The boss is coming!", "Time is up, the stage starts over.", "This pocket is full.", "The special dungeon has ended.", "No makes stored.", "This warrior is already selected.");

            p._stagePopUp = Pop("StagePopUp");
            Transform stage = p._stagePopUp.transform;
            // Index 0 holds the locked chapter view and index 1 the unlocked one; both start
            // hidden.
            p._unLock = new[] { Ui("ChapterLocked", stage, false), Ui("ChapterUnlocked", stage, false) };
            p._chapterTitleText = Text("ChapterTitle", stage);
            p._chapterTitleImge = Image("ChapterImage", stage);
            p._coinGetRateText = Text("ChapterCoinRate", stage);
            // Best stage, power rate and the start button sit in the unlocked view, so they only
            // show with it.
            p._curChapMaxStageText = Text("ChapterBestStage", p._unLock[1].transform);
            p._powerRateText = Text("ChapterPowerRate", p._unLock[1].transform);
            // Four text slots and three image slots for the locked view's requirements; the two
            // arrays differ in length.
            p._stageLockBoxText = Many(4, i => Text("ChapterNeed" + i, p._unLock[0].transform));
            p._stageUnLockBoxImage = Many(3, i => Image("ChapterNeedImage" + i, p._unLock[0].transform));
            Ani("ChapterStartBtn", p._unLock[1].transform, 9, p._stagePopUp);
            Ani("StageCloseBtn", stage, 8, p._stagePopUp);

            p._specialPopUp = Pop("SpecialPopUp");
            Transform special = p._specialPopUp.transform;
            // Three states, all hidden at first: 0 is the pet-tier notice, 1 the open dungeon with
            // its start button, 2 the closed dungeon with its timer and pass button.
            p._specialBox = new[] { Text("DungeonLocked", special, "Your pet needs tier 5.", false).gameObject, Ui("DungeonOpen", special, false), Ui("DungeonClosed", special, false) };
            Ani("DungeonStartBtn", p._specialBox[1].transform, 16, p._specialPopUp);
            p._specialTimeText = Text("DungeonTime", p._specialBox[2].transform);
            Ani("DungeonPassBtn", p._specialBox[2].transform, 17, p._specialPopUp);
            Ani("SpecialCloseBtn", special, 8, p._specialPopUp);

            // Four buff popups, each with its own timer text at the same index.
            p._buffPopUp = Many(4, i => Pop("BuffPopUp" + i));
            p._buffTimerText = Many(4, i => Text("BuffPopUpTime" + i, p._buffPopUp[i].transform));

            p._offLineRewardPopUp = Pop("OfflinePopUp");
            p._offLineRewardText = Text("OfflineCoins", p._offLineRewardPopUp.transform);
            // Index 0 collects with action 27 and index 1 takes the ad route with action 28; both
            // close the popup.
            p._offLineBtn = new[] { Ani("OfflineCollectBtn", p._offLineRewardPopUp.transform, 27, p._offLineRewardPopUp), Ani("OfflineAdBtn", p._offLineRewardPopUp.transform, 28, p._offLineRewardPopUp) };

            p._reviewPopUp = Pop("ReviewPopUp");
            // Like and Dislike pass no animator, so the review popup stays open after them; the
            // store and close buttons close it.
            Ani("LikeBtn", p._reviewPopUp.transform, 20);
            Ani("DislikeBtn", p._reviewPopUp.transform, 21);
            Ani("ReviewStoreBtn", p._reviewPopUp.transform, 22, p._reviewPopUp);
            Ani("ReviewCloseBtn", p._reviewPopUp.transform, 8, p._reviewPopUp);

            p._firstRewardPopUp = Pop("FirstRewardPopUp");
            Transform first = p._firstRewardPopUp.transform;
            // Index 0 is the first reward, shown at first; indices 1 and 2 are the alarm question
            // and its explanation, both hidden.
            p._alram = new[] { Ui("FirstReward", first), Ui("AlarmAsk", first, false), Text("AlarmExplain", first, "We will tell you when your makes are full.", false).gameObject };
            Ani("FirstRewardBtn", p._alram[0].transform, 23);
            Ani("AlarmOnBtn", p._alram[1].transform, 24, p._firstRewardPopUp);
            Ani("AlarmLaterBtn", p._alram[1].transform, 8, p._firstRewardPopUp);

            p._saveLoadPopUp = Pop("SaveLoadPopUp");
            Transform saveLoad = p._saveLoadPopUp.transform;
            // Index 0 asks to load and index 3 asks to save; the confirm buttons sit inside those
            // two texts, so each shows only with its question.
            p._saveLoadExplain = Kinds(saveLoad, "Load your cloud save? This replaces this device's progress.", "Loaded.", "Saved.", "Save your progress to the cloud?", "Please wait...");
            // Load confirm passes no animator, so the popup stays open and can move on to another
            // message such as "Loaded."; save confirm closes it.
            Ani("LoadConfirmBtn", p._saveLoadExplain[0].transform, 48);
            Ani("SaveConfirmBtn", p._saveLoadExplain[3].transform, 64, p._saveLoadPopUp);
            Ani("SaveLoadCloseBtn", saveLoad, 8, p._saveLoadPopUp);
            // The loading, saving and load notices are plain hidden texts on the layer rather than
            // animated popups.
            p._loadingPopUp = Text("LoadingPopUp", layer, "Loading...", false).gameObject;
            // OnEnableLoading is given the manager, so whatever it does when shown can reach the
            // other popups.
            p._loadingPopUp.AddComponent<OnEnableLoading>()._popUpManager = p;
            p._savePopUp = Text("SavingPopUp", layer, "Saving...", false).gameObject;
            p._loadPopUp = Text("LoadPopUp", layer, "Loading your save...", false).gameObject;

            p._updatePopUp = Pop("UpdatePopUp");
            Ani("UpdateBtn", p._updatePopUp.transform, 54, p._updatePopUp);
            p._crossProPopUp = Pop("CrossProPopUp");
            // This button calls the RenreVia manager's ClickCrossPromotion directly; its close
            // button runs action 53 rather than 8.
            Button("CrossProBtn", p._crossProPopUp.transform, _renrevia, "ClickCrossPromotion");
            Ani("CrossProCloseBtn", p._crossProPopUp.transform, 53, p._crossProPopUp);
            // Same trigger and time as the caution popup, with a fixed message.
            p._copyIdPopUpAni = Popup("CopyIdPopUp", layer, "Caution", 1.5f);
            Text("CopyIdText", p._copyIdPopUpAni.transform, "ID copied.");
            p._couponMailPopUp = Pop("CouponMailPopUp");
            Text("CouponMailText", p._couponMailPopUp.transform, "A mail was sent to your mailbox.");
            Ani("CouponMailCloseBtn", p._couponMailPopUp.transform, 8, p._couponMailPopUp);
            p._buffMailPopUp = Pop("BuffMailPopUp");
            // Index 0 warns that an ad buff is being replaced; index 1 says a diamond buff is
            // running.
            p._buffMailExplain = Kinds(p._buffMailPopUp.transform, "An ad buff is running; this buff replaces it.", "A diamond buff is running.");
            Ani("BuffMailCloseBtn", p._buffMailPopUp.transform, 8, p._buffMailPopUp);

            p._starterPopUp = Pop("StarterPopUp");
            p._starterText = Text("StarterPopUpCoins", p._starterPopUp.transform);
            Ani("StarterPopUpBuyBtn", p._starterPopUp.transform, 30);
            p._shopPopUp = Pop("ShopPopUp");
            // Four shop texts picked by index.
            p._shopPopUpExplain = Kinds(p._shopPopUp.transform, "Diamonds +2300%", "Diamonds +1100%", "Diamonds", "Premium bonus");
            Ani("ShopPopUpBuyBtn", p._shopPopUp.transform, 33);
            p._vipPopUp = Pop("VipPopUp");
            Ani("VipPopUpBuyBtn", p._vipPopUp.transform, 56);
            p._masterPopUp = Pop("MasterPopUp");
            Ani("MasterPopUpBuyBtn", p._masterPopUp.transform, 65);
            p._rankingPopUp = Pop("RankingPopUp");
            p._rankingText = new[] { Text("RankNow", p._rankingPopUp.transform), Text("RankBefore", p._rankingPopUp.transform) };
            p._crackPopUp = Pop("CrackPopUp");
            Text("CrackText", p._crackPopUp.transform, "Your record is under review.");
            // Gives each of these six popups a close button named after the popup, each running
            // action 8 with that popup's animator.
            foreach (Animator a in new[] { p._starterPopUp, p._shopPopUp, p._vipPopUp, p._masterPopUp, p._rankingPopUp, p._crackPopUp }) Ani(a.name + "CloseBtn", a.transform, 8, a);

            p._goblineCautionPopUpAni = Popup("GoblinCautionPopUp", layer, "Caution", 1.5f);
            // Six messages; indices 0 and 4, and 1 and 5, have the same text, so callers can keep
            // separate indices with matching wording.
            p._goblineCautionText = Kinds(p._goblineCautionPopUpAni.transform, "Not enough coins.", "Not enough diamonds.", "Already pressed.", "Sold out today.", "Not enough coins.", "Not enough diamonds.");
            // The goblin popup is built by Goblin, which also stores it in the manager.
            Goblin(Pop("GoblinPopUp"));

            // Lists the popups in one array; the caution and copy-ID popups and the loading texts
            // are not in it.
            p._popUpTotal = new[]
            {
                p._exitPopUp, p._reviewPopUp, p._firstRewardPopUp, p._saveLoadPopUp, p._updatePopUp, p._crossProPopUp, p._failPopUp,
                p._equipPopUp, p._newsPopUp, p._bookPopUp, p._artifactPopUp, p._rewardPopUp[0], p._rewardPopUp[1], p._stagePopUp,
                p._specialPopUp, p._offLineRewardPopUp, p._couponMailPopUp, p._buffMailPopUp, p._starterPopUp, p._shopPopUp,
                p._vipPopUp, p._masterPopUp, p._rankingPopUp, p._goblinePopUp, p._crackPopUp, p._buffPopUp[0], p._buffPopUp[1], p._buffPopUp[2]
            };
        }

        /// <summary>The goblin's shop: a default set of offers and three pack offers by progress.</summary>
        static void Goblin(Animator popUp)
        {
            // Stores the animator first, since the manager's field is the only reference kept to
            // the goblin popup.
            _popUp._goblinePopUp = popUp;
            // Four hidden sets: set 0 holds the six single offers and sets 1 to 3 each hold one
            // pack button.
            _popUp._goblineSet = Many(4, i => Ui("GoblinSet" + i, popUp.transform, false));
            Transform offers = _popUp._goblineSet[0].transform;
            // The offers are rolled while the popup is still closed, so their logic sits on active holders.
            GoblineShop Offer(string name, Transform parent, int buyNum)
            {
                // The shop logic goes on a holder under _logic, and only the UI goes under the
                // popup, so the logic stays active while the popup is hidden.
                GoblineShop g = Obj(name, _logic).AddComponent<GoblineShop>();
                Transform ui = Ui(name + "Offer", parent).transform;
                g._priceText = Text(name + "Price", ui);
                g._itemImage = Image(name + "Image", ui);
                // Each offer's "Bought" mark starts hidden and is its only buy check; the buy
                // button is its only price button.
                g._buyCheck = new[] { Text(name + "Bought", ui, "Bought", false).gameObject };
                Button buy = Ani(name + "Btn", ui, buyNum);
                // The button's BtnAni gets this offer, so offers that share one action number
                // still know which offer was pressed.
                buy.GetComponent<BtnAni>()._goblineShop = g;
                g._priceBtn = new[] { buy.gameObject };
                return g;
            }
            // Action 59 buys the equip pack, 60 is shared by the three diamond items and 61 by the
            // two coin items.
            _ad._goblineItemNum = new[]
            {
                Offer("GoblinEquipPack", offers, 59), Offer("GoblinDiaItem1", offers, 60), Offer("GoblinDiaItem2", offers, 60),
                Offer("GoblinDiaItem3", offers, 60), Offer("GoblinCoinItem1", offers, 61), Offer("GoblinCoinItem2", offers, 61)
            };
            // Looks up the UI holders Offer named name + "Offer"; Find returns null if a name
            // doesn't match.
            _ad._goblineNum1 = new[] { Find(offers, "GoblinEquipPackOffer"), Find(offers, "GoblinDiaItem1Offer") };
            // Action numbers for the three pack buttons, in the order of sets 1 to 3.
            int[] packButtons = { 58, 63, 67 };
            GoblineShop set = Obj("GoblinSetShop", _logic).AddComponent<GoblineShop>();
            set._priceText = Text("GoblinSetPrice", popUp.transform);
            set._itemImage = Image("GoblinSetImage", popUp.transform);
            // The pack shop has no buy mark, so its buy check array is empty rather than null.
            set._buyCheck = new GameObject[0];
            // i runs from 0 to 2, so GoblinPack1Btn goes in set 1 with action 58, up to
            // GoblinPack3Btn in set 3 with action 67.
            set._priceBtn = Many(3, i => Ani("GoblinPack" + (i + 1) + "Btn", _popUp._goblineSet[i + 1].transform, packButtons[i]).gameObject);
            _popUp._goblineShop = set;
            // The shop manager gets the pack shop at index 0 and the equip pack offer at index 1.
            _shop._goblineShop = new[] { set, _ad._goblineItemNum[0] };
            Ani("GoblinCloseBtn", popUp.transform, 8, popUp);
        }

        /// <summary>
        /// Searches only the direct children of parent and returns the first whose name matches;
        /// deeper children are not searched.
        /// </summary>
        static GameObject Find(Transform parent, string name)
        {
            foreach (Transform t in parent)
            {
                if (t.name == name) return t.gameObject;
            }
            return null;
        }
    }
}
