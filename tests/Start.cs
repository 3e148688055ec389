/*
 * The start: a new user from Intro into Play, a make and a merge, the fight, and the same items and
 * coins after a restart.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs one scripted session on a single Play runner: it taps and waits through the opening
    /// screens, drags one Sword1 onto another, equips the result, then records the coins, quits,
    /// boots again and checks that coins and items match.
    /// </summary>
    public class Start
    {
        [Fact]
        public void ANewUserPlaysAndARestartKeepsTheItemsAndCoins()
        {
            using var play = new Play().Boot();
            play.Do("wait 2.5", "tap AgreeOKBtn", "tap PermissionBtn", "tap PermissionBtn", "wait 1.5", "tap PlayBtn", "wait 5.5");
            for (int i = 0; i < 4; i++) play.Do("wait 1.1", "tap NextBtn");
            play.Do("wait 5.5", "tap PlayBtn", "wait 5.5", "tap NextBtn", "wait 5.5");
            Assert.Equal("Play", Engine.SceneName);

            play.Do("tap MakeFirstBtn", "wait 2", "drag Sword1 Sword1#2", "wait 0.5");
            Assert.Contains("text EquipTitle: Sword 2", play.Do("show EquipPopUp"));
            play.Do("tap EquipBtn", "wait 30");
            string screen = play.Do("show");
            Assert.Contains("text StageText: 1-", screen);
            Assert.Contains("item Sword2 (", screen);
            // Kept as the displayed string, so after the reboot the exact text must match, not
            // just some nonzero value.
            string coins = play.Text("CoinText");
            Assert.NotEqual("0", coins);
            play.Do("quit");

            play.Boot();
            play.Do("wait 3.5", "tap PlayBtn", "wait 5.5");
            Assert.Equal(coins, play.Text("CoinText"));
            Assert.NotNull(play.Find("Sword2"));
            // No Sword1 may remain after the reboot, so the drag must have used up its source
            // items.
            Assert.Null(play.Find("Sword1"));
        }
    }
}
