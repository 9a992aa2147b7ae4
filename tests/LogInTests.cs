using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The login screen's jobs, through the LogIn scene as the host builds it.</summary>
    public class LogInTests
    {
        private static GameDataManager Data
        {
            get { return Singleton<GameDataManager>.Instance; }
        }

        private static string Label(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        private static string Lang(int id)
        {
            return Singleton<LanguageManager>.Instance.GetLanguageString(id);
        }

        private static void StartLogIn()
        {
            GameHost.Start("LogIn");
            EngineHost.Step();
        }

        [Fact]
        public void StartGoesToTheCartoonOnANewSaveElseThroughLoading()
        {
            StartLogIn();
            Data.CurRookieGuideProgress = 1;
            GameHost.Click("UIRoot/StartButton");
            Assert.Equal("Scenario", EngineHost.CurrentScene);

            StartLogIn();
            Data.CurRookieGuideProgress = 2;
            GameHost.Click("UIRoot/StartButton");
            Assert.Equal("Loading01", EngineHost.CurrentScene);
            Assert.Equal("RookieGuide_2", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);
        }

        [Fact]
        public void GoldLabelFollowsTheCoins()
        {
            StartLogIn();
            Data.PlayerCoin = 321;
            Assert.Equal("[b]321 [-]", Label("UIRoot/Gold/GoldLabel"));
        }

        [Fact]
        public void StagePickerSetsTheGuideProgress()
        {
            StartLogIn();
            Data.CurRookieGuideProgress = 2;
            GameHost.Click("UIRoot/StageButton");
            Assert.True(GameHost.Find("UIRoot/SelectStage/Tutorial").GetComponent<UIToggle>().value);
            Assert.Equal("[b]" + Lang(147) + "[-]", Label("UIRoot/SelectStage/Tutorial/Label"));
            Assert.False(GameHost.Find("UIRoot/SelectStage").transform.parent.Find("StartButton").gameObject.activeSelf);

            GameHost.Click("UIRoot/SelectStage/Section1");
            Assert.Equal(4, Data.CurRookieGuideProgress);
            GameHost.Click("UIRoot/SelectStage/Tutorial");
            Assert.Equal(1, Data.CurRookieGuideProgress);
            Assert.Null(GameObject.Find("UIRoot/SelectStage"));
            Assert.NotNull(GameObject.Find("UIRoot/StartButton"));
        }

        [Fact]
        public void SettingsSlidersSetTheVolumesAndMuteIcons()
        {
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            GameHost.Find("UIRoot/Setting/VolumeSlider").GetComponent<UISlider>().value = 0f;
            GameHost.Find("UIRoot/Setting/BgmSlider").GetComponent<UISlider>().value = 0.5f;
            Assert.Equal(0f, AudioListener.volume);
            Assert.NotNull(GameObject.Find("UIRoot/Setting/VolumeMute"));
            Assert.Null(GameObject.Find("UIRoot/Setting/BgmMute"));
            Assert.Equal(0.5f, Camera.main.GetComponents<AudioSource>()[0].volume);

            GameHost.Click("UIRoot/Setting/Close");
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            Assert.Equal(0.5f, GameHost.Find("UIRoot/Setting/BgmSlider").GetComponent<UISlider>().value);
            GameHost.Find("UIRoot/Setting/VolumeSlider").GetComponent<UISlider>().value = 1f;
            GameHost.Find("UIRoot/Setting/BgmSlider").GetComponent<UISlider>().value = 1f;
        }

        [Fact]
        public void ChangingTheLanguageRelabelsOpenPanels()
        {
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            GameHost.Find("UIRoot/Setting/Language").GetComponent<UIPopupList>().Select("English");
            Assert.Equal(SystemLanguage.English, Singleton<LanguageManager>.Instance.CurLanguage);
            string english = Label("UIRoot/Setting/SettingLabel");
            GameHost.Find("UIRoot/Setting/Language").GetComponent<UIPopupList>().Select("简体中文");
            Assert.Equal(SystemLanguage.Chinese, Singleton<LanguageManager>.Instance.CurLanguage);
            Assert.NotEqual(english, Label("UIRoot/Setting/SettingLabel"));
            Assert.Equal("[b]" + Lang(4) + "[-]", Label("UIRoot/Setting/SettingLabel"));
        }

        [Fact]
        public void CreditsRunAndCloseOnAClickAfterCloseTime()
        {
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            GameHost.Click("UIRoot/Setting/Thanks");
            Assert.Null(GameObject.Find("UIRoot"));
            Assert.Equal("[b]" + Lang(168) + "[-]", Label("Staff(Clone)/Labels/Name0"));
            EngineHost.Run(1.5f);
            Assert.True(GameHost.Find("Staff(Clone)/Girl").transform.position.x > 2f);
            UnityStandardAssets.Utility.FollowTarget follow = GameHost.Find("Staff(Clone)/StaffCamera").GetComponent<UnityStandardAssets.Utility.FollowTarget>();
            Assert.True(follow.enabled);
            EngineHost.Run(2.5f);
            Assert.False(follow.enabled);
            Assert.NotNull(GameObject.Find("Staff(Clone)/FinalAnimation"));
            Assert.Null(GameObject.Find("Staff(Clone)/Girl"));
            EngineHost.SetMouseButton(0, true);
            EngineHost.Step();
            EngineHost.SetMouseButton(0, false);
            EngineHost.Step();
            EngineHost.Step();
            Assert.Null(GameObject.Find("Staff(Clone)"));
            Assert.NotNull(GameObject.Find("UIRoot"));
        }

        [Fact]
        public void EquipmentShopBuysWithEnoughGoldAndRefusesWithout()
        {
            StartLogIn();
            ShopDataManager shop = Singleton<ShopDataManager>.Instance;
            Data.PlayerCoin = 0;
            GameHost.Click("UIRoot/ItemBG");
            GameObject item = GameHost.Find("UIRoot/AbilityShop/Table").transform.GetChild(0).gameObject;
            GameHost.Click(Kit.PathOf(item.transform));
            Assert.Contains(Lang(146), Label("UIRoot/ScreenUITip/Content"));

            Data.PlayerCoin = 1000;
            GameHost.Click(Kit.PathOf(item.transform));
            GameHost.Click("UIRoot/MessageBox/YesNo/Yes");
            Assert.Single(shop.ItemInfoRead.boughtEquips);
            Assert.True(Data.PlayerCoin < 1000);
            Assert.Contains(TalkingDataGA.Sent, s => s.StartsWith("TDGAItem.OnPurchase"));
        }

        [Fact]
        public void EscapeAsksAndQuitsOnYes()
        {
            StartLogIn();
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Step();
            EngineHost.SetKey(KeyCode.Escape, false);
            EngineHost.Step();
            Assert.Equal(Lang(185), Label("UIRoot/MessageBox/Content"));
            GameHost.Click("UIRoot/MessageBox/YesNo/Yes");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void IntroDelaysTheTitleOnTheFirstVisitOnlyAndHidesTheCupOffIPhone()
        {
            UILogIn.hasPlayLogInAnimation = false;
            StartLogIn();
            Assert.True(GameHost.Find("UIRoot/Intro").GetComponent<DelayActive>().enabled);
            Assert.Null(GameObject.Find("UIRoot/Title"));
            EngineHost.Run(1.1f);
            Assert.NotNull(GameObject.Find("UIRoot/Title"));
            Assert.False(GameHost.Find("UIRoot/BtnCup").GetComponent<UISprite>().enabled);

            StartLogIn();
            Assert.False(GameHost.Find("UIRoot/Intro").GetComponent<DelayActive>().enabled);
            Assert.True(GameHost.Find("UIRoot/IntroAnimation").GetComponent<PlayAnimation>().enabled);
        }

        [Fact]
        public void OnAndroidAPendingChargeTheBridgeLeftUnpaidIsDropped()
        {
            EngineHost.Platform = RuntimePlatform.Android;
            try
            {
                Data.ChargeId = 2;
                int coins = Data.PlayerCoin;
                int mark = TestSetup.Mark();
                StartLogIn();
                Assert.Contains("pay failed!!!", TestSetup.Since(mark));
                Assert.Equal(0, Data.ChargeId);
                Assert.Equal(coins, Data.PlayerCoin);

                mark = TestSetup.Mark();
                StartLogIn();
                Assert.DoesNotContain(TestSetup.Since(mark), l => l.StartsWith("Pay CallBack"));
            }
            finally
            {
                EngineHost.Platform = RuntimePlatform.WindowsPlayer;
            }
        }
    }
}
