using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Analytics, ads, billing and Game Center as the login screen calls them.</summary>
    public class ServicesTests
    {
        private static GameDataManager Data
        {
            get { return Singleton<GameDataManager>.Instance; }
        }

        [Fact]
        public void AnalyticsSessionStartsOncePerProcessAndEndsOnPauseAndQuit()
        {
            GameHost.Start("LogIn");
            EngineHost.Step();
            GameHost.Start("LogIn");
            EngineHost.Step();
            Assert.True(TalkingDataGA.Sent.Count(s => s.StartsWith("TDGAAccount.SetAccount(")) <= 1);

            int before = TalkingDataGA.Sent.Count;
            GameHost.Pause(true);
            Assert.Contains("TalkingDataGA.OnEnd()", TalkingDataGA.Sent.Skip(before));
            before = TalkingDataGA.Sent.Count;
            GameHost.Pause(false);
            Assert.Contains(TalkingDataGA.Sent.Skip(before), s => s.StartsWith("TalkingDataGA.OnStart("));
        }

        [Fact]
        public void OnIPhoneTheCupAndTheFreeCoinsAdWork()
        {
            EngineHost.Platform = RuntimePlatform.IPhonePlayer;
            try
            {
                GameHost.Start("LogIn");
                EngineHost.Step();
                Singleton<GameCenterManager>.Instance.ReportScore(Singleton<GameCenterManager>.Instance.leaderboardID1, 7);
                int mark = TestSetup.Mark();
                GameHost.Click("UIRoot/BtnCup");
                System.Collections.Generic.List<string> log = TestSetup.Since(mark);
                Assert.Contains(log, l => l.StartsWith("GameCenter: leaderboard " + Singleton<GameCenterManager>.Instance.leaderboardID1));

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

        [Fact]
        public void BillingAnswersUnpaid()
        {
            GameHost.Start("LogIn");
            int coins = Data.PlayerCoin;
            Singleton<MyIAPManager>.Instance.isInBuying = true;
            Singleton<MyIAPManager>.Instance.PurchaseCurrency("golds_60");
            EngineHost.Run(1f);
            Assert.Equal(coins, Data.PlayerCoin);
            Assert.False(Singleton<MyIAPManager>.Instance.isInBuying);
        }
    }
}
