/*
 * J27-J32, J34, J36: mailbox, cloud save, ranking, news, options, weapon book, back and exit, receipts' hash.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests edit the server data file through Play.Server, boot Play, and check pop-ups,
    /// saved tags and component fields.
    /// </summary>
    public class Online
    {
        /// <summary>
        /// This is the same UUID that Saved writes, so mail filed under it reaches the booted
        /// player.
        /// </summary>
        const string Uuid = "11111111-2222-3333-4444-555555555555";

        /// <summary>
        /// This overload files the mails under the default player.
        /// </summary>
        static Action<JsonObject> Mails(params (string code, int count)[] mails) { return Mails(Uuid, mails); }

        /// <summary>
        /// The overload returns a change for Play.Server. The change replaces the whole postboxes
        /// object with a single entry for user, so any earlier postboxes, including other users',
        /// are dropped.
        /// </summary>
        static Action<JsonObject> Mails(string user, params (string code, int count)[] mails)
        {
            return json =>
            {
                var list = new JsonArray();
                // uid numbers the mails in order: m0, m1 and so on.
                int uid = 0;
                // Every mail expires 86400 s (24 h) after it is built, so none expires during a
                // test.
                long expire = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
                foreach (var m in mails) list.Add(new JsonObject { ["uid"] = "m" + uid++, ["item_code"] = m.code, ["item_count"] = m.count, ["expire"] = expire, ["message"] = "gift" });
                json["postboxes"] = new JsonObject { [user] = list };
            };
        }

        [Fact]
        public void J27_MailsListedAndUsedGrantTheirItems()
        {
            // Coin starts at 0, so the gold mail must give exactly 500.
            using var play = new Play().Saved(("Coin", 0.0)).Server(Mails(("GOLD", 500), ("CRAFT_X2", 30), ("SD", 7), ("STARTERPACK", 1))).Boot("Play");
            // The short wait lets the mailbox fetch finish before the mark is checked.
            play.Do("wait 0.5");
            Assert.NotNull(play.Find("MailMark"));
            play.Do("tap MailBtn", "wait 0.5");
            Assert.NotNull(play.Find("GoldMail"));
            Assert.Equal("X 500", play.Text("GoldMailCount"));

            // gm stays the same component across these steps, so its fields show each mail's
            // effect as it is used.
            GameManager gm = play.Get<GameManager>();
            play.Do("tap GoldMail", "wait 1");
            Assert.Equal(500.0, gm._coin);
            Assert.Null(play.Find("GoldMail"));
            // The speed mail is expected to set _rewardSpeed to 100.
            play.Do("tap CraftX2Mail", "wait 0.5");
            Assert.Equal(100, gm._rewardSpeed);
            // The SD mail is listed as ShieldBagMail and is expected to put one GoblinBag in the
            // shield tab.
            play.Do("tap ShieldBagMail", "wait 0.5");
            Assert.Equal(1, play.Count("ShieldTab", "GoblinBag"));
            // The last mail (STARTERPACK) is deleted from the server after the list is shown.
            // Using it is then expected to fail with kind 4 and leave _starterSpeed at 0.
            play.Server(j => j["postboxes"][Uuid].AsArray().RemoveAt(j["postboxes"][Uuid].AsArray().Count - 1));
            play.Do("tap StarterMail", "wait 1");
            Assert.NotNull(play.Find("FailPopUpKind4"));
            Assert.Equal(0, play.Get<PlayerState>()._starterSpeed);
            // Mails replaces the postbox with one fresh starter mail. Reopening the mailbox
            // refetches it, and using it sets the speed to 15.
            play.Server(Mails(("STARTERPACK", 1))).Do("tap MailBtn", "wait 0.5", "tap StarterMail", "wait 1");
            Assert.Equal(15, play.Get<PlayerState>()._starterSpeed);
            // Once the last mail is used, the mark is expected to go and the empty-box view to
            // show.
            Assert.Null(play.Find("MailMark"));
            Assert.NotNull(play.Find("MailBlank"));
        }

        [Fact]
        public void J27_ACouponSendsMailOnce()
        {
            using var play = new Play().Saved(("Dia", 0.0)).Boot("Play");
            // The coupon is typed on the option menu's save/load page.
            play.Do("wait 0.5", "tap MoreBtn", "tap OptionBtn", "tap SaveLoadPageBtn", "type CouponInput GEM100", "tap CouponBtn", "wait 0.5");
            Assert.NotNull(play.Find("CouponMailPopUp"));
            // A coupon that succeeds is expected to clear the input field.
            Assert.Equal("", play.Text("CouponText"));
            // Tapping again with the cleared input fails with kind 3, and so does typing the same
            // code a second time, so a code pays only once.
            play.Do("tap CouponMailCloseBtn", "wait 0.5", "tap CouponBtn", "wait 0.5");
            Assert.NotNull(play.Find("FailPopUpKind3"));
            play.Do("tap FailCloseBtn", "wait 0.5", "type CouponInput GEM100", "tap CouponBtn", "wait 0.5");
            Assert.NotNull(play.Find("FailPopUpKind3"));

            // The coupon's reward arrives as GemMail. Using it takes diamonds from 0 to 100.
            play.Do("tap MailBtn", "wait 0.5", "tap GemMail", "wait 1.5");
            Assert.Equal(100.0, play.Get<GameManager>()._diamond);
            // With the network off, opening the mailbox is expected to fail with kind 1.
            play.Do("net off", "tap MailBtn");
            Assert.NotNull(play.Find("FailPopUpKind1"));
        }

        [Fact]
        public void J27_AVipMailSubscribesAndSendsItsGifts()
        {
            using var play = new Play().Saved().Server(Mails(("VIP30", 1))).Boot("Play");
            // The 2.5 s wait covers the subscription step before _vip is read.
            play.Do("wait 0.5", "tap MailBtn", "wait 0.5", "tap VipMail", "wait 2.5");
            Assert.True(play.Get<GameManager>()._vip);
            // Reopening the mailbox is expected to list the gifts the subscription sent.
            play.Do("tap MailBtn", "wait 0.5");
            Assert.NotNull(play.Find("GemMail"));
            Assert.NotNull(play.Find("CraftX3Mail"));
        }

        [Fact]
        public void J28_CloudSaveAndLoadBringProgressBack()
        {
            // FromIntro boots the Intro scene, taps through into Play and asserts the scene name.
            using var play = new Play().Saved(("Coin", 4321.0), ("Lv0", 7)).Items(0, 6, 5).FromIntro();
            play.Do("tap MoreBtn", "tap OptionBtn", "tap SaveLoadPageBtn", "tap CloudSaveBtn", "wait 0.5");
            Assert.NotNull(play.Find("SaveLoadPopUpKind2"));
            // The id copied to the clipboard must be the signed-in UUID.
            play.Do("tap CopyIdBtn");
            Assert.Equal(Uuid, UniClipboard.GetText());
            play.Do("quit");

            // Deleting Save.txt leaves the second run with only the tags written next.
            File.Delete(Path.Combine(play.Data, "Save.txt"));
            const string device = "99999999-0000-0000-0000-000000000000";
            // The second run is a different device with 0 coins. A gold mail for that device makes
            // the mark show before loading.
            play.Saved(("Coin", 0.0)).Save("UUID", device).Server(Mails(device, ("GOLD", 5))).FromIntro();
            Assert.NotNull(play.Find("MailMark"));
            // The load is expected to report kind 1 and switch the saved UUID back to the one that
            // saved.
            play.Do("tap MoreBtn", "tap OptionBtn", "tap SaveLoadPageBtn", "tap CloudLoadBtn", "tap LoadConfirmBtn", "wait 1");
            Assert.NotNull(play.Find("SaveLoadPopUpKind1"));
            Assert.Equal(Uuid, play.Load<string>("UUID"));

            // Rebooting Play reads the loaded save, which restores coins, level 7 and the Sword6
            // laid out by Items.
            play.Boot("Play");
            Assert.Equal(4321.0, play.Get<GameManager>()._coin);
            Assert.Equal(7, play.Get<WarriorUpgrade_Level>()._curLevel);
            Assert.NotNull(play.Find("Sword6"));
            // The server file is read directly. The new device's postbox is expected to be empty
            // after the load.
            JsonNode server = JsonNode.Parse(File.ReadAllText(Path.Combine(play.Data, "ServerData.json")));
            Assert.Empty(server["postboxes"][device].AsArray());
        }

        [Fact]
        public void J28_CloudSaveNeedsSignIn()
        {
            // Unlike the cloud-save test above, this run boots Play directly rather than passing
            // through Intro. Cloud save is then expected to fail with kind 5.
            using var play = new Play().Saved().Boot("Play");
            play.Do("tap MoreBtn", "tap OptionBtn", "tap SaveLoadPageBtn", "tap CloudSaveBtn");
            Assert.NotNull(play.Find("FailPopUpKind5"));
        }

        [Fact]
        public void J29_RankingRecordsScoreAndGearAndListsPlayers()
        {
            // Each Items call lays out one tier-30 item in tabs 0, 1 and 2, so each MMTLv tag
            // becomes 30.
            using var play = new Play().Saved(("CMS1", 9), ("CurCp", 2), ("CurSg", 9), ("CurMon", 9), ("ChapNum", 2)).Items(0, 30).Items(1, 30).Items(2, 30).Boot("Play");
            play.Do("wait 0.5", "tap MoreBtn", "tap RankingBtn", "wait 0.5");
            // The listed names come from the seed server data. The player is expected at rank 5.
            Assert.Equal("IronFist", play.Text("RankName1"));
            Assert.Equal("Player", play.Text("RankName5"));
            Assert.Equal("5", play.Text("MyRank"));
            // The gear shown on the player's rank row is expected to be the tier-30 sword sprite.
            Assert.Equal("Sword 30", play.Find("Rank5").GetComponent<RankInfo>()._wp.GetComponent<UnityEngine.UI.Image>().sprite.name);

            play.Do("tap BackBtn");
            // The loop waits up to 120 s, one second at a time, for the ranking pop-up. The rank
            // is then expected to have moved from 5 to 4.
            for (int i = 0; i < 120 && play.Find("RankingPopUp") == null; i++) play.Do("wait 1");
            Assert.Equal("4", play.Text("RankNow"));
            Assert.Equal("5", play.Text("RankBefore"));
        }

        [Fact]
        public void J29_FilteredPlayersGetTheCrackPopUp()
        {
            // A balance of 20000 diamonds is expected to show the crack pop-up instead of the
            // ranking panel.
            using var play = new Play().Saved(("Dia", 20000.0)).Boot("Play");
            play.Do("wait 0.5", "tap MoreBtn", "tap RankingBtn");
            Assert.NotNull(play.Find("CrackPopUp"));
            Assert.Null(play.Find("RankingPanel"));
        }

        [Fact]
        public void J30_NewsAndLinksPayTheirFirstVisit()
        {
            using var play = new Play().Saved(("Dia", 0.0)).Boot("Play");
            play.Do("wait 0.5");
            Assert.Equal("Welcome, smiths!", play.Text("NewsTitle0"));
            // The second news button opens its own link. Application.OpenedUrls records every URL
            // the game opens.
            play.Do("tap NewsBtn1");
            Assert.Equal("https://forum.example.com/thread/2", Application.OpenedUrls.Last());
            play.Do("tap NewsCloseBtn", "tap MoreBtn", "tap OptionBtn", "tap FacebookBtn", "wait 1");
            Assert.Equal("https://www.facebook.com/example", Application.OpenedUrls.Last());
            // The first visit to this link pays 10 diamonds, starting from 0.
            Assert.Equal(10.0, play.Get<GameManager>()._diamond);
            // Of these three taps, the repeat visit adds nothing, so the total rises by only 10 to
            // 20. Vs2 is expected to stay false.
            play.Do("tap FacebookBtn", "tap ForumBtn", "tap HelpBtn", "wait 1");
            Assert.Equal(20.0, play.Get<GameManager>()._diamond);
            Assert.Equal("https://forum.example.com/help", Application.OpenedUrls.Last());
            Assert.False(play.Load<bool>("Vs2"));
        }

        [Fact]
        public void J30_TheNewsReopensFromTheMoreMenu()
        {
            using var play = new Play().Saved().Boot("Play");
            // The news pop-up is closed first so that reopening it from the more menu is the only
            // way it can be showing.
            play.Do("wait 0.5", "tap NewsCloseBtn", "wait 0.5", "tap MoreBtn", "tap NewsOpenBtn", "wait 0.5");
            Assert.NotNull(play.Find("NewsPopUp"));
            Assert.Equal("Welcome, smiths!", play.Text("NewsTitle0"));
        }

        [Fact]
        public void J30_ANewerVersionOpensTheUpdatePopUpAndCrossPromotionShows()
        {
            // A latest_version of 2 on the server is expected to open the update pop-up.
            using var play = new Play().Saved().Server(j => j["latest_version"] = 2).Boot("Play");
            play.Do("wait 0.5");
            Assert.NotNull(play.Find("UpdatePopUp"));

            // The version goes back to 1 so no update pop-up interferes, and a cross-promotion
            // entry is added.
            play.Server(j => { j["latest_version"] = 1; j["cross_promotion"] = new JsonObject { ["image"] = "https://img.example.com/p.png", ["url"] = "https://game.example.com" }; }).Boot("Play");
            play.Do("wait 0.5");
            Assert.NotNull(play.Find("CrossProPopUp"));
            // Tapping the promotion is expected to open its URL and then the news pop-up.
            play.Do("tap CrossProBtn", "wait 0.5");
            Assert.Equal("https://game.example.com", Application.OpenedUrls.Last());
            Assert.NotNull(play.Find("NewsPopUp"));
        }

        [Fact]
        public void J31_OptionsSwitchSoundNotificationsLanguageAndReview()
        {
            using var play = new Play().Saved().Boot("Play");
            // Turning music and sound off is expected to remove the Music and Fx objects and save
            // OnOffBtn0 as true.
            play.Do("tap MoreBtn", "tap OptionBtn", "tap MusicBtn", "tap SoundBtn");
            Assert.Null(play.Find("Music"));
            Assert.Null(play.Find("Fx"));
            Assert.True(play.Load<bool>("OnOffBtn0"));
            // Language button 6 is expected to save LangNum 6 and set the current language to "6".
            play.Do("tap LanguagePageBtn", "tap LanguageBtn6");
            Assert.Equal(6, play.Load<int>("LangNum"));
            Assert.Equal("6", I2.Loc.LocalizationManager.CurrentLanguage);
            // Quitting with alarms on is expected to schedule exactly one notification.
            play.Do("quit");
            Assert.Single(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);

            // The music setting must survive the reboot.
            play.Boot("Play");
            Assert.Null(play.Find("Music"));
            // Turning alarms off before quitting is expected to schedule nothing and disable push
            // notifications.
            play.Do("tap MoreBtn", "tap OptionBtn", "tap AlarmBtn", "quit");
            Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
            Assert.True(TapjoyUnity.Tapjoy.PushNotificationDisabled);

            play.Boot("Play");
            // The review pop-up is called directly rather than waited for.
            play.Get<PopUpManager>().ReviewPopUp();
            play.Do("tap LikeBtn");
            Assert.NotNull(play.Find("ReviewLike"));
            Assert.True(play.Load<bool>("Review"));
            play.Do("tap ReviewStoreBtn");
            Assert.StartsWith("market://details", Application.OpenedUrls.Last());
        }

        [Fact]
        public void J32_BookPagesAndANewTierPaysTenDiamondsOnce()
        {
            // Merging and equipping makes tier 4 the new best, which adds its book reward.
            using var play = new Play().Saved(("Dia", 0.0)).Items(0, 3, 3).Boot("Play");
            play.Do("drag Sword3 Sword3#2", "wait 0.5", "tap EquipBtn", "wait 1", "tap MoreBtn", "tap BookBtn");
            Assert.NotNull(play.Find("SwordBookPage"));
            // Claiming pays 10 diamonds from 0, removes the button and moves _rewardState[3] (tier
            // 4) from 1 to 2.
            play.Do("tap SwordBookReward4");
            Assert.Equal(10.0, play.Get<GameManager>()._diamond);
            Assert.Null(play.Find("SwordBookReward4"));
            Assert.Equal(2, play.Get<WeaponBook>()._rewardState[3]);
            // Tapping the tier-3 entry is expected to show its title and level.
            play.Do("tap SwordBook3");
            Assert.Equal("Sword 3", play.Text("BookTitle"));
            Assert.Equal("3", play.Text("BookLv"));
        }

        [Fact]
        public void J32_AnUnclaimedRewardStaysOverRestartsUntilClaimed()
        {
            // The BC0 and BR0_0 tags plus one tier-4 sword seed an unclaimed tier-4 reward, which
            // must survive two restarts.
            using var play = new Play().Saved(("Dia", 0.0), ("BC0", 1), ("BR0_0", 3)).Items(0, 4).Boot("Play");
            play.Do("quit");
            play.Boot("Play").Do("quit");
            play.Boot("Play").Do("tap MoreBtn", "tap BookBtn", "tap SwordBookReward4");
            Assert.Equal(10.0, play.Get<GameManager>()._diamond);
            play.Do("quit");
            // After the claim and one more restart, the reward button must stay gone.
            play.Boot("Play").Do("tap MoreBtn", "tap BookBtn");
            Assert.Null(play.Find("SwordBookReward4"));
        }

        [Fact]
        public void J34_EscapeOnAnOptionPageGoesBackAsTheBackButtonDoes()
        {
            using var play = new Play().Saved().Boot("Play");
            play.Do("wait 0.5", "tap NewsCloseBtn", "wait 0.5", "tap MoreBtn", "tap OptionBtn", "tap LanguagePageBtn");
            Assert.NotNull(play.Find("OptionBackBtn"));
            // Escape is expected to do what the back button does: return to OptionMain and hide
            // the back button.
            play.Do("key Escape");
            Assert.NotNull(play.Find("OptionMain"));
            Assert.Null(play.Find("OptionBackBtn"));
        }

        [Fact]
        public void J34_EscapeClosesThePopUpThenThePanelThenAsksToExit()
        {
            using var play = new Play().Saved().Boot("Play");
            // On boot the news pop-up opens over the upgrade panel, so the first Escape meets the
            // pop-up.
            play.Do("wait 0.5", "tap UpgradeBtn");
            Assert.NotNull(play.Find("NewsPopUp"));
            // Each Escape is expected to close only the topmost layer: first the pop-up, then the
            // panel, then to open the exit prompt.
            play.Do("key Escape", "wait 0.5");
            Assert.Null(play.Find("NewsPopUp"));
            Assert.NotNull(play.Find("UpgradePanel"));
            play.Do("key Escape");
            Assert.Null(play.Find("UpgradePanel"));
            play.Do("key Escape");
            Assert.NotNull(play.Find("ExitPopUp"));
            // Quitting is expected to end the game and save ET, the time read back as time away.
            string said = play.Do("tap QuitBtn");
            Assert.Contains("quit", said);
            Assert.True(Host.Game.Ended);
            Assert.True(play.Has("ET"));
        }

        [Fact]
        public void J36_HashMessageIsBase64HmacSha256()
        {
            // This is a Base64 HMAC-SHA256 over a fixed message and key, compared with a fixed
            // expected string.
            Assert.Equal("97yD9DBThCSxMpjmqm+xQ+9NWaFJRhdZl0edvC0aPNg=", EvdeLia.Util.HashMessage("The quick brown fox jumps over the lazy dog", "key"));
            // A null key must hash the same way as an empty one.
            Assert.Equal(EvdeLia.Util.HashMessage("m", ""), EvdeLia.Util.HashMessage("m", null));
        }
    }
}
