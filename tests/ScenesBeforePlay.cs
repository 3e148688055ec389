/*
 * J01-J05, J33, J35: the scenes before play, save and load, tall screens.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the scenes that come before Play, or the saving that surrounds them,
    /// through the Play helper. Some boot with no save at all to act as a first launch.
    /// </summary>
    public class ScenesBeforePlay
    {
        [Fact]
        public void J01_FirstLaunchAsksConsentAndPermissionThenOpensStory()
        {
            // With no Saved call, the data folder starts empty. A Japanese device language is
            // expected to be saved as LangNum 6.
            using var play = new Play().Boot(settings: new Settings { Language = SystemLanguage.Japanese });
            play.Do("wait 2.5");
            Assert.True(play.Has("UUID"));
            Assert.Equal("Player", play.Load<string>("NickName"));
            // With default Settings, the sign-in id is expected to be saved as StID.
            Assert.Equal("player-1", play.Load<string>("StID"));
            Assert.Equal(6, play.Load<int>("LangNum"));

            play.Do("tap AgreeBtn");
            Assert.NotNull(play.Find("AgreeMark0"));
            // A second tap on the same button is expected to leave AgreeMark1 hidden.
            play.Do("tap AgreeBtn");
            Assert.Null(play.Find("AgreeMark1"));
            play.Do("tap AgreeOKBtn");
            Assert.True(play.Load<bool>("GDRP"));
            Assert.NotNull(play.Find("PermissionPopUp"));
            // The permission button is tapped twice. With no ScPro saved, Play is expected to open
            // the Story scene.
            play.Do("tap PermissionBtn", "tap PermissionBtn", "wait 1.5", "tap PlayBtn", "wait 5.5");
            Assert.Equal("Story", Engine.SceneName);
        }

        [Fact]
        public void J01_SignInFailingSavesGuest()
        {
            // A null PlayerId makes sign-in fail, so the nickname is expected to be Guest and no
            // StID saved.
            using var play = new Play().Boot(settings: new Settings { PlayerId = null });
            play.Do("wait 2.5");
            Assert.Equal("Guest", play.Load<string>("NickName"));
            Assert.False(play.Has("StID"));
        }

        [Fact]
        public void J01_RefusedPermissionKeepsThePopUp()
        {
            using var play = new Play().Boot();
            // UserDenies is a static flag. It is reset in finally so later tests, which the
            // assembly runs one at a time, start with permission granted.
            UniAndroidPermission.UserDenies = true;
            try
            {
                play.Do("wait 2.5", "tap AgreeOKBtn", "tap PermissionBtn", "wait 0.5", "tap PermissionBtn", "wait 1.5");
                Assert.NotNull(play.Find("PermissionPopUp"));
                Assert.Null(play.Find("PlayBtn"));
            }
            finally
            {
                UniAndroidPermission.UserDenies = false;
            }
        }

        [Fact]
        public void J02_ReturningLaunchOpensThePlayStepInItsLanguage()
        {
            // A saved LangNum of 1 is expected to boot in Korean.
            using var play = new Play().Saved(("LangNum", 1)).Boot();
            play.Do("wait 3.5", "tap PlayBtn", "wait 5.5");
            Assert.Equal("Play", Engine.SceneName);
            Assert.Equal("Korean", I2.Loc.LocalizationManager.CurrentLanguage);
        }

        [Fact]
        public void J02_J33_LostSaveIsRestoredFromTheEncryptedBackup()
        {
            using var play = new Play().Saved(("Coin", 777.0), ("Review", true)).Boot("Play");
            play.Do("quit");
            // Quitting is expected to write the backup file and leave the PlayerPrefs Save flag at
            // 0.
            Assert.True(File.Exists(Path.Combine(play.Data, "ExtraSave01.txt")));
            Assert.Equal(0, PlayerPrefs.GetInt("Save"));
            File.Delete(Path.Combine(play.Data, "Save.txt"));

            // With Save.txt gone, booting Intro is expected to restore it from the backup, set the
            // flag to 1 and bring back the nickname.
            play.Boot().Do("wait 0.5");
            Assert.Equal(1, PlayerPrefs.GetInt("Save"));
            Assert.Equal("Player", play.Load<string>("NickName"));
            // In Play, the restored coins and ScPro are expected, along with the save pop-up. The
            // flag returns to 0.
            play.Boot("Play");
            play.Do("wait 0.5");
            Assert.Equal(777.0, play.Load<double>("Coin"));
            Assert.Equal(3, play.Load<int>("ScPro"));
            Assert.NotNull(play.Find("SaveLoadPopUp"));
            Assert.Equal(0, PlayerPrefs.GetInt("Save"));
        }

        [Fact]
        public void J03_StoryNextThroughFourPicturesOpensSelect()
        {
            using var play = new Play().Boot("Story");
            // Each of the first three Next taps, 1.1 s apart, is expected to show the next
            // picture, 1 to 3.
            for (int i = 0; i < 3; i++)
            {
                play.Do("wait 1.1", "tap NextBtn");
                Assert.NotNull(play.Find("StoryImage" + (i + 1)));
            }
            // The fourth tap is expected to open Select and save ScPro as 1.
            play.Do("wait 1.1", "tap NextBtn", "wait 5.5");
            Assert.Equal("Select", Engine.SceneName);
            Assert.Equal(1, play.Load<int>("ScPro"));
        }

        [Fact]
        public void J03_StoryReplaysFromPlayOptionsWithTheMusicSwitched()
        {
            // Replaying the story from options is expected to swap the Music object for
            // StoryMusic, and the swap is undone after four Next taps.
            using var play = new Play().Saved().Boot("Play");
            play.Do("tap MoreBtn", "tap OptionBtn", "tap StoryBtn");
            Assert.Null(play.Find("Music"));
            Assert.NotNull(play.Find("StoryMusic"));
            for (int i = 0; i < 4; i++) play.Do("wait 1.1", "tap NextBtn");
            Assert.Null(play.Find("CutScene"));
            Assert.NotNull(play.Find("Music"));
            Assert.Null(play.Find("StoryMusic"));
        }

        [Fact]
        public void J04_SelectSwapsWarriorsAndSavesTheChoice()
        {
            using var play = new Play().Boot("Select");
            play.Do("tap RightBtn", "wait 1");
            Assert.NotNull(play.Find("Warrior1"));
            Assert.Null(play.Find("Warrior0"));
            Assert.NotNull(play.Find("LeftBtn"));
            // Play is expected to save warrior ID 1 and ScPro 2, and then open Tutorial.
            play.Do("tap PlayBtn", "wait 5.5");
            Assert.Equal(1, play.Load<int>("ID"));
            Assert.Equal(2, play.Load<int>("ScPro"));
            Assert.Equal("Tutorial", Engine.SceneName);
        }

        [Fact]
        public void J05_TutorialNextOpensPlay()
        {
            using var play = new Play().Boot("Tutorial");
            play.Do("tap NextBtn", "wait 5.5");
            Assert.Equal(3, play.Load<int>("ScPro"));
            Assert.Equal("Play", Engine.SceneName);
        }

        [Fact]
        public void J33_LoadsInOrderThenSubtractsTimeAway()
        {
            // The field tags are written by hand (LC0, 0FLv0, 0FLv1, MMTLv0) without CurPN0. ET is
            // set 400 s in the past.
            using var play = new Play().Saved(("Coin", 50.0), ("Up7", 3), ("MMTLv0", 4), ("LC0", 2), ("0FLv0", 4), ("0FLv1", 3),
                ("BuffAd1", 1000f), ("ET", DateTime.Now.AddSeconds(-400).ToString())).Boot("Play");
            Assert.Equal("50", play.Find("CoinText").GetComponent<UnityEngine.UI.Text>().text);
            // With Up7 at 3, _makeNum is expected to be 13.
            Assert.Equal(13, play.Get<GameManager>()._makeNum);
            Assert.Equal(4, play.Get<EquipWeapon>()._maxMakeTearLevel);
            // Sword3 comes from the second field slot (0FLv1).
            Assert.NotNull(play.Find("Sword3"));
            // The buff's 1000 s minus the 400 s away gives 600. The range allows up to 10 s below
            // for boot and 1 s above.
            Assert.InRange(play.Find("AdCoinBuffIcon").GetComponent<BuffOnOff>()._remainTime, 590, 601);
            Assert.Equal(100, play.Get<GameManager>()._rewardCoin);
        }

        [Fact]
        public void J33_AutosavesEveryFiveMinutesWithTheSavePopUpOnThe36th()
        {
            // SNUM starts at 34, so the first autosave brings it to 35 and the second is the 36th.
            using var play = new Play().Saved(("SNUM", 34)).Boot("Play");
            play.Do("wait 301");
            Assert.Equal(35, play.Load<int>("SNUM"));
            Assert.Null(play.Find("SaveLoadPopUp"));
            // The 36th autosave is expected to reset SNUM to 0 and show save pop-up kind 3.
            play.Do("wait 300");
            Assert.Equal(0, play.Load<int>("SNUM"));
            Assert.NotNull(play.Find("SaveLoadPopUpKind3"));
        }

        [Fact]
        public void J33_PauseSavesAndResumeRereadsWithTimeAway()
        {
            using var play = new Play().Saved(("Coin", 10.0)).Boot("Play");
            // The coin value is changed after boot so that the pause must write 25, not the saved
            // 10.
            play.Get<GameManager>()._coin = 25;
            play.Do("pause");
            Assert.True(play.Has("ET"));
            Assert.Equal(25.0, play.Load<double>("Coin"));
            // SpT and ET are rewritten while the game is paused, so resuming rereads them.
            play.Save("SpT", 5000f).Save("ET", DateTime.Now.AddSeconds(-100).ToString());
            play.Do("resume");
            // The starter pack time is expected to be 5000 s minus the 100 s away, with slack of
            // about 1 s either way.
            Assert.InRange(play.Get<ShopManager>()._starterRemainTime, 4898, 4901);
        }

        [Fact]
        public void J33_NoInternetRefusesCloudSaveAndLoad()
        {
            // With the network off, cloud load is expected to fail with kind 1.
            using var play = new Play().Saved().Boot("Play");
            play.Do("net off", "tap MoreBtn", "tap OptionBtn", "tap SaveLoadPageBtn", "tap CloudLoadBtn");
            Assert.NotNull(play.Find("FailPopUpKind1"));
        }

        [Theory]
        [InlineData("Intro")]
        [InlineData("Select")]
        [InlineData("Play")]
        public void J35_TallScreensFit(string scene)
        {
            using var play = new Play();
            // Only the Play scene needs a returning player's save.
            if (scene == "Play") play.Saved();
            // 1080 × 2160 is a 1:2 screen, taller than the layouts' base ratio.
            play.Boot(scene, new Settings { ScreenWidth = 1080, ScreenHeight = 2160 });
            Assert.Equal(0f, play.Get<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight);
            // Each scene is expected to adjust itself differently: the Intro scales its canvas,
            // Select moves the warrior down, and Play sets its flag and stretches the bar.
            if (scene == "Intro") Assert.Equal(1.25f, play.Find("Canvas").transform.localScale.x);
            if (scene == "Select") Assert.Equal(-2.9f, play.Find("Warrior0").transform.position.y, 3);
            if (scene == "Play")
            {
                Assert.True(play.Get<GameManager>()._s8Plus);
                Assert.Equal(-2000f, ((RectTransform)play.Find("BarPos0").transform).offsetMin.y);
            }
        }
    }
}
