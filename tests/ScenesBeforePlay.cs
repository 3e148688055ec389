/*
 * J01-J05, J33, J35: the scenes before play, save and load, tall screens.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ScenesBeforePlay
    {
        [Fact]
        public void J01_FirstLaunchAsksConsentAndPermissionThenOpensStory()
        {
            using var play = new Play().Boot();
            play.Do("wait 2.5");
            Assert.True(play.Has("UUID"));
            Assert.Equal("Player", play.Load<string>("NickName"));
            Assert.Equal(0, play.Load<int>("LangNum"));
            Assert.NotNull(play.Find("GDRPPopUp"));

            play.Do("tap AgreeBtn");
            Assert.NotNull(play.Find("AgreeMark0"));
            play.Do("tap AgreeOKBtn");
            Assert.True(play.Load<bool>("GDRP"));
            Assert.NotNull(play.Find("PermissionPopUp"));
            play.Do("tap PermissionBtn", "tap PermissionBtn", "wait 1.5", "tap PlayBtn", "wait 5.5");
            Assert.Equal("Story", Engine.SceneName);
        }
    }
}
