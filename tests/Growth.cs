/*
 * J17, J18, J20-J26: upgrades, artifacts, rewards, ads, buffs, shop, offline coins, offerwall.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test in this class seeds saved values and items, boots a scene, and drives shop,
    /// upgrade, ad and buff screens with text commands. It then checks currencies, component fields
    /// and saved keys, often once more after a quit and reboot.
    /// </summary>
    public class Growth
    {
        [Fact]
        public void J17_CoinUpgradesChargeRaiseApplyAndAreKept()
        {
            using var play = new Play().Saved(("Coin", 1e7), ("Dia", 1e4), ("Lv0", 24)).Boot("Play");
            GameManager gm = play.Get<GameManager>();
            PlayerState player = play.Get<PlayerState>();
            // The LevelBtn price at level 24 is Math.Round(10 * 1.07^24). Here 1.07^24 is about
            // 5.0724, so the price is 50.72, rounded to 51, leaving 9999949 coins.
            play.Do("tap UpgradeBtn", "tap LevelBtn");
            Assert.Equal("25", play.Text("LevelLv"));
            Assert.Equal(1e7 - Math.Round(10 * Math.Pow(1.07, 24)), gm._coin);
            Assert.NotNull(play.Find("LevelBonusBtn"));
            string power = play.Text("PowerText0");
            // Claiming the level bonus must hide its button and change the first power text.
            play.Do("tap LevelBonusBtn");
            Assert.Null(play.Find("LevelBonusBtn"));
            Assert.NotEqual(power, play.Text("PowerText0"));

            string[] buttons = { "AttackSpeedBtn", "MoveSpeedBtn", "CriRateBtn", "CriDmgBtn", "MagicBtn", "MakeTimeBtn", "MakeMaxBtn", "DoubleMakeBtn", "MaxPutBtn", "PetUpgradeBtn" };
            // Each of the ten coin upgrades is tapped once. The asserts below give the value each
            // one must reach after a single level, such as make time 4.95, make count 11 and max
            // put 13.
            foreach (string b in buttons) play.Do("tap " + b);
            Assert.Equal(2f, player._attackSpeedRate[0]);
            Assert.Equal(2f, player._moveSpeedRate[0]);
            Assert.Equal(51, player._criticalRate[0]);
            Assert.Equal(51, player._criticalDamage);
            Assert.Equal(1, play.Get<PlayerHmState>()._upGradeBonus);
            Assert.Equal(4.95f, gm._defaultMakeTime, 3);
            Assert.Equal(11, gm._makeNum);
            Assert.Equal(1, gm._doubleRate);
            Assert.Equal(13, gm._maxPutNum);
            Assert.Equal("13", play.Text("MaxPutText0"));
            Assert.Equal(2, play.Get<EquipPet>()._maxPutPetNum);

            play.Do("quit");
            // After quit and boot, the level, the root, the attack speed and the make and put
            // counts must keep their upgraded values.
            play.Boot("Play");
            Assert.Equal(25, play.Get<WarriorUpgrade_Level>()._curLevel);
            Assert.Equal(1, play.Get<WarriorUpgrade_Level>()._curRoot);
            Assert.Equal(2f, play.Get<PlayerState>()._attackSpeedRate[0]);
            Assert.Equal(11, play.Get<GameManager>()._makeNum);
            Assert.Equal(13, play.Get<GameManager>()._maxPutNum);
        }

        [Fact]
        public void J17_DiamondUpgradesChargeRaiseAndApply()
        {
            using var play = new Play().Saved(("Coin", 1e6), ("Dia", 1e4)).Boot("Play");
            GameManager gm = play.Get<GameManager>();
            play.Do("tap DiaUpgradeBtn");
            string[] buttons = { "LvFastBtn", "GameSpeedBtn", "MakeBonusBtn", "MakeFastRateBtn", "MakeStarBtn", "CombineStarBtn", "BonusStarBtn", "MakeSaveBtn", "InitTier0Btn", "AddCoinBtn" };
            foreach (string b in buttons) play.Do("tap " + b);
            // Nine prices are subtracted, adding up to 2090, so 7910 of the 10000 diamonds must
            // remain after the ten taps.
            Assert.Equal(1e4 - 5 - 2000 - 5 - 10 - 5 - 5 - 5 - 50 - 5, gm._diamond);
            Assert.Equal(10.0, play.Get<PlayerWpState>()._warriorBonus[1]);
            Assert.Equal(15, play.Get<PlayerState>()._masterSpeed);
            Assert.Equal(1, gm._makeBonus);
            Assert.Equal(10, gm._makeFastRateUp);
            Assert.Equal(21, gm._starRate);
            Assert.Equal(21, play.Get<EquipWeapon>()._combineStarRate);
            Assert.Equal(2, play.Get<EquipStar>()._bonusStar[0]);
            Assert.Equal(1, play.Get<EquipWeapon>()._makeSaveRate);
            Assert.Equal(2, play.Get<EquipWeapon>()._defaultTearLevel);
            // InitTier0 raises _defaultTearLevel to 2, so half a second later the board must hold
            // a Sword2 and no Sword1.
            play.Do("wait 0.5");
            Assert.NotNull(play.Find("Sword2"));
            Assert.Null(play.Find("Sword1"));
            Assert.Equal(5, gm._getCoinRate[0]);
        }

        [Fact]
        public void J17_GameSpeedGivesFifteenPercentALevelBeforeAndAfterARestart()
        {
            using var play = new Play().Saved(("Dia", 1e4)).Boot("Play");
            // Three levels at 15 each give _masterSpeed 45, and the value must survive a restart.
            play.Do("tap DiaUpgradeBtn", "tap GameSpeedBtn", "tap GameSpeedBtn", "tap GameSpeedBtn");
            Assert.Equal(45, play.Get<PlayerState>()._masterSpeed);
            play.Do("quit");
            play.Boot("Play");
            Assert.Equal(45, play.Get<PlayerState>()._masterSpeed);
        }

        [Fact]
        public void J17_TooLittleMoneyShowsTheCautionAndChangesNothing()
        {
            using var play = new Play().Saved(("Coin", 5.0), ("Dia", 2.0)).Boot("Play");
            // With 5 coins and 2 diamonds, both purchases must show their caution (kind 0 for
            // coins, kind 1 for diamonds) and leave the level text and both currencies unchanged.
            play.Do("tap UpgradeBtn", "tap AttackSpeedBtn");
            Assert.NotNull(play.Find("CautionPopUpKind0"));
            Assert.Equal("0", play.Text("AttackSpeedLv"));
            play.Do("tap DiaUpgradeBtn", "tap MakeBonusBtn");
            Assert.NotNull(play.Find("CautionPopUpKind1"));
            Assert.Equal(5.0, play.Get<GameManager>()._coin);
            Assert.Equal(2.0, play.Get<GameManager>()._diamond);
        }

        [Fact]
        public void J18_FifteenDiamondsBuyARandomArtifactLevel()
        {
            using var play = new Play().Saved(("Dia", 20.0)).Boot("Play");
            // A purchase costs 15 of the 20 diamonds, and the saved Dia must read 5 right away.
            // Exactly one artifact, at index 3 or above, reaches level 1 and is saved as "Art"
            // plus its _saveNum. The second purchase fails with caution kind 1.
            play.Do("tap ArtifactBtn", "tap ArtifactBuyBtn");
            Assert.Equal(5.0, play.Get<GameManager>()._diamond);
            Assert.Equal(5.0, play.Load<double>("Dia"));
            Artifact_03[] bought = play.Get<ArtifactManager>()._artifacts.Where(a => a._curLevel == 1).ToArray();
            Assert.Single(bought);
            Assert.True(Array.IndexOf(play.Get<ArtifactManager>()._artifacts, bought[0]) >= 3);
            Assert.Equal(bought[0]._name.text, play.Text("ArtifactTitle"));
            Assert.Equal(1, play.Load<int>("Art" + bought[0]._saveNum));
            play.Do("tap ArtifactBuyBtn");
            Assert.NotNull(play.Find("CautionPopUpKind1"));
        }

        [Fact]
        public void J18_WithEveryArtifactInReachAtMaxAPurchaseTakesNothing()
        {
            using var play = new Play().Saved().Boot("Play");
            // The first boot only reads the artifact list. The second boot seeds every artifact
            // from index 3 onward at its _maxLevel. With these the price reads Max and a purchase
            // leaves the 20 diamonds untouched.
            var max = play.Get<ArtifactManager>()._artifacts.Skip(3).Select(a => ("Art" + a._saveNum, (object)a._maxLevel));
            play.Saved(max.Append(("Dia", 20.0)).Append(("Coin", 1e6)).Append(("Lv0", 24)).ToArray()).Boot("Play");
            play.Do("tap ArtifactBtn", "tap ArtifactBuyBtn");
            Assert.Equal(20.0, play.Get<GameManager>()._diamond);
            Assert.Equal("Max", play.Text("ArtifactPrice"));

            // Raising the warrior to level 25, paid in coins, must bring the price back to 15, and
            // the next purchase then takes 15 diamonds.
            play.Do("tap UpgradeBtn", "tap LevelBtn", "tap ArtifactBtn", "tap ArtifactBuyBtn");
            Assert.Equal(5.0, play.Get<GameManager>()._diamond);
            Assert.Equal("15", play.Text("ArtifactPrice"));
        }

        [Fact]
        public void J18_EachArtifactAppliesAndAllAtMaxShowMax()
        {
            // Art0 to Art18 all start at level 2. The asserts list what each one must then
            // contribute, for example 17 s of crazy time and a lightning rate of 52.
            var tags = Enumerable.Range(0, 19).Select(i => ("Art" + i, (object)2)).ToArray();
            using var play = new Play().Saved(tags).Boot("Play");
            PlayerState p = play.Get<PlayerState>();
            GameManager gm = play.Get<GameManager>();
            Generator g = play.Get<Generator>();
            Assert.Equal(2, g._crazyModeRate);
            Assert.Equal(17f, p._crazyModeTime);
            Assert.Equal(20, p._crazyModeDmgRate);
            Assert.Equal(20.0, play.Get<EquipWeapon>().GetComponent<PlayerWpState>()._artifactBonus[0]);
            // Some bonuses land on the PlayerWpState of the shield and hammer objects found by
            // name, not on the one beside EquipWeapon.
            Assert.Equal(20.0, play.Find("EquipShield").GetComponent<PlayerWpState>()._artifactBonus[1]);
            Assert.True(play.Find("EquipShield").GetComponent<PlayerWpState>()._artifact);
            Assert.Equal(20.0, play.Get<EquipWeapon>().GetComponent<PlayerWpState>()._artifactBonus[2]);
            Assert.Equal(10.0, play.Find("EquipHammer").GetComponent<PlayerWpState>()._artifactBonus[1]);
            Assert.Equal(10f, g._artifactBonus);
            Assert.Equal(2f, p._attackSpeedRate[1]);
            Assert.Equal(10, gm._getCoinRate[1]);
            Assert.Equal(2f, p._moveSpeedRate[1]);
            Assert.Equal(10, p._criticalRate[1]);
            Assert.Equal(2, p._doubleAttackRate);
            Assert.Equal(2, play.Get<EquipStar>()._bonusStar[1]);
            Assert.Equal(new[] { 20, 10 }, gm._makeFastRateArt);
            Assert.Equal(52, p._lightningRate);
            Assert.Equal(2f, gm._artifactSpeed);
            Assert.Equal(64.8f, gm._anvilSkillTime, 3);

            // With every artifact at its max level, the shared price text must read Max and its
            // button must be disabled.
            var max = play.Get<ArtifactManager>()._artifacts.Select(a => ("Art" + a._saveNum, (object)a._maxLevel)).ToArray();
            play.Saved(max).Boot("Play");
            Assert.Equal("Max", play.Get<ArtifactManager>()._priceText.text);
            Assert.False(play.Get<ArtifactManager>()._priceBtn.enabled);
        }


        /// <summary>Makes the stork or the goblin cross now, as the ad timer does each minute.</summary>
        static void Cross(Play play, int creature)
        {
            // As the tests use it, index 0 is the stork and index 1 the goblin.
            GameObject go = play.Get<AdManager>()._stork[creature];
            go.transform.position = new Vector3(6, 6, -1);
            go.SetActive(true);
        }

        [Fact]
        public void J20_ACreatureCrossesEachMinuteAndTheStorkRewards()
        {
            // With seed 3, no creature may be out at 59 s, one must be out by 61 s, and it must be
            // gone again by 71 s.
            using var play = new Play().Saved(("Coin", 0.0)).Boot("Play", seed: 3);
            play.Do("wait 59");
            Assert.Null(play.Find("Stork") ?? play.Find("Goblin"));
            play.Do("wait 2");
            Assert.NotNull(play.Find("Stork") ?? play.Find("Goblin"));
            play.Do("wait 10");
            Assert.Null(play.Find("Stork") ?? play.Find("Goblin"));

            GameManager gm = play.Get<GameManager>();
            // The loop tries up to 20 times: it declines any ad offer, sends the stork across and
            // taps it, until a RewardPopUp appears. Coins and diamonds are read before OK, so the
            // reward must raise one of them.
            for (int i = 0; i < 20 && play.Find("RewardPopUp") == null; i++)
            {
                play.Do("tap AdNoBtn", "wait 0.5");
                Cross(play, 0);
                play.Do("tap Stork");
            }
            double coins = gm._coin, diamonds = gm._diamond;
            play.Do("tap RewardOkBtn", "wait 1");
            Assert.True(gm._coin > coins || gm._diamond > diamonds);
        }

        [Fact]
        public void J20_EnoughStorkVisitsBringAShopOffer()
        {
            // A stork left to cross untapped raises the saved StC from 59 to 60. Tapping the next
            // one must open StarterPopUp and reset StC to 0.
            using var play = new Play().Saved(("StC", 59)).Boot("Play");
            Cross(play, 0);
            play.Do("wait 70");
            Assert.Equal(60, play.Load<int>("StC"));
            Cross(play, 0);
            play.Do("tap Stork");
            Assert.NotNull(play.Find("StarterPopUp"));
            Assert.Equal(0, play.Load<int>("StC"));
        }

        [Fact]
        public void J20_TheGoblinOpensHisShopByProgress()
        {
            using var play = new Play().Saved().Boot("Play");
            // From fresh progress the goblin must offer set 1 with its first pack button.
            Cross(play, 1);
            play.Do("tap Goblin");
            Assert.NotNull(play.Find("GoblinSet1"));
            Assert.NotNull(play.Find("GoblinPack1Btn"));
        }

        [Fact]
        public void J21_GoblinBagsBoughtLandInTheirTabAndGiveTheirTier()
        {
            // With MsBuy set and tier 12 in all four tabs the goblin shows set 0. A coin item that
            // 1 coin cannot pay for raises the goblin's caution kind 0, while the diamond item is
            // bought and marked.
            using var play = new Play().Saved(("MsBuy", true), ("Dia", 1000.0), ("Coin", 1.0)).Items(0, 12).Items(1, 12).Items(2, 12).Items(3, 12).Boot("Play");
            Cross(play, 1);
            play.Do("tap Goblin");
            Assert.NotNull(play.Find("GoblinSet0"));
            play.Do("tap GoblinCoinItem1Btn");
            Assert.NotNull(play.Find("GoblinCautionPopUpKind0"));
            play.Do("tap GoblinDiaItem2Btn");
            Assert.True(play.Get<GameManager>()._diamond < 1000);
            Assert.NotNull(play.Find("GoblinDiaItem2Bought"));

            string[] tabs = { "Sword", "Shield", "Hammer", "Pet" };
            // The bag lands in one of the four tabs. The test finds the first tab holding a bag
            // and reads its tier from MouseEventGobline._tearLevel, which must lie between 1 and
            // 12.
            int type = Enumerable.Range(0, 4).First(t => play.Count(tabs[t] + "Tab", "GoblinBag") > 0);
            int tier = play.Find(tabs[type] + "Tab").transform.Cast<Transform>().First(t => t.name == "GoblinBag" && t.gameObject.activeSelf).GetComponent<MouseEventGobline>()._tearLevel;
            Assert.InRange(tier, 1, 12);
            play.Do("tap " + tabs[type] + "TabBtn", "tap GoblinBag", "wait 0.5");
            Assert.Equal(0, play.Count(tabs[type] + "Tab", "GoblinBag"));
            // Opening the bag removes it and adds an item of that tier. Each tab was seeded with
            // tier 12, so a tier-12 bag makes that count two.
            Assert.Equal(tier == 12 ? 2 : 1, play.Count(tabs[type] + "Tab", tabs[type] + tier));
        }

        static void AdOffer(Play play)
        {
            // Each of up to 30 rounds closes the last reward, sends the stork across and taps it,
            // stopping once AdOfferPopUp is shown.
            for (int i = 0; i < 30 && play.Find("AdOfferPopUp") == null; i++)
            {
                play.Do("tap RewardOkBtn", "wait 0.5");
                Cross(play, 0);
                play.Do("tap Stork");
            }
        }

        [Fact]
        public void J22_AnAcceptedAdOfferGrantsItsReward()
        {
            using var play = new Play().Saved().Boot("Play", seed: 5);
            AdManager ad = play.Get<AdManager>();
            AdOffer(play);
            // The offer's kind and amount are captured before accepting. Afterwards the state must
            // be Null and AdVC 1. The three x2 kinds must set their rate to 100, AdCoin must add
            // its amount to coins, and every other kind must add it to diamonds.
            AdManager.RewardState state = ad._curState;
            double reward = ad._curReward;
            GameManager gm = play.Get<GameManager>();
            double coins = gm._coin, diamonds = gm._diamond;
            play.Do("tap AdYesBtn", "wait 0.5");
            Assert.Equal(AdManager.RewardState.Null, ad._curState);
            Assert.Equal(1, play.Load<int>("AdVC"));
            switch (state)
            {
                case AdManager.RewardState.MakeX2: Assert.Equal(100, gm._rewardSpeed); break;
                case AdManager.RewardState.CoinX2: Assert.Equal(100, gm._rewardCoin); break;
                case AdManager.RewardState.SpeedX2: Assert.Equal(100, play.Get<PlayerState>()._rewardSpeed); break;
                case AdManager.RewardState.AdCoin: Assert.Equal(coins + reward, gm._coin); break;
                default: Assert.Equal(diamonds + reward, gm._diamond); break;
            }

            play.Do("wait 1");
            AdOffer(play);
            // With the network off, accepting must show FailPopUpKind1, keep the offer pending and
            // leave AdVC at 1.
            play.Do("net off", "tap AdYesBtn", "wait 0.5");
            Assert.NotNull(play.Find("FailPopUpKind1"));
            Assert.NotEqual(AdManager.RewardState.Null, ad._curState);
            Assert.Equal(1, play.Load<int>("AdVC"));
        }

        [Fact]
        public void J22_NonPayersGetInterstitialsOnCountedClicks()
        {
            // At CMS0 60 without Pay, ten map taps must show at least one interstitial. After
            // rebooting with Pay set, none may be shown.
            using var play = new Play().Saved(("CMS0", 60)).Boot("Play");
            for (int i = 0; i < 10; i++) play.Do("tap MapBtn", "wait 0.2");
            Assert.True(GoogleMobileAds.Api.InterstitialAd.ShownCount > 0);

            play.Saved(("Pay", true)).Boot("Play");
            for (int i = 0; i < 10; i++) play.Do("tap MapBtn", "wait 0.2");
            Assert.Equal(0, GoogleMobileAds.Api.InterstitialAd.ShownCount);
        }

        [Fact]
        public void J24_CoinPacksForDiamondsAndTheStoreAnswersUnpaid()
        {
            using var play = new Play().Saved(("Dia", 100.0)).Boot("Play");
            GameManager gm = play.Get<GameManager>();
            play.Do("wait 0.5", "tap ShopBtn");
            string coins = play.Text("CoinPackCoins0");
            // Coin pack 0 costs 30 of the 100 diamonds, and the coin text must then equal the
            // amount the pack advertised. The price text of item 1 must read $1.99.
            play.Do("tap CoinPackBtn0", "wait 1");
            Assert.Equal(70.0, gm._diamond);
            Assert.Equal(coins, play.Text("CoinText"));
            Assert.Equal("$1.99", play.Text("PriceText1"));

            // An unpaid store purchase must show FailPopUpKind2 and leave the diamonds at 70.
            play.Do("tap Gem200Btn", "wait 0.5");
            Assert.NotNull(play.Find("FailPopUpKind2"));
            Assert.Equal(70.0, gm._diamond);
        }

        [Fact]
        public void J24_APaidReceiptIsVerifiedAndGranted()
        {
            using var play = new Play().Saved(("Dia", 0.0)).Boot("Play");
            // TestPaid is a static flag on UnityPurchasing that this test sets to true before the
            // store buttons are tapped.
            UnityEngine.Purchasing.UnityPurchasing.TestPaid = true;
            play.Do("wait 0.5", "tap ShopBtn", "tap Gem200Btn", "wait 1.5");
            // The 200-gem pack must grant 200 diamonds and save Pay. The starter pack then adds
            // 1000, for 1200, and also sets _starterSpeed to 15, gives coins and saves SpBuy.
            Assert.Equal(200.0, play.Get<GameManager>()._diamond);
            Assert.True(play.Load<bool>("Pay"));
            play.Do("tap ShopBtn", "tap StarterBtn", "wait 1.5");
            Assert.Equal(1200.0, play.Get<GameManager>()._diamond);
            Assert.Equal(15, play.Get<PlayerState>()._starterSpeed);
            Assert.True(play.Get<GameManager>()._coin > 0);
            Assert.True(play.Load<bool>("SpBuy"));
        }

        [Fact]
        public void J24_ADiscountNearABuffsEnd()
        {
            using var play = new Play().Saved(("Dia", 200.0)).Boot("Play");
            play.Do("tap ShopBtn", "tap ShopCoinBuffBtn", "tap BackBtn");
            BuffOnOff icon = play.Find("ShopCoinBuffIcon").GetComponent<BuffOnOff>();
            // After the coin buff (100 of the 200 diamonds) is bought, its time is set to 181 s,
            // and 3.5 s later BuffPopUp1 must offer the discount. Buying it costs 50, leaving 50,
            // and adds 3600 s to the remaining time, which lands between 3776 and 3779.
            icon._remainTime = 181;
            play.Do("wait 3.5");
            Assert.NotNull(play.Find("BuffPopUp1"));
            play.Do("tap CoinDiscountBuyBtn");
            Assert.Equal(50.0, play.Get<GameManager>()._diamond);
            Assert.InRange(icon._remainTime, 3600 + 176, 3600 + 179);
        }

        [Fact]
        public void J25_TimeAwayShowsOfflineCoinsToCollectOrDouble()
        {
            // ET two hours back means 120 minutes away. The expected payout is Math.Round(120 * 30
            // * 0.15 * 3) = 1620 coins, shown as "X " plus its ChangeBigNumber text. Collecting
            // grants 1620.
            using var play = new Play().Saved(("Coin", 0.0), ("ET", DateTime.Now.AddHours(-2).ToString())).Boot("Play");
            play.Do("wait 1", "tap NewsCloseBtn", "wait 1.2");
            string shown = play.Text("OfflineCoins");
            double offline = Math.Round(120 * 30 * 0.15 * 3);
            Assert.Equal("X " + play.Get<BigNumber>().ChangeBigNumber(offline), shown);
            play.Do("tap OfflineCollectBtn", "wait 1");
            Assert.Equal(offline, play.Get<GameManager>()._coin);

            // The second boot takes the ad button instead, which must grant 2 * 1620 = 3240.
            play.Save("Coin", 0.0).Save("ET", DateTime.Now.AddHours(-2).ToString()).Boot("Play");
            play.Do("wait 1", "tap NewsCloseBtn", "wait 1.2", "tap OfflineAdBtn", "wait 1");
            Assert.Equal(2 * offline, play.Get<GameManager>()._coin);
        }

        [Fact]
        public void J26_OfferwallCurrencyBecomesDiamondsOnce()
        {
            int balance = 0;
            // The server callback puts 25 in tapjoy_balance, which the offerwall turns into
            // diamonds: 5 + 25 = 30. The server balance must then read 0, a second tap adds
            // nothing, and with the network off the tap shows FailPopUpKind1.
            using var play = new Play().Saved(("Dia", 5.0)).Server(j => j["tapjoy_balance"] = 25).Boot("Play");
            play.Do("wait 0.5", "tap ShopBtn", "tap OfferwallBtn", "wait 1");
            Assert.Equal(30.0, play.Get<GameManager>()._diamond);
            play.Server(j => balance = (int)j["tapjoy_balance"]);
            Assert.Equal(0, balance);
            play.Do("tap OfferwallBtn", "wait 1");
            Assert.Equal(30.0, play.Get<GameManager>()._diamond);
            play.Do("net off", "tap OfferwallBtn");
            Assert.NotNull(play.Find("FailPopUpKind1"));

            play.Do("quit");
            // A boot into Tutorial with the network off until after NextBtn and 5.5 s must make
            // the first offerwall tap fail with FailPopUpKind4. After closing it, the retry adds
            // the new 10 to the 30 kept through quit, for 40.
            play.Server(j => j["tapjoy_balance"] = 10).Boot("Tutorial");
            play.Do("net off", "tap NextBtn", "wait 5.5", "net on", "tap ShopBtn", "tap OfferwallBtn", "wait 1");
            Assert.NotNull(play.Find("FailPopUpKind4"));
            play.Do("tap FailCloseBtn", "tap OfferwallBtn", "wait 1");
            Assert.Equal(40.0, play.Get<GameManager>()._diamond);
        }

        [Fact]
        public void J23_BuffsCountDownSurviveARestartAndAPauseAndEndCleanly()
        {
            using var play = new Play().Saved(("Dia", 500.0)).Boot("Play");
            // The coin buff costs 100 of the 500 diamonds and sets _rewardCoin to 200. After 10 s,
            // 3588 to 3591 of its 3600 seconds remain.
            play.Do("tap ShopBtn", "tap ShopCoinBuffBtn", "wait 10");
            Assert.Equal(200, play.Get<GameManager>()._rewardCoin);
            Assert.Equal(400.0, play.Get<GameManager>()._diamond);
            BuffOnOff icon = play.Find("ShopCoinBuffIcon").GetComponent<BuffOnOff>();
            Assert.InRange(icon._remainTime, 3588, 3591);

            play.Do("pause");
            // ET is set 600 s back while paused, and resume must take those 600 s off, leaving
            // 2988 to 2991. A quit plus another 600 s before the boot must leave 2386 to 2391 with
            // the bonus still 200.
            play.Save("ET", DateTime.Now.AddSeconds(-600).ToString());
            play.Do("resume");
            Assert.InRange(icon._remainTime, 2988, 2991);
            play.Do("quit");
            play.Save("ET", DateTime.Now.AddSeconds(-600).ToString()).Boot("Play");
            icon = play.Find("ShopCoinBuffIcon").GetComponent<BuffOnOff>();
            Assert.InRange(icon._remainTime, 2386, 2391);
            Assert.Equal(200, play.Get<GameManager>()._rewardCoin);

            // Forcing 2 s left and waiting 4 must end the buff: _rewardCoin 0, the icon removed
            // and the BuffShop1 key deleted.
            icon._remainTime = 2;
            play.Do("wait 4");
            Assert.Equal(0, play.Get<GameManager>()._rewardCoin);
            Assert.Null(play.Find("ShopCoinBuffIcon"));
            Assert.False(play.Has("BuffShop1"));
        }

        [Fact]
        public void J23_ABuffEndsCleanlyInTheFirstSessionAndStaysEnded()
        {
            using var play = new Play().Saved(("Dia", 500.0)).Boot("Play");
            // The make buff sets _rewardSpeed to 200 and must be saved as BuffShop0 after a pause
            // and resume. Ending it before quit must clear both, and a fresh boot must not bring
            // it back.
            play.Do("tap ShopBtn", "tap ShopMakeBuffBtn", "wait 1", "pause", "resume");
            Assert.Equal(200, play.Get<GameManager>()._rewardSpeed);
            Assert.True(play.Has("BuffShop0"));
            play.Find("ShopMakeBuffIcon").GetComponent<BuffOnOff>()._remainTime = 2;
            play.Do("wait 4", "quit");
            Assert.Equal(0, play.Get<GameManager>()._rewardSpeed);
            Assert.False(play.Has("BuffShop0"));
            play.Boot("Play");
            Assert.Equal(0, play.Get<GameManager>()._rewardSpeed);
        }
    }
}
