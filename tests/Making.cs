/*
 * J06-J12: making and merging.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test boots the Play scene from a save built by the Play helper, drives it with the
    /// helper's text commands (tap, drag, wait), and checks scene objects, component fields and
    /// saved tags. Disposing the helper quits the game and fails the test if the game logged any
    /// error.
    /// </summary>
    public class Making
    {
        [Fact]
        public void J06_FirstPlayGuideLocksButtonsUntilTierTwo()
        {
            // Saved marks the first-play guide as done, so removing PFir restarts the guide while
            // the rest of the returning-player save stays in place.
            using var play = new Play().Saved().Unsave("PFir").Boot("Play");
            // While the guide runs, the make button's Button component is expected to be disabled,
            // with one make stored.
            Assert.False(play.Find("MakeBtn").GetComponent<Button>().enabled);
            Assert.Equal("1", play.Text("MakeNumText"));
            // The 1.6 s wait lets the guided make finish. The stored count is then expected to
            // drop from 1 to 0, and the guiding hand to appear.
            play.Do("tap MakeFirstBtn", "wait 1.6");
            Assert.Equal("0", play.Text("MakeNumText"));
            Assert.NotNull(play.Find("Hand"));
            // The "#2" suffix names the second object called Sword1, so this drags one tier-1
            // sword onto the other to merge them into tier 2.
            play.Do("drag Sword1 Sword1#2", "wait 0.5");
            Assert.NotNull(play.Find("Sword2"));
            // The merge is expected to end the guide: PFir is saved true, the hand is gone and the
            // make button is enabled again.
            Assert.True(play.Load<bool>("PFir"));
            Assert.Null(play.Find("Hand"));
            Assert.True(play.Find("MakeBtn").GetComponent<Button>().enabled);
        }

        [Fact]
        public void J07_MakeUsesAStoredMakeAndRefillsAtTheMakeInterval()
        {
            // MkN seeds two stored makes. The coin balance pays for the make-time upgrade tapped
            // further down.
            using var play = new Play().Saved(("MkN", 2), ("Coin", 100.0)).Boot("Play");
            play.Do("tap MakeBtn", "wait 0.6");
            // Count without a name counts active children tagged Equip. The save has no Items call
            // and the field still holds one item, as the refusal test below also shows, so one
            // make gives 2.
            Assert.Equal(2, play.Count("SwordTab"));
            Assert.Equal("1", play.Text("MakeNumText"));
            Assert.Equal("2", play.Text("PutNumText0"));
            // A 4.5 s wait is expected to refill one stored make, taking the count from 1 back to
            // 2.
            play.Do("wait 4.5");
            Assert.Equal("2", play.Text("MakeNumText"));

            play.Do("tap UpgradeBtn", "tap MakeTimeBtn");
            // One make-time upgrade is expected to set the interval to 4.95 s, compared to three
            // decimal places.
            Assert.Equal(4.95f, play.Get<GameManager>()._makeTime, 3);
            // The first child of Buffs carries the make-double booster. MailUpgrade(1) is expected
            // to halve the interval: 4.95 / 2 = 2.475.
            play.Find("Buffs").transform.GetChild(0).GetComponent<Ad_MakeDouble>().MailUpgrade(1);
            Assert.Equal(2.475f, play.Get<GameManager>()._makeTime, 3);
        }

        [Fact]
        public void J07_NoStoredMakeOrAFullTabRefuses()
        {
            // With zero stored makes the make is refused with caution kind 7, and the tab keeps
            // its single item.
            using var play = new Play().Saved(("MkN", 0)).Boot("Play");
            play.Do("tap MakeBtn");
            Assert.NotNull(play.Find("CautionPopUpKind7"));
            Assert.Equal(1, play.Count("SwordTab"));

            // The same Play is re-saved and rebooted with five makes and twelve tier-1 swords,
            // which fill the tab. Items also saves MMTLv0 as 1, the highest of these tiers.
            play.Saved(("MkN", 5)).Items(0, Enumerable.Repeat(1, 12).ToArray()).Boot("Play");
            play.Do("tap MakeBtn", "wait 0.6");
            // A full tab is expected to refuse with caution kind 2, without spending a make or
            // adding an item.
            Assert.NotNull(play.Find("CautionPopUpKind2"));
            Assert.Equal("5", play.Text("MakeNumText"));
            Assert.Equal(12, play.Count("SwordTab"));
        }

        [Fact]
        public void J08_MergeGivesTheNextTierAndANewBestOpensTheEquipPopUp()
        {
            // Items saves tiers 3, 3 and 2, so MMTLv0 becomes 3. The power text is captured now so
            // it can be compared after equipping.
            using var play = new Play().Saved().Items(0, 3, 3, 2).Boot("Play");
            string power = play.Text("PowerText0");
            // Tiers that differ don't merge, so Sword2 must still be on the field.
            play.Do("drag Sword3 Sword2");
            Assert.NotNull(play.Find("Sword2"));
            // Merging two tier-3 swords gives tier 4. Tier 4 is above the saved best of 3, so the
            // equip pop-up opens titled for it.
            play.Do("drag Sword3 Sword3#2", "wait 0.5");
            Assert.NotNull(play.Find("Sword4"));
            Assert.Equal("Sword 4", play.Text("EquipTitle"));
            // _rewardState is indexed from zero, so index 3 is tier 4. The book test shows this 1
            // turning into 2 once the reward is claimed.
            Assert.Equal(1, play.Get<WeaponBook>()._rewardState[3]);
            Assert.Equal(4, play.Load<int>("MMTLv0"));

            // Equipping is expected to close the pop-up, put the tier-4 sprite on the gear and
            // change the shown power.
            play.Do("tap EquipBtn", "wait 1.5");
            Assert.Null(play.Find("EquipPopUp"));
            Assert.Equal("Sword 4", play.Find("SwordGear").GetComponent<SpriteRenderer>().sprite.name);
            Assert.NotEqual(power, play.Text("PowerText0"));
        }

        [Fact]
        public void J08_MergeRules_MakeSaveAndFastMake()
        {
            // Up23 is saved at level 200. The tier-9 item sets the saved best to 9, above any tier
            // these merges can make.
            using var play = new Play().Saved(("Up23", 200)).Items(0, 2, 2, 9).Boot("Play");
            // At this Up23 level, merging two tier-2 swords is expected to keep one Sword2 next to
            // the new Sword3.
            play.Do("drag Sword2 Sword2#2", "wait 0.5");
            Assert.NotNull(play.Find("Sword2"));
            Assert.NotNull(play.Find("Sword3"));

            // The reboot drops Up23 and lays out the same three items again.
            play.Unsave("Up23").Items(0, 2, 2, 9).Boot("Play");
            // The rate is changed after boot because booting reloads GameManager. With it raised,
            // the same merge is expected to give Sword5 and use up both tier-2 swords.
            play.Get<GameManager>()._makeFastRateArt[1] = 2000;
            play.Do("drag Sword2 Sword2#2", "wait 0.5");
            Assert.NotNull(play.Find("Sword5"));
            Assert.Null(play.Find("Sword2"));
        }

        [Fact]
        public void J09_TabsAndPockets()
        {
            // Up9 at 30 is expected to show Bag1. The two Items calls fill the sword tab (type 0)
            // and the shield tab (type 1).
            using var play = new Play().Saved(("Up9", 30)).Items(0, 1, 2).Items(1, 5).Boot("Play");
            Assert.NotNull(play.Find("Bag1"));
            // Switching tabs is expected to show the shield and hide the swords.
            play.Do("tap ShieldTabBtn");
            Assert.NotNull(play.Find("Shield5"));
            Assert.Null(play.Find("Sword1"));
            // A pocketed item is not destroyed. It is parked off screen (x below -8), so Find
            // still returns it.
            play.Do("tap SwordTabBtn", "drag Sword2 Bag1");
            Vector3 away = play.Find("Sword2").transform.position;
            Assert.True(away.x < -8);
            // Tapping the bag is expected to bring Sword2 back into view and send Sword1 off
            // screen in its place.
            play.Do("tap Bag1");
            Assert.True(play.Find("Sword2").transform.position.x > -4);
            Assert.True(play.Find("Sword1").transform.position.x < -8);
        }

        [Fact]
        public void J09_AFullPocketRefuses()
        {
            // The field holds 33 tier-1 swords plus one tier-2 sword, 34 in all, with Up9 at 40.
            using var play = new Play().Saved(("Up9", 40)).Items(0, Enumerable.Repeat(1, 33).Append(2).ToArray()).Boot("Play");
            Vector3 before = play.Find("Sword2").transform.position;
            play.Do("drag Sword2 Bag0");
            Assert.NotNull(play.Find("CautionPopUpKind5"));
            // A refused drop must return Sword2 to exactly its starting position.
            Assert.Equal(before, play.Find("Sword2").transform.position);
        }

        [Fact]
        public void J10_AutoMakeAndCombineRunOnTheirTimersAndStopWithTheSwitch()
        {
            // Up15 and Up16 at level 1 switch on the two timed helpers. The two tier-3 swords give
            // the combine something to merge.
            using var play = new Play().Saved(("Up15", 1), ("Up16", 1)).Items(0, 3, 3).Boot("Play");
            // Within 2.5 s the tier-3 pair is expected to become Sword4, and one Sword1 to have
            // been made.
            play.Do("wait 2.5");
            Assert.NotNull(play.Find("Sword4"));
            Assert.NotNull(play.Find("Sword1"));
            // A further 30.5 s is expected to make exactly one more Sword1.
            play.Do("wait 30.5");
            Assert.Equal(2, play.Count("SwordTab", "Sword1"));

            // The switch is expected to save Up15Auto as false. After 31 s, longer than the wait
            // that made the second Sword1, no Sword1 is expected on the field.
            play.Do("tap AutoMakeModeSwitch", "wait 31");
            Assert.False(play.Load<bool>("Up15Auto"));
            Assert.Equal(0, play.Count("SwordTab", "Sword1"));
        }

        [Fact]
        public void J10_TimersKeepTheirTimeOverARestart()
        {
            using var play = new Play().Saved(("Up15", 1)).Boot("Play");
            // Quitting after 10 s is expected to save the remaining time as Up15RT.
            play.Do("wait 10", "quit");
            float saved = play.Load<float>("Up15RT");
            // With 10 s already run, the remaining time is expected to be between 20 and 22 s.
            Assert.InRange(saved, 20, 22);
            play.Boot("Play");
            // After the reboot, the timer is expected to resume from the saved value, losing at
            // most 2 s during boot.
            Assert.InRange(play.Find("AutoMakeTimer").GetComponent<AutoMakeOnOff>()._remainTime, saved - 2, saved);
        }

        [Fact]
        public void J11_SpeedMakeStarMakesTwentyStarsAndTwoStarsGiveAnItem()
        {
            // 60 diamonds pay for one booster and leave 10. The tier-6 sword is already on the
            // field before any stars arrive.
            using var play = new Play().Saved(("Dia", 60.0)).Items(0, 6).Boot("Play");
            play.Do("tap DiaUpgradeBtn", "tap SpeedMakeStarBtn", "wait 3");
            Assert.Equal(10.0, play.Get<GameManager>()._diamond);
            // Count with a name counts active children with that exact name, here the twenty
            // stars.
            Assert.Equal(20, play.Count("SwordTab", "Star"));
            Assert.True(play.Get<WarriorUpgrade_SpeedMakeStar>()._lockBtn.activeSelf);

            play.Do("drag Star Star#2", "wait 0.5");
            // The new item is the first Equip-tagged child that is neither a star nor the starting
            // Sword6.
            Transform made = play.Find("SwordTab").transform.Cast<Transform>().First(t => t.name != "Star" && t.name != "Sword6" && t.CompareTag("Equip"));
            // Substring(5) drops the five letters "Sword", so "Sword3" gives 3. Only tiers 1 to 7
            // are accepted.
            int tier = int.Parse(made.name.Substring(5));
            Assert.InRange(tier, 1, 7);
            Assert.Equal("2", play.Text("PutNumText0"));
        }

        [Fact]
        public void J11_TheLockRefusesASecondBoosterUntilItsHourEnds()
        {
            using var play = new Play().Saved(("Dia", 200.0)).Boot("Play");
            // One purchase takes 200 to 150. The panel is reopened so the second tap reaches the
            // locked button.
            play.Do("tap DiaUpgradeBtn", "tap SpeedMakeStarBtn", "wait 1", "tap DiaUpgradeBtn");
            // Do returns the text the game printed for the commands, which is expected to report
            // the lock.
            Assert.Contains("SpeedMakeStarBtn is locked", play.Do("tap SpeedMakeStarBtn"));
            Assert.Equal(150.0, play.Get<GameManager>()._diamond);
            play.Do("pause");
            // ET is moved back an hour while the game is paused, so resuming reads an hour away
            // and the lock is expected to end, letting a second purchase take 150 to 100.
            play.Save("ET", DateTime.Now.AddSeconds(-3600).ToString());
            play.Do("resume", "tap SpeedMakeStarBtn");
            Assert.Equal(100.0, play.Get<GameManager>()._diamond);
        }

        [Fact]
        public void J11_MakeAndCombineStarChances()
        {
            using var play = new Play().Saved(("MkN", 5)).Items(0, 2, 2).Boot("Play");
            // Both star rates are raised after boot because booting reloads these components. The
            // test then expects the make and the merge to each give one star.
            play.Get<GameManager>()._starRate = 1000;
            play.Get<EquipWeapon>()._combineStarRate = 1000;
            play.Do("tap MakeBtn", "wait 0.6", "drag Sword2 Sword2#2", "wait 0.6");
            Assert.Equal(2, play.Count("SwordTab", "Star"));
        }

        [Fact]
        public void J12_PetTabItemsPlaceMatchingPetsThatAttack()
        {
            // Items(3, ...) lays out three tiers in the pet tab. With Up10 at 2, only the tier-3
            // and tier-2 fighters are expected to be active, in that child order.
            using var play = new Play().Saved(("Up10", 2)).Items(3, 3, 2, 1).Boot("Play");
            string[] pets = play.Find("Pets").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
            Assert.Equal(new[] { "PetFighter3", "PetFighter2" }, pets);
            Pet pet = play.Find("PetFighter3").GetComponent<Pet>();
            // Within 8 s the pet is expected to have a monster-damage target, and the player's
            // bonus to be above zero.
            play.Do("wait 8");
            Assert.NotNull(pet._monsterDamage);
            Assert.True(play.Get<PlayerPtState>()._bonus > 0);
            // Slot 2 of _textPos is where pet damage text appears.
            Vector3 petText = play.Get<ParentComponent>()._textPos[2].position;
            bool hit = false;
            // The loop polls up to 60 × 0.1 s = 6 s and stops early at the first active DmgText
            // within 0.5 units of that slot.
            for (int i = 0; i < 60 && !hit; i++)
            {
                play.Do("wait 0.1");
                hit = UnityEngine.Engine.AllObjects().Any(g => g.name == "DmgText" && g.activeInHierarchy && Vector2.Distance(g.transform.position, petText) < 0.5f);
            }
            Assert.True(hit);
        }
    }
}
