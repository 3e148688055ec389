/*
 * J13-J16, J19: battle, chapters, the special dungeon, skills, warriors.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a fresh Play from Saved and Items calls, boots a scene, drives it with text
    /// commands such as tap, drag, wait and quit, and then asserts on live components, on displayed
    /// texts and on values read back with Load. Some tests boot the same instance again to check
    /// what a restart keeps.
    /// </summary>
    public class Battle
    {
        /// <summary>
        /// Issues "wait 0.1" before each check and returns true at the first check that finds an
        /// object with this name active in the hierarchy. It gives up after seconds * 10 steps, so
        /// seconds = 5 allows 50 steps. It only proves the object showed up at one step, not that
        /// it stayed.
        /// </summary>
        static bool Seen(Play play, string name, float seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                play.Do("wait 0.1");
                if (Engine.AllObjects().Any(g => g.name == name && g.activeInHierarchy)) return true;
            }
            return false;
        }

        [Fact]
        public void J13_MonstersComeAndKillsPayCoins()
        {
            using var play = new Play().Saved().Boot("Play");
            // After eight seconds the run must have earned coins and moved the stage text past
            // 1-1, with the first warrior's animator still active.
            play.Do("wait 8");
            Assert.True(play.Get<GameManager>()._coin > 0);
            Assert.NotEqual("0", play.Text("CoinText"));
            Assert.NotEqual("1-1", play.Text("StageText"));
            Assert.True(play.Get<PlayerState>()._playerAnimator[0].gameObject.activeSelf);
        }

        [Fact]
        public void J13_CriticalDoubleAttackAndLightning()
        {
            using var play = new Play().Saved().Boot("Play");
            PlayerState player = play.Get<PlayerState>();
            // The critical and lightning rates are set high so the test can expect a critical
            // damage text and a lightning effect within five seconds each. Double attack is raised
            // only afterwards and is detected through the animator state name, polled up to 50
            // times.
            player._criticalRate[1] = 1000;
            player._lightningRate = 500;
            Assert.True(Seen(play, "CriDmgText", 5));
            Assert.True(Seen(play, "LightningFx", 5));
            player._doubleAttackRate = 100;
            bool doubled = false;
            for (int i = 0; i < 50 && !doubled; i++)
            {
                play.Do("wait 0.1");
                doubled = player._playerAnimator[0].GetCurrentAnimatorStateInfo(0).IsName("DoubleAttack");
            }
            Assert.True(doubled);
        }

        [Fact]
        public void J13_TheTenthIsABossWhoseKillMovesToTheNextStage()
        {
            // With CurMon 9 at stage 3, the next monster is the tenth, which must be a boss: first
            // caution kind 3, then a boss bar. The loop allows up to 40 seconds for the kill to
            // turn the stage text into 4-1.
            using var play = new Play().Saved(("CurMon", 9), ("CMS0", 3), ("CurSg", 3)).Items(0, 10).FromIntro();
            Assert.True(Seen(play, "CautionPopUpKind3", 2));
            Assert.True(Seen(play, "BossBar", 3));
            for (int i = 0; i < 40 && play.Text("StageText") != "4-1"; i++) play.Do("wait 1");
            Assert.Equal("4-1", play.Text("StageText"));
            // The new stage 4 must appear in three places: the chapter's max stage, the chapter-1
            // leaderboard score and, after quit, the saved CMS0.
            Assert.Equal(4, play.Get<Generator>()._chapterMaxStage[0]);
            Assert.Contains(PlayGamesPlatform.Scores, s => s.board == "LEADERBOARD_ID_CHAPTER_1" && s.score == 4);
            play.Do("quit");
            Assert.Equal(4, play.Load<int>("CMS0"));
        }

        [Fact]
        public void J13_ABossTimeoutSendsTheStageBack()
        {
            // At stage 90 the boss is expected to outlast its timer. Caution kind 4 must appear
            // within 30 s, after which the kill count is back to 0 and the stage text stays 90-1.
            using var play = new Play().Saved(("CurMon", 9), ("CMS0", 90), ("CurSg", 90)).Boot("Play");
            Assert.True(Seen(play, "BossBar", 3));
            Assert.True(Seen(play, "CautionPopUpKind4", 30));
            play.Do("wait 2");
            Assert.Equal(0, play.Get<Generator>()._curMonKillCount);
            Assert.Equal("90-1", play.Text("StageText"));
            Assert.Equal(90, play.Get<Generator>()._curStage);
        }

        [Fact]
        public void J13_TheHundredthStageBringsTheChaptersMaxBoss()
        {
            // Stage 100 of chapter 1 must spawn MaxBoss1. Its kill has to reach 101-1 within 20 s
            // and report the chapter's max-boss achievement.
            using var play = new Play().Saved(("CurMon", 9), ("CMS0", 100), ("CurSg", 100)).Items(0, 40).Items(1, 40).FromIntro();
            Assert.True(Seen(play, "MaxBoss1", 3));
            for (int i = 0; i < 20 && play.Text("StageText") != "101-1"; i++) play.Do("wait 1");
            Assert.Equal("101-1", play.Text("StageText"));
            Assert.Contains(PlayGamesPlatform.Achievements, a => a.id == "ACHIEVEMENT_ID_MAX_BOSS_1");
        }

        [Fact]
        public void J13_CrazyModeRaisesTheDamage()
        {
            using var play = new Play().Saved(("Up13", 1), ("Art2", 10)).Boot("Play");
            PlayerState player = play.Get<PlayerState>();
            // The first critical rate is zeroed before the tap. The test then looks for a damage
            // text that reads exactly ChangeBigNumber(_totalDamage * 2).
            player._criticalRate[0] = 0;
            play.Do("wait 1.5", "tap CrazyBtn");
            string doubled = play.Get<BigNumber>().ChangeBigNumber(player._totalDamage * 2);
            bool hit = false;
            for (int i = 0; i < 50 && !hit; i++)
            {
                play.Do("wait 0.1");
                hit = Engine.AllObjects().Any(g => g.name == "DmgTextValue" && g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Text>().text == doubled);
            }
            Assert.True(hit);
        }

        [Fact]
        public void J14_ChaptersShowLockedOrUnlockedAndStartMovesThere()
        {
            // Lv0 10 with tab 2 holding tier 7 keeps chapter 2 locked. The need texts must show 8
            // for requirement 0 and 10 for requirement 3.
            using var play = new Play().Saved(("Lv0", 10)).Items(0, 8).Items(1, 8).Items(2, 7).Boot("Play");
            play.Do("tap MapBtn", "tap Chapter2Btn");
            Assert.NotNull(play.Find("ChapterLocked"));
            Assert.Equal("8", play.Text("ChapterNeed0"));
            Assert.Equal("10", play.Text("ChapterNeed3"));

            // The same instance is seeded and booted again, now with tab 2 at tier 8. Starting
            // chapter 2 must then set _curChapter to 2 at stage 1-1.
            play.Saved(("Lv0", 10)).Items(0, 8).Items(1, 8).Items(2, 8).Boot("Play");
            play.Do("tap MapBtn", "tap Chapter2Btn", "tap ChapterStartBtn", "wait 2");
            Assert.Equal(2, play.Get<Generator>()._curChapter);
            Assert.Equal("1-1", play.Text("StageText"));
        }

        [Fact]
        public void J14_NewlyUnlockedChaptersGetAMark()
        {
            using var play = new Play().Saved(("Lv0", 10), ("ChapNum", 1)).Items(0, 7, 7).Items(1, 8).Items(2, 8).Boot("Play");
            // Dragging one tier-7 sword onto the other must raise the saved ChapNum from 1 to 2
            // and show a chapter mark. Opening chapter 2 on the map clears its mark and the first
            // _markOn flag.
            play.Do("drag Sword7 Sword7#2", "wait 0.5");
            Assert.Equal(2, play.Load<int>("ChapNum"));
            Assert.NotNull(play.Find("ChapterMark"));
            play.Do("tap EquipBtn", "wait 1", "tap MapBtn");
            Assert.NotNull(play.Find("ChapterMark2"));
            play.Do("tap Chapter2Btn");
            Assert.Null(play.Find("ChapterMark2"));
            Assert.False(play.Get<GameManager>()._markOn[0]);
        }

        [Fact]
        public void J15_SpecialDungeonByPetTierOncePerWindow()
        {
            // With 50 diamonds and no pets the dungeon is locked. After booting again with tab 3
            // at tier 5 it starts, and the stage text becomes a countdown beginning with 04:5.
            using var play = new Play().Saved(("Dia", 50.0)).Boot("Play");
            play.Do("tap MapBtn", "tap DungeonBtn");
            Assert.NotNull(play.Find("DungeonLocked"));

            play.Items(3, 5).Boot("Play");
            play.Do("tap MapBtn", "tap DungeonBtn", "tap DungeonStartBtn", "wait 2");
            Assert.True(play.Get<Generator>()._special);
            Assert.StartsWith("04:5", play.Text("StageText"));
            // The wait of 299 s plus up to 4 s brings caution kind 6. Five more seconds must leave
            // special mode.
            play.Do("wait 299");
            Assert.True(Seen(play, "CautionPopUpKind6", 4));
            play.Do("wait 5");
            Assert.False(play.Get<Generator>()._special);

            play.Do("tap MapBtn", "tap DungeonBtn");
            Assert.NotNull(play.Find("DungeonClosed"));
            play.Do("quit");
            // Once the run is over the dungeon shows as closed. After quit, SpEnT is moved 6.5
            // hours back and the boot must still show the window as 00:30 (Min). The pass button
            // with 50 diamonds then gives caution kind 1 and opens the shop.
            play.Save("SpEnT", System.DateTime.Now.AddHours(-6.5).ToString()).Boot("Play");
            play.Do("tap MapBtn", "tap DungeonBtn");
            Assert.Equal("00:30 (Min)", play.Text("DungeonTime"));
            play.Do("tap DungeonPassBtn");
            Assert.NotNull(play.Find("CautionPopUpKind1"));
            Assert.NotNull(play.Find("ShopPanel"));

            // With 150 diamonds the pass works, and the saved Dia of 50 means the pass cost 100.
            play.Get<GameManager>()._diamond = 150;
            play.Do("tap MapBtn", "tap DungeonBtn", "tap DungeonPassBtn", "wait 2");
            Assert.True(play.Get<Generator>()._special);
            Assert.Equal(50.0, play.Load<double>("Dia"));
        }

        [Fact]
        public void J16_SkillsRunAndComeBackAfterTheirCooldown()
        {
            // Crazy mode must end about 15.5 s after the tap. Its timer must then show, with 270
            // to 286 seconds of cooldown left.
            using var play = new Play().Saved(("Up13", 1), ("Up14", 1), ("Up31", 1)).Boot("Play");
            PlayerState player = play.Get<PlayerState>();
            play.Do("wait 1.5", "tap CrazyBtn");
            Assert.True(player._crazyMode);
            Assert.Null(play.Find("CrazyTimer"));
            play.Do("wait 15.5");
            Assert.False(player._crazyMode);
            Assert.NotNull(play.Find("CrazyTimer"));
            Assert.InRange(player._skillOnOff[0]._remainTime, 270, 286);

            play.Do("tap LightningBtn");
            Assert.True(Seen(play, "BestLightning", 1));
            play.Do("wait 2");
            Assert.NotNull(play.Find("LightningTimer"));

            // The anvil skill must produce more than one SwordTab child within 3 s and be off
            // again after 58 more seconds, with its timer showing.
            play.Do("tap AnvilSkillBtn", "wait 3");
            Assert.True(play.Get<GameManager>()._anvilSkill);
            Assert.True(play.Count("SwordTab") > 1);
            play.Do("wait 58");
            Assert.False(play.Get<GameManager>()._anvilSkill);
            Assert.NotNull(play.Find("AnvilSkillTimer"));
        }

        [Fact]
        public void J16_ModeUpgradesOpenAtWarriorLevels()
        {
            // Raising the warrior from level 24 to 25 must save Up13 as 1 and show the crazy
            // timer. The magic mode upgrade stays at level 0.
            using var play = new Play().Saved(("Lv0", 24), ("Coin", 1e6)).Boot("Play");
            Assert.Null(play.Find("CrazyTimer"));
            play.Do("tap UpgradeBtn", "tap LevelBtn");
            Assert.Equal(1, play.Load<int>("Up13"));
            Assert.NotNull(play.Find("CrazyTimer"));
            Assert.Equal(0, play.Get<WarriorUpgrade_MagicMode>()._curLevel);
        }

        [Fact]
        public void J16_AnArtifactGivesCrazyModeOnABoss()
        {
            // With Art0 at 100 and the tenth monster up, crazy mode must start by itself within
            // 1.5 s, without a tap, and end after 15.5 s more.
            using var play = new Play().Saved(("Up13", 1), ("Art0", 100), ("CurMon", 9)).Boot("Play");
            play.Do("wait 1.5");
            Assert.True(play.Get<PlayerState>()._crazyMode);
            Assert.NotNull(play.Find("CrazyModeTimer"));
            play.Do("wait 15.5");
            Assert.False(play.Get<PlayerState>()._crazyMode);
        }

        [Fact]
        public void J19_WarriorsBrowseBuyAndSelect()
        {
            // The owned warrior 0 shows caution kind 8 when selected. Buying warrior 1 takes 300
            // of the 400 diamonds. Selecting it saves ID 1, activates animator 1 and reskins the
            // equipped weapon to the seeded tier, "Sword 5".
            using var play = new Play().Saved(("Dia", 400.0)).Items(0, 5).Boot("Play");
            play.Do("tap CharacterBtn");
            Assert.NotNull(play.Find("WarriorBox0"));
            Assert.NotNull(play.Find("OwnedBox"));
            play.Do("tap SelectWarriorBtn");
            Assert.NotNull(play.Find("CautionPopUpKind8"));

            play.Do("tap ArrowRightBtn");
            Assert.NotNull(play.Find("WarriorBox1"));
            Assert.NotNull(play.Find("BuyWarriorBox"));
            play.Do("tap BuyWarriorBtn");
            Assert.Equal(100.0, play.Get<GameManager>()._diamond);
            Assert.NotNull(play.Find("OwnedBox"));
            play.Do("tap SelectWarriorBtn");
            Assert.Equal(1, play.Load<int>("ID"));
            Assert.True(play.Get<PlayerState>()._playerAnimator[1].gameObject.activeSelf);
            Assert.Equal("Sword 5", play.Get<PlayerState>()._equipWeapon[0]._objectSprite[1].sprite.name);

            play.Do("tap ArrowRightBtn");
            Assert.NotNull(play.Find("MonkeyPackBox"));
            // The monkey pack goes through the store, which here answers with FailPopUpKind2.
            play.Do("tap BuyMonkeyBtn", "wait 0.5");
            Assert.NotNull(play.Find("FailPopUpKind2"));

            play.Boot("Play");
            // After rebooting, both warriors are still bought and warrior 1 is still the active
            // one.
            Assert.True(play.Get<PlayerState>()._warriorBuy[0] && play.Get<PlayerState>()._warriorBuy[1]);
            Assert.True(play.Get<PlayerState>()._playerAnimator[1].gameObject.activeSelf);
        }
    }
}
