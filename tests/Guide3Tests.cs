/*
 * Plays rookie guide 3 end to end through the host: each fact enters the guide, advances the
 * engine with timed walks and clicks, and then checks GameController1's stage, flags and HP, the
 * replay singleton's status and UI objects found by path. The helpers build on one another.
 * Started closes the first cartoon so input is accepted, and NightWithBigDaddy carries on from
 * there to BigDaddy's entry. FillTheChest is a walk sequence that only fits the girl standing at
 * GameStartBlock, so it must run right after Started. Every wait takes a timeout in engine
 * seconds, and its boolean result is asserted, so a timeout fails the test.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rookie guide 3 (GameController1 and the _3 family): the three cartoons, the chest, the jar,
    /// the grass, the second gun, the loss by the snails and the win that leads to the main level.
    /// </summary>
    public class Guide3Tests
    {
        private static GameController1 Controller()
        {
            // Read from the singleton on every call rather than kept in a field, so each test gets
            // the instance the singleton holds after its own Enter call.
            return HLSingleton<GameController1>.Instance;
        }

        /// <summary>Enters guide 3, lets the girl walk in and closes the first cartoon's dialog.</summary>
        private static GameController1 Started()
        {
            Guides.Enter(3);
            // Eight seconds covers the girl's walk-in, which ends at the first cartoon's dialog.
            Guides.WaitForCartoonDialog(8f);
            GameHost.Click(Guides.CartoonDialog);
            GameController1 controller = Controller();
            // Checked here so that a guide which never hands over control fails at set-up, not
            // partway through a scripted walk.
            Assert.True(controller.CanOperate);
            return controller;
        }

        /// <summary>Plays the first night up to BigDaddy's control, with the girl away from GameStartBlock.</summary>
        private static GameController1 NightWithBigDaddy()
        {
            GameController1 controller = Started();
            // At nightfall the replay starts from GameStartBlock, so the girl is moved off it
            // first.
            Guides.GirlAway();
            // The wait covers the whole first day, which is why it is 35 s. Greeting(4) confirms
            // that the dialog is the second cartoon and not some other one.
            Assert.Equal(Guides.Greeting(4), Guides.WaitForCartoonDialog(35f));
            GameHost.Click(Guides.CartoonDialog);
            // Callers start with BigDaddy already walked in and under control.
            Assert.True(EngineHost.RunUntil(() => controller.bigDaddy.hasEnterIn, 3f));
            return controller;
        }

        /// <summary>The first sphere into the chest: up, then right and up.</summary>
        private static void FillTheChest()
        {
            // Guides.Walk takes an x and z direction and a time in seconds. These two legs, up for
            // 0.8 s and then diagonally for 3 s, reach the chest only when starting from
            // GameStartBlock.
            Guides.Walk(0f, 1f, 0.8f);
            Guides.Walk(1f, 1f, 3f);
        }

        [Fact]
        public void WalkInEndsInTheFirstCartoonThenTheGirlTakesInput()
        {
            Guides.Enter(3);
            GameController1 controller = Controller();
            CharLittleGirl_3 girl = controller.littleGirl;
            // Before the click, the walk-in has ended at GameStartBlock, the mission start is
            // already reported, and the game is paused with no input and no GameUI.
            Assert.Equal(Guides.Greeting(3), Guides.WaitForCartoonDialog(8f));
            Assert.True(Guides.FlatDistance(girl.transform.position, controller.GameStartBlock.position) < 0.1f);
            Assert.True(Guides.Sent("TDGAMission.OnBegin(tutorial 3)"));
            Assert.True(controller.isGamePause);
            Assert.False(controller.CanOperate);
            Assert.False(Guides.Shown("GameUI"));

            GameHost.Click(Guides.CartoonDialog);
            Assert.True(controller.CanOperate);
            Assert.False(controller.isGamePause);
            Assert.True(Guides.Shown("GameUI"));
            // Recording only begins once control passes to the player, and the night later replays
            // this recording.
            Assert.Equal(HLReplay_3.Status.Recording, HLSingleton<HLReplay_3>.Instance.stat);
            Vector3 before = girl.transform.position;
            Guides.Walk(-1f, 0f, 0.5f);
            // Half a second of walking left moves her 1.2 to 1.8 units, so her speed must lie
            // between about 2.4 and 3.6 units per second.
            Assert.InRange(before.x - girl.transform.position.x, 1.2f, 1.8f);
            // The clock is checked against a range rather than an exact value, because frame
            // timing varies.
            Assert.InRange(HLSingleton<HLDayNightController_3>.Instance._CurTime, 0.4f, 1f);
        }

        [Fact]
        public void NightReplaysTheGirlThenTheShadowsCartoonHandsOverToBigDaddyWhoShoots()
        {
            GameController1 controller = Started();
            HLReplay_3 replay = HLSingleton<HLReplay_3>.Instance;
            Guides.GirlAway();
            // At nightfall the stage becomes BigDaddyNormal and the girl's Box turns on.
            Assert.True(EngineHost.RunUntil(() => controller.Stage == GameController1.HLGameStage.BigDaddyNormal, 30f));
            Assert.True(controller.littleGirl.Box.activeSelf);
            // The replay first runs backwards, and the camera follows the shadow while it does.
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay_3.Status.InversePlaying, 2f));
            Assert.Same(replay.LittleGirlShadow, controller.smoothFollow.Target);

            Assert.Equal(Guides.Greeting(4), Guides.WaitForCartoonDialog(10f));
            // While the second cartoon is open, the camera is on BigDaddy and the replay is held
            // on Pause. Only the click sets it playing forwards.
            Assert.Same(controller.bigDaddy.gameObject, controller.smoothFollow.Target);
            Assert.Equal(HLReplay_3.Status.Pause, replay.stat);
            GameHost.Click(Guides.CartoonDialog);
            Assert.True(controller.hasPlaySecondCartoon);
            Assert.Equal(HLReplay_3.Status.Playing, replay.stat);
            Assert.True(EngineHost.RunUntil(() => controller.bigDaddy.hasEnterIn && controller.CanOperate, 3f));

            // The helper receives a reader of ammoNums rather than a number, so it can compare the
            // count before and after its tap.
            Guides.TapFiresOneRound(() => controller.bigDaddy.ammoNums);
        }

        [Fact]
        public void ARewindAskedAgainAfterTheShadowsWalkRunsBackFromWhereHerDayEnded()
        {
            GameController1 controller = NightWithBigDaddy();
            HLReplay_3 replay = HLSingleton<HLReplay_3>.Instance;
            HLDayNightController_3 clock = HLSingleton<HLDayNightController_3>.Instance;
            // Her hiding place is where her recorded day ends.
            Vector3 hidden = controller.littleGirl.transform.position;

            // The night holds (test set-up) until the shadow has walked her whole day.
            float night = clock._CurTime;
            // The lambda writes the stored night time back on every frame, so dawn never arrives.
            // That gives the forward replay time to reach its end, which is marked by Stop.
            Assert.True(EngineHost.RunUntil(() => { clock._CurTime = night; return replay.stat == HLReplay_3.Status.Stop; }, 60f));

            // The rewind asked once more, with no new recording: it starts where she hid.
            replay.InverseReplay();
            // Within 0.5 units of where she hid shows that the second backward run starts from the
            // recording's last frame, not from where the shadow stopped.
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay_3.Status.InversePlaying, 3f));
            Assert.True(Guides.FlatDistance(replay.LittleGirlShadow.transform.position, hidden) < 0.5f);
        }

        [Fact]
        public void TheJarNearBigDaddyShowsItselfPlaysTheThirdCartoonAndHeals()
        {
            GameController1 controller = NightWithBigDaddy();
            HLItemJar_3 jar = Object.FindObjectOfType<HLItemJar_3>();
            Assert.False(controller.hasPlayThirdCartoon);
            // HP is set to 4 so the jar's heal shows as a rise to exactly 6.
            controller.HP = 4;
            // After NightWithBigDaddy it is BigDaddy who walks. Moving up and left brings him near
            // the jar, and that opens the third cartoon within 4 s.
            Guides.Walk(-1f, 1f, 0.9f);

            Assert.Equal(Guides.Greeting(5), Guides.WaitForCartoonDialog(4f));
            GameHost.Click(Guides.CartoonDialog);
            Assert.True(controller.hasPlayThirdCartoon);
            // The jar's renderer becomes enabled once the third cartoon is closed.
            Assert.True(jar.meshRenderer.enabled);
            Guides.Walk(-1f, 1f, 0.7f);
            Guides.Walk(-1f, 0f, 0.5f);
            // Unity's overloaded == makes a destroyed object compare equal to null, so this waits
            // for the jar to be used up.
            Assert.True(EngineHost.RunUntil(() => jar == null, 1f));
            Assert.True(EngineHost.RunUntil(() => controller.HP == 6, 1f));
        }

        [Fact]
        public void DawnGivesTheGirlBackAndLetsHerFly()
        {
            GameController1 controller = NightWithBigDaddy();
            CharLittleGirl_3 girl = controller.littleGirl;
            // Dawn returns the stage to LittleGirlNormal. The camera goes back to her, BigDaddy
            // hides, and her Box turns off.
            Assert.True(EngineHost.RunUntil(() => controller.Stage == GameController1.HLGameStage.LittleGirlNormal, 30f));
            Assert.Same(girl.gameObject, controller.smoothFollow.Target);
            Assert.True(controller.bigDaddy.isInHiding);
            Assert.False(girl.Box.activeSelf);
            // The interact button is hidden at first and only appears within the next 2 s,
            // together with canFly.
            Assert.False(Guides.Shown("GameUI/InteractButton"));

            Assert.True(EngineHost.RunUntil(() => Guides.Shown("GameUI/InteractButton"), 2f));
            Assert.True(girl.canFly);
            GameHost.Press("GameUI/InteractButton");
            // Holding the button for 1 s keeps her flying and leaves her stamina between 4 and 6.
            EngineHost.Run(1f);
            Assert.True(girl.isFlying);
            Assert.InRange(girl.Stamina, 4f, 6f);
            GameHost.Release("GameUI/InteractButton");
            // No engine step runs between the release and this check, so flight must stop
            // immediately on release.
            Assert.False(girl.isFlying);
        }

        [Fact]
        public void BigDaddyBackOutOfTheBoxWithinItsAnimationStaysInSight()
        {
            GameController1 controller = NightWithBigDaddy();
            BigDaddy_3 bigDaddy = controller.bigDaddy;
            // The hide is started and stopped directly, 0.5 s apart, so only the timing of an
            // interrupted hide is under test.
            bigDaddy.StartHiding();
            EngineHost.Run(0.5f);
            bigDaddy.StopHiding();
            // Past the 1.5 s after which a finished hide swaps his model for the box.
            EngineHost.Run(1.5f);
            // The model stays active and the box stays off, so the delayed swap must not fire
            // after StopHiding.
            Assert.True(bigDaddy.transform.Find("Model").gameObject.activeSelf);
            Assert.False(bigDaddy.Box.activeSelf);
        }

        [Fact]
        public void SnailContactCostsHpAndHpZeroIsGameOverWithTheGuideResult()
        {
            GameController1 controller = Started();
            // No input is given, so the snails reach the girl on their own. A single contact takes
            // HP from 8 to 6.
            Assert.True(EngineHost.RunUntil(() => controller.HP < 8, 25f));
            Assert.Equal(6, controller.HP);
            // Four hearts of 2 HP each make 8. At 6 HP the first three read heart_2 and the last
            // reads heart_0.
            Assert.Equal(new[] { "heart_2", "heart_2", "heart_2", "heart_0" }, Guides.Hearts("UI Root/Game/StatusArea"));

            // She keeps taking hits until HP reaches 0, which brings up the result panel with the
            // guide's buttons and hides the weapon switch.
            Assert.True(EngineHost.RunUntil(() => controller.HP == 0, 10f));
            Assert.True(Guides.Shown("UI Root/Result"));
            Assert.True(Guides.Shown("UI Root/GameOver"));
            Assert.True(Guides.Shown("UI Root/RestartButton"));
            Assert.False(Guides.Shown("UI Root/Game/ChangeWeapon"));
            // The failure report carries the guide name and a fixed reason string.
            Assert.True(Guides.Sent("TDGAMission.OnFailed(tutorial 3, 角色死亡)"));

            GameHost.Click("UI Root/Result/MenuButton");
            Assert.Equal("LogIn", EngineHost.CurrentScene);
            // A loss leaves progress at 3, so this guide is entered again.
            Assert.Equal(3, GameDataManager.Instance.CurRookieGuideProgress);
        }

        [Fact]
        public void TheFullChestThenTwoSpheresInFinishBlockWinAndLeadToTheMainLevel()
        {
            GameController1 controller = Started();
            FillTheChest();
            // The first sphere fills the chest to one sphere, and that shows the chest's pot_jihuo
            // effect.
            Assert.Equal(1, controller.littleGirl.chest_3.curEnergyCnt);
            Assert.True(Guides.Shown("Map/SamllChest/Model/pot_jihuo"));
            Guides.Walk(0f, -1f, 0.8f);
            Guides.Walk(-1f, 1f, 2.8f);
            // A second sphere, delivered to FinishBlock once the chest is full, counts as 1 of 2.
            // The label is wrapped in [b] and [-] bold tags.
            Assert.Equal(1, controller.curEnergy);
            Assert.Equal("[b]1/2[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));
            Guides.Walk(-1f, 0f, 0.9f);
            Guides.Walk(0f, -1f, 1.2f);
            // A third sphere is picked up and carried to FinishBlock, which brings the count to 2
            // and wins.
            Assert.True(controller.littleGirl.isPickUp);
            Guides.Walk(1f, 1f, 3f);

            Assert.Equal(2, controller.curEnergy);
            Assert.True(Guides.Shown("Map/FinishBlock/Win01"));
            // The win shows the guide dialog with language string 139 and reports the mission as
            // completed.
            Assert.Equal(Guides.Lang(139), Guides.Text(Guides.GuideDialog + "/contentLabel"));
            Assert.True(Guides.Sent("TDGAMission.OnCompleted(tutorial 3)"));
            // After 0.6 s the progress has moved on to 4 and all rookie guides count as passed.
            EngineHost.Run(0.6f);
            Assert.Equal(4, GameDataManager.Instance.CurRookieGuideProgress);
            Assert.True(GameDataManager.Instance.HasPassAllRookieGuides);

            GameHost.Click(Guides.GuideDialog);
            GameHost.Click("UI Root/RestartButton");
            // Restart after the win goes through Loading01, with the cut scene set to prototype0.
            Assert.Equal("Loading01", EngineHost.CurrentScene);
            Assert.Equal("prototype0", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);
        }

        [Fact]
        public void FinishBlockTakesNoEnergyUntilTheChestIsFull()
        {
            GameController1 controller = Started();
            CharLittleGirl_3 girl = controller.littleGirl;
            // Four seconds straight up takes her to the far sphere, past z 7, while the chest is
            // still empty.
            Guides.Walk(0f, 1f, 4f);
            Assert.True(girl.isPickUp);
            Assert.True(girl.transform.position.z > 7f);
            // She carries a sphere but FinishBlock still shows 0 of 2.
            Assert.Equal(0, controller.curEnergy);
            Assert.Equal("[b]0/2[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));

            // Into the chest; with the next sphere FinishBlock counts.
            Guides.Walk(1f, 0f, 2.2f);
            Guides.Walk(0f, -1f, 0.5f);
            Assert.Equal(1, girl.chest_3.curEnergyCnt);
            // Dropping the sphere into the chest fills it and clears isPickUp. The next walk down
            // picks up another sphere.
            Assert.False(girl.isPickUp);
            Guides.Walk(0f, -1f, 1f);
            Assert.True(girl.isPickUp);
            Guides.Walk(-1f, 1f, 3.2f);
            // With the chest full, this delivery counts and the label reads 1 of 2.
            Assert.Equal(1, controller.curEnergy);
            Assert.Equal("[b]1/2[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));
        }

        [Fact]
        public void BigDaddyOpensTheFullChestAndTakesTheSecondGun()
        {
            GameController1 controller = Started();
            FillTheChest();
            // After the chest is filled she walks on up for 1.5 s, so the night's replay starts
            // away from GameStartBlock without GirlAway.
            Guides.Walk(0f, 1f, 1.5f);
            Guides.WaitForCartoonDialog(35f);
            GameHost.Click(Guides.CartoonDialog);
            BigDaddy_3 bigDaddy = controller.bigDaddy;
            Assert.True(EngineHost.RunUntil(() => bigDaddy.hasEnterIn, 3f));
            // The weapon switch stays hidden until the second gun is taken.
            Assert.False(Guides.Shown("UI Root/Game/ChangeWeapon"));
            Guides.Shoot(4);

            // Up, then right into the chest.
            Guides.Walk(0f, 1f, 1.9f);
            Guides.Walk(1f, 0f, 1.2f);
            // Walking BigDaddy into the full chest gives him the second weapon, removes the chest
            // and shows ChangeWeapon.
            Assert.True(EngineHost.RunUntil(() => bigDaddy.hasActiveSecondWeapon, 3f));
            Assert.False(Guides.Shown("Map/SamllChest"));
            Assert.True(Guides.Shown("UI Root/Game/ChangeWeapon"));
            // He still holds the submachine gun afterwards. Each click on ChangeWeapon alternates
            // between that and the shotgun.
            Assert.IsType<SubmachineGun>(bigDaddy.curWeapon);
            GameHost.Click("UI Root/Game/ChangeWeapon");
            Assert.IsType<ShotGun>(bigDaddy.curWeapon);
            GameHost.Click("UI Root/Game/ChangeWeapon");
            Assert.IsType<SubmachineGun>(bigDaddy.curWeapon);
        }

        [Fact]
        public void GrassHidesTheGirlFromTheSnails()
        {
            GameController1 controller = Started();
            CharLittleGirl_3 girl = controller.littleGirl;
            // Into the grass at the back left.
            Guides.Walk(-1f, 0f, 1.33f);
            Guides.Walk(0f, 1f, 2.67f);
            EngineHost.Run(0.1f);
            Assert.True(girl.InGrass);
            // The test waits for a snail to spawn, then 1 s more before reading its state.
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<HLEnemy_3>() != null, 20f));
            EngineHost.Run(1f);
            HLBehaviourAIEnemy_3 snail = Object.FindObjectOfType<HLBehaviourAIEnemy_3>();
            // The snail stays Idle while she is in the grass. One step out to the right sets it to
            // Chase.
            Assert.Equal(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Idle, snail.GetStat());

            Guides.Walk(1f, 0f, 1f);
            EngineHost.Run(0.1f);
            Assert.False(girl.InGrass);
            Assert.Equal(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Chase, snail.GetStat());
        }

        [Fact]
        public void BigDaddyOnTheShadowsPathLogsNoError()
        {
            // Since(mark) returns only the log lines written after this point.
            int mark = TestSetup.Mark();
            // The girl stands a moment at GameStartBlock, where the replay, and so the shadow,
            // begins and where BigDaddy walks in.
            GameController1 controller = Started();
            // She stands 1.5 s at GameStartBlock, so her recording, and the shadow's path, begin
            // where BigDaddy walks in.
            EngineHost.Run(1.5f);
            Guides.GirlAway();
            Guides.WaitForCartoonDialog(35f);
            GameHost.Click(Guides.CartoonDialog);
            GameObject shadow = HLSingleton<HLReplay_3>.Instance.LittleGirlShadow;
            // The wait ends when the shadow and BigDaddy are within 0.5 units of each other. The
            // extra 0.5 s keeps them touching across several frames.
            Assert.True(EngineHost.RunUntil(() => Guides.FlatDistance(shadow.transform.position, controller.bigDaddy.transform.position) < 0.5f, 5f));
            EngineHost.Run(0.5f);
            // Nothing logged during that contact may mention BigDaddy_3.OnTriggerStay.
            Assert.DoesNotContain(TestSetup.Since(mark), line => line.Contains("BigDaddy_3.OnTriggerStay"));
        }
    }
}
