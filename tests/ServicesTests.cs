using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Analytics, ads and Game Center as the login screen calls them.</summary>
    public class ServicesTests
    {
        [Fact]
        public void AnalyticsSessionStartsOncePerProcessAndEndsOnPause()
        {
            GameHost.Start("LogIn");
            EngineHost.Step();
            GameHost.Start("LogIn");
            EngineHost.Step();
            // The session starts with the first TalkingDataManager of the process (this test's
            // LogIn, or a scene that an earlier test loaded) and never again: one account in the
            // process's whole log.
            Assert.Single(TestSetup.Since(0), l => l.StartsWith("TalkingData: TDGAAccount.SetAccount("));

            int mark = TestSetup.Mark();
            GameHost.Pause(true);
            Assert.Contains("TalkingData: TalkingDataGA.OnEnd()", TestSetup.Since(mark));
            mark = TestSetup.Mark();
            GameHost.Pause(false);
            Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("TalkingData: TalkingDataGA.OnStart("));
        }

        [Fact]
        public void OnIPhoneTheCupShowsAndTheFreeCoinsAdStartsItsCooldown()
        {
            EngineHost.Platform = RuntimePlatform.IPhonePlayer;
            try
            {
                GameHost.Start("LogIn");
                EngineHost.Step();
                // The cup shows and takes taps (off the iPhone it is hidden: see LogInTests).
                Assert.True(GameHost.Find("UIRoot/BtnCup").GetComponent<UISprite>().enabled);
                Assert.True(GameHost.Find("UIRoot/BtnCup").GetComponent<BoxCollider>().enabled);

                UILabel free = GameHost.Find("UIRoot/FreeCoins/Label").GetComponent<UILabel>();
                Assert.Equal("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(184) + "[-]", free.text);
                GameHost.Click("UIRoot/FreeCoins");
                EngineHost.Run(4f);
                Assert.Matches(@"^\[b\]\d\d:\d\d\[-\]$", free.text);
            }
            finally
            {
                EngineHost.Platform = RuntimePlatform.WindowsPlayer;
            }
        }
    }
}
