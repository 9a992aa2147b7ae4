/*
 * Restarts the LogIn scene for each test and drives its buttons by path. Each test then checks the
 * GameDataManager, LanguageManager and ShopDataManager singletons, the audio and the current
 * scene. The singletons outlive a restart of the scene. One test relies on that to read a saved
 * volume back, and others undo their changes in finally. Label and Lang read a UILabel's text and
 * a language string by id.
 */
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
            // One step runs the scene's first frame before any click or value change.
            EngineHost.Step();
        }

        [Fact]
        public void StartGoesToTheCartoonOnANewSaveElseThroughLoading()
        {
            StartLogIn();
            // Progress is set after the scene has started, and the button reads it only when
            // clicked. A value of 1 leads to the Scenario cartoon, and 2 leads through Loading01
            // to RookieGuide_2.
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
            // The label matches the new coin count with no step in between, trailing space
            // included.
            Assert.Equal("[b]321 [-]", Label("UIRoot/Gold/GoldLabel"));
        }

        [Fact]
        public void StagePickerSetsTheGuideProgress()
        {
            StartLogIn();
            Data.CurRookieGuideProgress = 2;
            GameHost.Click("UIRoot/StageButton");
            // At progress 2 the picker opens with Tutorial ticked, and the start button is hidden
            // while it is open.
            Assert.True(GameHost.Find("UIRoot/SelectStage/Tutorial").GetComponent<UIToggle>().value);
            Assert.Equal("[b]" + Lang(147) + "[-]", Label("UIRoot/SelectStage/Tutorial/Label"));
            Assert.False(GameHost.Find("UIRoot/SelectStage").transform.parent.Find("StartButton").gameObject.activeSelf);

            GameHost.Click("UIRoot/SelectStage/Section1");
            // Section1 sets progress to 4, and Tutorial sets it to 1 and closes the picker.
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
            // A master volume of 0 mutes the AudioListener and shows VolumeMute. The BGM value
            // goes to the first AudioSource on the main camera.
            Assert.Equal(0f, AudioListener.volume);
            Assert.NotNull(GameObject.Find("UIRoot/Setting/VolumeMute"));
            Assert.Null(GameObject.Find("UIRoot/Setting/BgmMute"));
            Assert.Equal(0.5f, Camera.main.GetComponents<AudioSource>()[0].volume);

            GameHost.Click("UIRoot/Setting/Close");
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            // Reopening after a restart shows 0.5, so the BGM volume was kept.
            Assert.Equal(0.5f, GameHost.Find("UIRoot/Setting/BgmSlider").GetComponent<UISlider>().value);
            // Both sliders are put back to 1 so later tests start at full volume.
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
            // The choice is saved: the next launch starts in it.
            Assert.Equal(SystemLanguage.English, new LanguageManager().CurLanguage);
            // The English text is kept so the switch back can be shown to relabel the open panel.
            string english = Label("UIRoot/Setting/SettingLabel");
            GameHost.Find("UIRoot/Setting/Language").GetComponent<UIPopupList>().Select("简体中文");
            Assert.Equal(SystemLanguage.Chinese, Singleton<LanguageManager>.Instance.CurLanguage);
            Assert.NotEqual(english, Label("UIRoot/Setting/SettingLabel"));
            Assert.Equal("[b]" + Lang(4) + "[-]", Label("UIRoot/Setting/SettingLabel"));

            // A text id with no Language row shows as the id; its error is logged once, however
            // often the label is drawn.
            int mark = TestSetup.Mark();
            // The same missing id is asked for twice, and Assert.Single requires exactly one error
            // line.
            Assert.Equal("99999", Lang(99999));
            Assert.Equal("99999", Lang(99999));
            Assert.Single(TestSetup.Since(mark), line => line.StartsWith("Error:") && line.Contains("99999"));
        }

        [Fact]
        public void CreditsRunAndCloseOnAClickAfterCloseTime()
        {
            StartLogIn();
            GameHost.Click("UIRoot/SettingButton");
            GameHost.Click("UIRoot/Setting/Thanks");
            // The credits replace UIRoot, and their first name label is language string 168.
            Assert.Null(GameObject.Find("UIRoot"));
            Assert.Equal("[b]" + Lang(168) + "[-]", Label("Staff(Clone)/Labels/Name0"));
            EngineHost.Run(1.5f);
            // After 1.5 s the girl has passed x 2 and the camera still follows her.
            Assert.True(GameHost.Find("Staff(Clone)/Girl").transform.position.x > 2f);
            UnityStandardAssets.Utility.FollowTarget follow = GameHost.Find("Staff(Clone)/StaffCamera").GetComponent<UnityStandardAssets.Utility.FollowTarget>();
            Assert.True(follow.enabled);
            // By 4 s in all, the camera follow is off, FinalAnimation is present and the girl is
            // gone.
            EngineHost.Run(2.5f);
            Assert.False(follow.enabled);
            Assert.NotNull(GameObject.Find("Staff(Clone)/FinalAnimation"));
            Assert.Null(GameObject.Find("Staff(Clone)/Girl"));
            // Press and release fall on separate steps, and one more step lets the credits close
            // and UIRoot return.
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
            // With 0 coins, a tap shows a tip containing language string 146.
            Assert.Contains(Lang(146), Label("UIRoot/ScreenUITip/Content"));

            Data.PlayerCoin = 1000;
            GameHost.Click(Kit.PathOf(item.transform));
            // The Yes on the message box completes the purchase.
            GameHost.Click("UIRoot/MessageBox/YesNo/Yes");
            Assert.Single(shop.ItemInfoRead.boughtEquips);
            // shop.csv: the first row, equipment 13 (skill 24, equipAddSpeed), costs 150.
            Assert.Equal(850, Data.PlayerCoin);
            Assert.Contains(TalkingDataGA.Sent, s => s.StartsWith("TDGAItem.OnPurchase"));

            try
            {
                // A bought item is not sold again: a tap puts it on, into the first free slot.
                GameHost.Click(Kit.PathOf(item.transform));
                // Coins stay at 850 and the row gains its Check mark.
                Assert.Equal(850, Data.PlayerCoin);
                Assert.True(item.transform.Find("Check").gameObject.activeSelf);
                Assert.Contains(string.Format(Lang(151), Lang(313)), Label("UIRoot/ScreenUITip/Content"));
                Assert.Equal("[b]" + Lang(313) + "[-]", Label("UIRoot/AbilityShop/Slot1/Des"));
                Assert.True(Singleton<SkillDataManager>.Instance.equipAddSpeed);

                // Three slots: with them full, a fourth bought item stays off.
                GameObject[] more = new GameObject[3];
                // Each of the next three rows is bought, confirmed and then tapped to put it on.
                for (int i = 0; i < 3; i++)
                {
                    more[i] = GameHost.Find("UIRoot/AbilityShop/Table").transform.GetChild(i + 1).gameObject;
                    // (The rows share the prefab's name; each gets its own, to be tapped by path.)
                    more[i].name = "SaleItem" + (i + 1);
                    GameHost.Click(Kit.PathOf(more[i].transform));
                    GameHost.Click("UIRoot/MessageBox/YesNo/Yes");
                    GameHost.Click(Kit.PathOf(more[i].transform));
                }
                // The first item, more[0] and more[1] fill the three slots, so more[2] stays off.
                Assert.True(more[1].transform.Find("Check").gameObject.activeSelf);
                Assert.False(more[2].transform.Find("Check").gameObject.activeSelf);

                // A tap on a slot takes its item off (and its skill), and frees the slot for the fourth.
                GameHost.Click("UIRoot/AbilityShop/Slot1");
                Assert.Null(GameObject.Find("UIRoot/AbilityShop/Slot1/Icon"));
                Assert.False(item.transform.Find("Check").gameObject.activeSelf);
                Assert.False(Singleton<SkillDataManager>.Instance.equipAddSpeed);
                GameHost.Click(Kit.PathOf(more[2].transform));
                Assert.True(more[2].transform.Find("Check").gameObject.activeSelf);
            }
            finally
            {
                // All three slots are emptied so that no equipment carries over into other tests.
                for (int slot = 0; slot < 3; slot++)
                {
                    shop.TakeOffEquip(slot);
                }
            }
        }

        [Fact]
        public void EscapeAsksAndQuitsOnYes()
        {
            StartLogIn();
            // Escape is pressed and released on separate steps, and the message box then shows
            // string 185.
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Step();
            EngineHost.SetKey(KeyCode.Escape, false);
            EngineHost.Step();
            Assert.Equal(Lang(185), Label("UIRoot/MessageBox/Content"));
            GameHost.Click("UIRoot/MessageBox/YesNo/Yes");
            // Quitting only sets the host's QuitRequested flag.
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void IntroDelaysTheTitleOnTheFirstVisitOnlyAndHidesTheCupOffIPhone()
        {
            // Clearing the static flag makes this start count as the first visit.
            UILogIn.hasPlayLogInAnimation = false;
            StartLogIn();
            Assert.True(GameHost.Find("UIRoot/Intro").GetComponent<DelayActive>().enabled);
            Assert.Null(GameObject.Find("UIRoot/Title"));
            // The title appears after 1.1 s, and the cup sprite is off on the WindowsPlayer
            // platform.
            EngineHost.Run(1.1f);
            Assert.NotNull(GameObject.Find("UIRoot/Title"));
            Assert.False(GameHost.Find("UIRoot/BtnCup").GetComponent<UISprite>().enabled);

            StartLogIn();
            // On the second start the flag is set, so the delay is off and the intro animation
            // plays instead.
            Assert.False(GameHost.Find("UIRoot/Intro").GetComponent<DelayActive>().enabled);
            Assert.True(GameHost.Find("UIRoot/IntroAnimation").GetComponent<PlayAnimation>().enabled);
        }

        [Fact]
        public void OnAndroidAPendingChargeTheBridgeLeftUnpaidIsDropped()
        {
            // The platform is switched for this test only and restored in finally.
            EngineHost.Platform = RuntimePlatform.Android;
            try
            {
                // A pending ChargeId of 2 that the bridge leaves unpaid logs a failure, resets to
                // 0 and adds no coins.
                Data.ChargeId = 2;
                int coins = Data.PlayerCoin;
                int mark = TestSetup.Mark();
                StartLogIn();
                Assert.Contains("pay failed!!!", TestSetup.Since(mark));
                Assert.Equal(0, Data.ChargeId);
                Assert.Equal(coins, Data.PlayerCoin);

                mark = TestSetup.Mark();
                // On the next start no pay callback runs, because ChargeId is already 0.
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
