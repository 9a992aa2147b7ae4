using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rookie guide 1: the Scenario cartoon, the first level (walk, fly on stamina, carry the
    /// energy sphere into the FinishBlock), death in the water. The guides' pause and result
    /// panels are tested in guide 2, whose game shows them.
    /// </summary>
    public class Guide1Tests
    {
        private const string InteractButton = "Canvas/GameUI/InteractButton";

        /// <summary>Loads a scene with the saved guide progress set beforehand, as a save would have it.</summary>
        private static void StartWithProgress(string scene, int progress)
        {
            // The first scene of the process runs the game's bootstrap (tables and managers).
            GameHost.Start("GameOver_Girl");
            Singleton<GameDataManager>.Instance.CurRookieGuideProgress = progress;
            GameHost.Start(scene);
        }

        private static CharLittleGirl Girl()
        {
            return GameHost.Find("LittleGirl").GetComponent<CharLittleGirl>();
        }

        private static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        private static string Lang(int id)
        {
            return Singleton<LanguageManager>.Instance.GetLanguageString(id);
        }

        /// <summary>
        /// Puts a finger on the interact button or lifts it. Unity's EventSystem sends pointer
        /// events from its Update, inside a frame, so this does too: a script that instantiates
        /// and destroys in the handler (the girl dropping the sphere) sees Unity's order.
        /// </summary>
        private static void Press(bool down)
        {
            Finger finger = new GameObject("Finger").AddComponent<Finger>();
            finger.button = GameHost.Find(InteractButton).GetComponent<UIInteractButton>();
            finger.down = down;
            EngineHost.Step();
        }

        private class Finger : MonoBehaviour
        {
            public UIInteractButton button;
            public bool down;

            void Update()
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                if (down)
                {
                    button.OnPointerDown(data);
                }
                else
                {
                    button.OnPointerUp(data);
                }
                Destroy(gameObject);
            }
        }

        /// <summary>Starts guide 1 and lets the girl drop onto the ground.</summary>
        private static CharLittleGirl Landed()
        {
            StartWithProgress("RookieGuide_1", 1);
            CharLittleGirl girl = Girl();
            Assert.True(EngineHost.RunUntil(() => girl.canOperate, 2f));
            return girl;
        }

        [Fact]
        public void GuideCartoon1ShowsTheGreetingFreezesTimeAndGoesToGuide1()
        {
            StartWithProgress("Scenario", 1);
            EngineHost.Run(3.5f);

            int id = Singleton<TableDataManager>.Instance.GetGameData.greetingCardGuideLanguageIDs[0];
            Assert.Equal("[b]" + Lang(id) + "[-]", Text("ScenarioRoot/RookieGuideDialog/Spritebg/contentLabel"));
            Assert.Equal(0f, Time.timeScale);
            float frozen = Time.time;
            EngineHost.Run(1f);
            Assert.Equal(frozen, Time.time);

            GameHost.Click("ScenarioRoot/RookieGuideDialog/Spritebg");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Loading01", 1f));
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_1", 10f));
        }

        [Fact]
        public void Guide1WinCarriesTheSphereToTheFinishAndSavesProgress()
        {
            CharLittleGirl girl = Landed();
            int stars = CollectionStars.collectionStarsNums;
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.isPickUp, 3f));
            Assert.True(EngineHost.RunUntil(() => !girl.isPickUp, 6f));
            EngineHost.SetAxis("Vertical", 0f);

            Assert.Equal("[b]1/1[-]", Text("FinishBlock/EnergyTip/Label"));
            Assert.Equal(stars + 1, CollectionStars.collectionStarsNums);
            Assert.Equal("[b]" + Lang(137) + "[-]", Text("UIRoot/RookieGuideDialog/Spritebg/contentLabel"));
            Assert.True(GameHost.Find("FinishBlock/Win01").activeSelf);
            Assert.Null(GameObject.Find("Canvas/GameUI"));
            Assert.Null(GameObject.Find("UIRoot/PauseUI"));

            EngineHost.Run(1.2f);
            Assert.Equal(2, Singleton<GameDataManager>.Instance.CurRookieGuideProgress);
            Assert.Equal(2, PlayerPrefs.GetInt("CurRookieGuideProgress"));
            GameHost.Click("UIRoot/RestartButton");
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Loading01", 1f));
            Assert.Equal("RookieGuide_2", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);
        }

        [Fact]
        public void WalkingIntoWaterKillsTheGirlAndLoadsGameOver()
        {
            CharLittleGirl girl = Landed();
            int mark = TestSetup.Mark();
            EngineHost.SetAxis("Horizontal", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.isDead, 2f));
            EngineHost.SetAxis("Horizontal", 0f);
            Assert.Equal(1, Singleton<GameDataManager>.Instance.CurRookieGuideProgress);
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "GameOver_Girl", 1f));
            Assert.Contains(TestSetup.Since(mark), l => l.Contains("死亡"));

            // Its restart button tries the guide again, through the loading screen.
            GameHost.Click("UIRoot/Restart");
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "Loading01", 1f));
            Assert.Equal("RookieGuide_1", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);
        }

        [Fact]
        public void TheGirlCannotMoveAndSeesNoGameUiBeforeLanding()
        {
            StartWithProgress("RookieGuide_1", 1);
            CharLittleGirl girl = Girl();
            Assert.False(girl.canOperate);
            Assert.Null(GameObject.Find("Canvas/GameUI"));
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Step();
            Assert.Equal(0f, girl.transform.position.z);

            Assert.True(EngineHost.RunUntil(() => girl.canOperate, 2f));
            EngineHost.SetAxis("Vertical", 0f);
            GameHost.Find("Canvas/GameUI");
            Assert.Equal(0.5f, girl.transform.position.y, 2);
        }

        [Fact]
        public void TheStickMovesHerRelativeToTheCameraYaw()
        {
            CharLittleGirl girl = Landed();
            // The camera turned to look along +x: forward on the stick walks +x at Speed.
            Camera.main.transform.eulerAngles = new Vector3(45f, 90f, 0f);
            Vector3 start = girl.transform.position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 0f);
            Vector3 moved = girl.transform.position - start;
            Assert.Equal(1.5f, moved.x, 1);
            Assert.Equal(0f, moved.z, 2);
        }

        [Fact]
        public void FlyingDrainsStaminaAndStopsWhenItRunsOut()
        {
            CharLittleGirl girl = Landed();
            Image bar = GameObject.Find("Canvas/GameUI/Stamina").GetComponent<UIStamina>()._Slider;
            Assert.False(bar.gameObject.activeSelf);

            Press(true);
            float pressed = Time.time;
            EngineHost.Run(1f);
            Assert.True(girl.isFlying);
            Assert.Equal(5f, girl.Stamina, 0);
            Assert.True(bar.gameObject.activeSelf);
            Assert.Equal(0.5f, bar.fillAmount, 1);

            // A full stamina of 10 lasts 2 seconds; then she lands though the button is held.
            Assert.True(EngineHost.RunUntil(() => !girl.isFlying, 1.2f));
            Assert.Equal(2f, Time.time - pressed, 1);
            Assert.Equal(0f, girl.Stamina);
            Press(false);

            // On the ground it comes back at 5 a second, and the full bar hides again.
            EngineHost.Run(2.1f);
            Assert.Equal(10f, girl.Stamina);
            EngineHost.Run(1.1f);
            Assert.False(bar.gameObject.activeSelf);
        }

        [Fact]
        public void TheSphereIsNotPickedUpWhileFlying()
        {
            CharLittleGirl girl = Landed();
            Press(true);
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(1.6f);
            EngineHost.SetAxis("Vertical", 0f);
            Assert.True(girl.transform.position.z > 4.2f);
            Assert.False(girl.isPickUp);
            Assert.NotNull(GameObject.Find("EnergySphere"));

            // Landing on it is no new touch: she has to walk off and come back.
            Press(false);
            EngineHost.Run(0.5f);
            Assert.False(girl.isPickUp);
            EngineHost.SetAxis("Vertical", -1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.isPickUp, 1f));
            Assert.Equal(1.5f, girl.Speed, 3);
        }

        [Fact]
        public void TheSphereIsNotPickedUpBeforeItsCooldown()
        {
            StartWithProgress("RookieGuide_1", 1);
            CharLittleGirl girl = Girl();
            // The sphere lies where she lands, so she touches it in its first second.
            GameObject.Find("EnergySphere").transform.position = new Vector3(0f, 1f, 0.5f);
            EngineHost.Run(2f);
            Assert.True(girl.canOperate);
            Assert.False(girl.isPickUp);

            EngineHost.SetAxis("Vertical", -1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.isPickUp, 1f));
        }

        [Fact]
        public void PressingWhileCarryingPutsTheSphereDownInFront()
        {
            CharLittleGirl girl = Landed();
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.isPickUp, 3f));
            EngineHost.SetAxis("Vertical", 0f);
            EngineHost.Step();
            Assert.Null(GameObject.Find("EnergySphere"));

            int mark = TestSetup.Mark();
            Press(true);
            Press(false);
            Assert.DoesNotContain(TestSetup.Since(mark), l => l.StartsWith("Error"));
            Assert.False(girl.isPickUp);
            Assert.False(girl.isFlying);
            Assert.Equal(3f, girl.Speed, 3);
            Assert.Null(GameObject.Find("LittleGirl/Model/EnergyPivot/Energy"));
            GameObject dropped = GameObject.Find("EnergySphere(Clone)");
            Assert.NotNull(dropped.GetComponent<EnergySphere>());
            Assert.Null(dropped.GetComponent<HLEnergySphere>());
            Assert.True(Vector3.Distance(girl.FaceTo.transform.position, dropped.transform.position) < 0.1f);
        }
    }
}
