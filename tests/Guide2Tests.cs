/*
 * The tests play rookie guide 2 end to end through the host and read back the game's singletons
 * after each step. Guides holds the steps shared with guide 3: entering a guide, holding the
 * stick, tapping fire, and reading labels, hearts and the sent mission calls. Each fact starts
 * from Guides.Enter, usually through Started, which waits for the walk-in to end, or through
 * NightWithBigDaddy, which also dismisses both night cartoons so that BigDaddy can be driven.
 * Enter reseeds Random and clears the sent-call list, so one test's calls and snail markers do not
 * carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using Xunit;

namespace Tests
{
    /// <summary>What the tests of rookie guides 2 and 3 do alike.</summary>
    internal static class Guides
    {
        /// <summary>
        /// The cartoons show their dialog under ScenarioRoot, while the win message at FinishBlock
        /// uses the UI Root dialog below (see the check after the three spheres are carried in).
        /// </summary>
        public const string CartoonDialog = "ScenarioRoot/RookieGuideDialog/Spritebg";
        public const string GuideDialog = "UI Root/RookieGuideDialog/Spritebg";
        public const string FireButton = "GameUI/FireButton";

        /// <summary>
        /// Enters rookie guide n through the host, which enters it as the game does (its saved
        /// progress, then CutScene and the loading screen); returns when the loading screen has
        /// closed, which starts the girl's walk-in. The snails' markers are drawn from a fixed seed.
        /// </summary>
        public static void Enter(int n)
        {
            // Seeding with the guide number makes the marker draw the same on every run, which the
            // route, spawn and snail tests depend on.
            UnityEngine.Random.InitState(n);
            // Clearing before the start means Sent sees only calls made from this entry on, such
            // as the OnBegin for tutorial 2 that the walk-in test checks.
            TalkingDataGA.Sent.Clear();
            GameHost.Start("RookieGuide_" + n);
            // Both conditions must hold: the scene name alone is already true while LoadingRoot is
            // still up. The 15 s limit has to cover CutScene as well as the loading screen.
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_" + n && GameObject.Find("LoadingRoot") == null, 15f));
        }

        /// <summary>Holds the stick for a while, then lets it go.</summary>
        public static void Walk(float horizontal, float vertical, float seconds)
        {
            // Both axes go back to zero at the end, so consecutive Walk calls act as separate
            // straight legs rather than one held diagonal.
            EngineHost.SetAxis("Horizontal", horizontal);
            EngineHost.SetAxis("Vertical", vertical);
            EngineHost.Run(seconds);
            EngineHost.SetAxis("Horizontal", 0f);
            EngineHost.SetAxis("Vertical", 0f);
        }

        /// <summary>
        /// Takes the girl to the far left of the level, away from the spheres, from the snails
        /// that come behind GameStartBlock and from where BigDaddy walks in at night.
        /// </summary>
        public static void GirlAway()
        {
            // The leg lengths decide where she stops; a different spot can put her in the snails'
            // path, and their contact costs HP, as the game-over test shows.
            Walk(-1f, 0f, 1.5f);
            Walk(0f, 1f, 3f);
        }

        /// <summary>Taps the fire button a few times, a moment apart.</summary>
        public static void Shoot(int taps)
        {
            for (int i = 0; i < taps; i++)
            {
                GameHost.Click(FireButton);
                EngineHost.Run(0.3f);
            }
        }

        /// <summary>A tap on the fire button spends one of BigDaddy's 200 rounds, and the button's count shows it.</summary>
        public static void TapFiresOneRound(Func<int> ammoNums)
        {
            // The fire button's count is a UnityEngine.UI Text, unlike the dialog and result
            // labels, which are read as UILabel.
            Text ammo = GameHost.Find(FireButton + "/Text").GetComponent<Text>();
            // Checking both the delegate's count and the button's text makes a model and display
            // that disagree fail: 200 before the tap, 199 in both after it.
            Assert.Equal("200", ammo.text);
            GameHost.Click(FireButton);
            EngineHost.Run(0.3f);
            Assert.Equal(199, ammoNums());
            Assert.Equal("199", ammo.text);
        }

        public static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        /// <summary>
        /// Runs until a cartoon has played and its dialog shows (time stands still then), and
        /// returns its text.
        /// </summary>
        public static string WaitForCartoonDialog(float seconds)
        {
            // The dialog being found is not enough on its own; the test also waits for
            // Time.timeScale to reach 0, which marks that the cartoon has finished and play has
            // stopped.
            Assert.True(EngineHost.RunUntil(() => Shown(CartoonDialog) && Time.timeScale == 0f, seconds));
            return Text(CartoonDialog + "/contentLabel");
        }

        public static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        public static string Lang(int id)
        {
            // Labels carry the [b] and [-] markup around their text, so wrapping the looked-up
            // string lets Lang(138) be compared with a label's text directly.
            return "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(id) + "[-]";
        }

        /// <summary>The cartoon dialog text for the guide's n-th entry of greetingCardGuideLanguageIDs.</summary>
        public static string Greeting(int index)
        {
            // The guide-2 tests use index 1 for the first night cartoon and index 2 for the
            // second.
            return Lang(Singleton<TableDataManager>.Instance.GetGameData.greetingCardGuideLanguageIDs[index]);
        }

        /// <summary>
        /// a and b are copies of the caller's structs, so zeroing y leaves the caller's positions
        /// alone; only ground distance counts. For example, (1, 0, 0) and (1, 2, 0.05) are 0.05
        /// apart.
        /// </summary>
        public static float FlatDistance(Vector3 a, Vector3 b)
        {
            a.y = 0f;
            b.y = 0f;
            return Vector3.Distance(a, b);
        }

        public static bool Sent(string call)
        {
            // The match is on the whole call text, arguments included, so a test must spell the
            // call exactly as it was recorded.
            return TalkingDataGA.Sent.Contains(call);
        }

        /// <summary>The heart sprites of a status area, left to right.</summary>
        public static string[] Hearts(string statusArea)
        {
            // The order is that of GetComponentsInChildren under the status area; at HP 6 of 8 the
            // test expects three heart_2 sprites followed by one heart_0.
            return GameHost.Find(statusArea).GetComponentsInChildren<HLUIHeart>()
                .Select(h => h.transform.Find("Sprite").GetComponent<UISprite>().spriteName).ToArray();
        }
    }

    /// <summary>
    /// Rookie guide 2 (GameController and the _2 family): the walk-in, the night with its
    /// cartoons, the replay and BigDaddy, the dawn, the loss by the snails, the win at FinishBlock.
    /// </summary>
    public class Guide2Tests
    {
        private static GameController Controller()
        {
            // The singleton is read anew on each call, so after a retry reloads the scene this
            // returns the new controller, not the one from before.
            return HLSingleton<GameController>.Instance;
        }

        /// <summary>Enters guide 2 and lets the girl walk in.</summary>
        private static GameController Started()
        {
            Guides.Enter(2);
            GameController controller = Controller();
            // CanOperate turning true is the sign that the walk-in has ended and the stick now
            // moves the girl.
            Assert.True(EngineHost.RunUntil(() => controller.CanOperate, 5f));
            return controller;
        }

        /// <summary>Plays the first night up to BigDaddy's control, with the girl away from GameStartBlock.</summary>
        private static GameController NightWithBigDaddy()
        {
            GameController controller = Started();
            Guides.GirlAway();
            // The first cartoon gets up to 35 s because it comes only when night falls on the
            // clock; the second follows the rewind and gets 10 s. Each click dismisses one dialog.
            Guides.WaitForCartoonDialog(35f);
            GameHost.Click(Guides.CartoonDialog);
            Guides.WaitForCartoonDialog(10f);
            GameHost.Click(Guides.CartoonDialog);
            Assert.True(EngineHost.RunUntil(() => controller.CanOperate, 3f));
            return controller;
        }

        [Fact]
        public void GirlWalksInToGameStartBlockThenTakesInput()
        {
            Guides.Enter(2);
            GameController controller = Controller();
            CharLittleGirl_2 girl = controller.littleGirl;
            // Before the walk-in ends, the player has no control and GameUI is hidden, yet the
            // mission's begin call has already been sent.
            Assert.False(controller.CanOperate);
            Assert.False(Guides.Shown("GameUI"));
            Assert.True(Guides.Sent("TDGAMission.OnBegin(tutorial 2)"));

            Assert.True(EngineHost.RunUntil(() => controller.CanOperate, 5f));
            Assert.True(Guides.FlatDistance(girl.transform.position, controller.GameStartBlock.position) < 0.1f);
            Assert.True(controller.startTime);
            Assert.True(Guides.Shown("GameUI"));
            Assert.True(Guides.Shown("UI Root/Game/TimePanel"));

            Vector3 before = girl.transform.position;
            Guides.Walk(0f, 1f, 0.5f);
            // Half a second forward must move her 1.2 to 1.8 along z; at the speed of 3 checked in
            // the carrying test, that is about 1.5. The clock having run 0.5 to 2 s shows the day
            // started along with control.
            Assert.InRange(girl.transform.position.z - before.z, 1.2f, 1.8f);
            Assert.InRange(HLSingleton<HLDayNightController_2>.Instance._CurTime, 0.5f, 2f);
        }

        [Fact]
        public void NightHidesTheGirlPlaysTheCartoonsAndReplayThenBigDaddyShoots()
        {
            GameController controller = Started();
            CharLittleGirl_2 girl = controller.littleGirl;
            HLReplay_2 replay = HLSingleton<HLReplay_2>.Instance;
            SmoothFollow follow = controller.smoothFollow;
            Guides.GirlAway();

            Assert.Equal(Guides.Greeting(1), Guides.WaitForCartoonDialog(35f));
            Assert.Equal(GameController.HLGameStage.BigDaddyNormal, controller.Stage);
            // Her Box being active while the first cartoon shows is what hides her for the night;
            // the stage has already become BigDaddyNormal.
            Assert.True(girl.Box.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            GameHost.Click(Guides.CartoonDialog);
            Assert.True(controller.hasPlayFirstCartoon);

            // After the first click the replay runs backward: the camera follows the shadow, the
            // grayscale effect is on, and GameUI is hidden.
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay_2.Status.InversePlaying, 3f));
            Assert.Same(replay.LittleGirlShadow, follow.Target);
            Assert.True(controller.mainCamera.GetComponent<Grayscale>().enabled);
            Assert.False(Guides.Shown("GameUI"));

            Assert.Equal(Guides.Greeting(2), Guides.WaitForCartoonDialog(10f));
            // The grayscale effect must be off again by the time the second cartoon's dialog
            // shows.
            Assert.False(controller.mainCamera.GetComponent<Grayscale>().enabled);
            GameHost.Click(Guides.CartoonDialog);
            Assert.True(EngineHost.RunUntil(() => controller.CanOperate, 3f));
            // After the second cartoon the camera follows BigDaddy, the replay plays forward, and
            // BigDaddy stands on GameStartBlock within 0.1.
            Assert.Same(controller.bigDaddy.gameObject, follow.Target);
            Assert.Equal(HLReplay_2.Status.Playing, replay.stat);
            Assert.True(Guides.FlatDistance(controller.bigDaddy.transform.position, controller.GameStartBlock.position) < 0.1f);

            Guides.TapFiresOneRound(() => controller.bigDaddy.ammoNums);
        }

        [Fact]
        public void ARewindAskedAgainAfterTheShadowsWalkRunsBackFromWhereHerDayEnded()
        {
            GameController controller = NightWithBigDaddy();
            HLReplay_2 replay = HLSingleton<HLReplay_2>.Instance;
            HLDayNightController_2 clock = HLSingleton<HLDayNightController_2>.Instance;
            Vector3 hidden = controller.littleGirl.transform.position;

            // The night holds (test set-up) until the shadow has walked her whole day.
            float night = clock._CurTime;
            // The predicate writes the saved night time back on every check, so the clock cannot
            // reach dawn; this gives the replay time to reach Stop. The 60 s limit covers the
            // shadow's whole walk.
            Assert.True(EngineHost.RunUntil(() => { clock._CurTime = night; return replay.stat == HLReplay_2.Status.Stop; }, 60f));

            // The rewind asked once more, with no new recording: it starts where she hid.
            replay.InverseReplay();
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay_2.Status.InversePlaying, 3f));
            // A gap of up to 0.5 is allowed between the shadow and the spot where the girl hid.
            Assert.True(Guides.FlatDistance(replay.LittleGirlShadow.transform.position, hidden) < 0.5f);
        }

        [Fact]
        public void DawnHidesBigDaddyAndGivesTheGirlBack()
        {
            GameController controller = NightWithBigDaddy();
            CharLittleGirl_2 girl = controller.littleGirl;
            // The stage turns back to LittleGirlNormal before control returns: CanOperate is still
            // false at that moment and must become true within 1 s.
            Assert.True(EngineHost.RunUntil(() => controller.Stage == GameController.HLGameStage.LittleGirlNormal, 30f));
            Assert.False(controller.CanOperate);
            Assert.True(EngineHost.RunUntil(() => controller.CanOperate, 1f));

            Assert.Same(girl.gameObject, controller.smoothFollow.Target);
            Assert.False(controller.bigDaddy.enabled);
            Assert.True(controller.bigDaddy.isInHiding);
            Assert.False(Guides.Shown(Guides.FireButton));
            Assert.False(girl.Box.activeSelf);
            // At dawn the replay is recording again, ready for the next night.
            Assert.Equal(HLReplay_2.Status.Recording, HLSingleton<HLReplay_2>.Instance.stat);
            Assert.Equal(HLDayNightController_2.PeriodOfDayType.Day, HLSingleton<HLDayNightController_2>.Instance._PeriodOfDay);

            Vector3 before = girl.transform.position;
            Guides.Walk(0f, 1f, 0.5f);
            // More than 1 unit in 0.5 s proves she is not at the carrying speed, since 1.5 × 0.5 =
            // 0.75.
            Assert.True(girl.transform.position.z - before.z > 1f);
        }

        [Fact]
        public void BigDaddyBackOutOfTheBoxWithinItsAnimationStaysInSight()
        {
            GameController controller = NightWithBigDaddy();
            BigDaddy_2 bigDaddy = controller.bigDaddy;
            // StopHiding comes 0.5 s after StartHiding, while the hide is still playing, so the
            // swap to the box must not happen afterwards.
            bigDaddy.StartHiding();
            EngineHost.Run(0.5f);
            bigDaddy.StopHiding();
            // Past the 1.5 s after which a finished hide swaps his model for the box.
            EngineHost.Run(1.5f);
            Assert.True(bigDaddy.transform.Find("Model").gameObject.activeSelf);
            Assert.False(bigDaddy.Box.activeSelf);
        }

        [Fact]
        public void SnailContactCostsHpAndHpZeroIsGameOverWithTheGuideResult()
        {
            GameController controller = Started();
            // The loop stops at the first drop below 8, and the next line requires exactly 6, so a
            // single snail contact costs 2 HP.
            Assert.True(EngineHost.RunUntil(() => controller.HP < 8, 25f));
            Assert.Equal(6, controller.HP);
            Assert.Equal(new[] { "heart_2", "heart_2", "heart_2", "heart_0" }, Guides.Hearts("UI Root/Game/StatusArea"));

            Assert.True(EngineHost.RunUntil(() => controller.HP == 0, 10f));
            Assert.True(controller.isGamePause);
            Assert.True(Guides.Shown("UI Root/Result"));
            Assert.True(Guides.Shown("UI Root/GameOver"));
            Assert.True(Guides.Shown("UI Root/RestartButton"));
            Assert.False(Guides.Shown("GameUI"));
            // The result labels put a space before [-], and the gold label adds a plus sign;
            // progress staying at 2 means a loss does not open guide 3.
            Assert.Equal("[b]" + CollectionStars.collectionStarsNums + " [-]", Guides.Text("UI Root/Result/StarLabel"));
            Assert.Equal("[b]+" + CollectionGold.collectionGoldNums + " [-]", Guides.Text("UI Root/Result/GoldLabel"));
            Assert.Equal("[b]" + GameDataManager.Instance.PlayerCoin + " [-]", Guides.Text("UI Root/Result/AllGold"));
            Assert.Equal("[b]" + GameDataManager.Instance.BestStar + " [-]", Guides.Text("UI Root/Result/BestStar"));
            Assert.True(Guides.Sent("TDGAMission.OnFailed(tutorial 2, 角色死亡)"));
            Assert.Equal(2, GameDataManager.Instance.CurRookieGuideProgress);

            // Retry: CutScene enters guide 2 again.
            GameHost.Click("UI Root/Result/QuitButton");
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_2", 3f));
            // Controller() is looked up inside the predicate because the reload replaces the
            // singleton; the new run must start again at 8 HP.
            Assert.True(EngineHost.RunUntil(() => Controller() != null && Controller().CanOperate, 10f));
            Assert.Equal(8, Controller().HP);
        }

        [Fact]
        public void CarryingThreeSpheresIntoFinishBlockWinsAndOpensGuide3()
        {
            GameController controller = Started();
            CharLittleGirl_2 girl = controller.littleGirl;
            // Each leg's direction and duration form a fixed path through the seeded level.
            // Changing any leg can miss a sphere or FinishBlock, and the energy counts checked
            // after the first, second and last legs show which stretch went wrong.
            Guides.Walk(0f, 1f, 3.8f);
            Assert.Equal(1, controller.curEnergy);
            Assert.Equal("[b]1/3[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));
            Guides.Walk(1f, 0f, 1f);
            Guides.Walk(0f, -1f, 1.05f);
            Guides.Walk(-1f, 1f, 3f);
            Assert.Equal(2, controller.curEnergy);
            Guides.Walk(-1f, 0f, 0.78f);
            Guides.Walk(0f, -1f, 1.3f);
            Assert.True(girl.isPickUp);
            Guides.Walk(1f, 1f, 3f);

            Assert.Equal(3, controller.curEnergy);
            Assert.Equal("[b]3/3[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));
            Assert.True(Guides.Shown("Map/FinishBlock/Win01"));
            Assert.True(Guides.Shown("Map/FinishBlock/Win02"));
            // The win shows the UI Root dialog with language string 138, hides the game UI and
            // sends the completed call. Progress is still 2 at that moment.
            Assert.Equal(Guides.Lang(138), Guides.Text(Guides.GuideDialog + "/contentLabel"));
            Assert.False(Guides.Shown("UI Root/Game"));
            Assert.True(Guides.Sent("TDGAMission.OnCompleted(tutorial 2)"));
            Assert.Equal(2, GameDataManager.Instance.CurRookieGuideProgress);

            EngineHost.Run(1.1f);
            // Progress becomes 3 within the next 1.1 s, and only after that do the clicks that
            // lead on to RookieGuide_3 come.
            Assert.Equal(3, GameDataManager.Instance.CurRookieGuideProgress);
            GameHost.Click(Guides.GuideDialog);
            GameHost.Click("UI Root/RestartButton");
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_3", 3f));
            // Guide 3 set up as far as its first cartoon (the Scenario scene it loads holds its
            // delegates), so that no half-loaded guide is left to the next test.
            Assert.True(EngineHost.RunUntil(() => HLSingleton<ScenarioLogic>.Instance != null && GameObject.Find("LoadingRoot") == null, 10f));
        }

        [Fact]
        public void CarryingHalvesTheGirlsSpeedAndTheFinishTakesOnlyCarriedEnergy()
        {
            GameController controller = Started();
            CharLittleGirl_2 girl = controller.littleGirl;
            // Empty-handed to FinishBlock and back: nothing is counted.
            Guides.Walk(1f, 0f, 0.5f);
            Guides.Walk(0f, 1f, 2.5f);
            Guides.Walk(-1f, 0f, 0.5f);
            Assert.Equal(0, controller.curEnergy);
            Assert.Equal("[b]0/3[-]", Guides.Text("Map/FinishBlock/UIRoot/Sprite/Label"));

            Guides.Walk(0f, -1f, 1.6f);
            Assert.True(girl.isPickUp);
            // Picking up a sphere halves her speed from 3 to 1.5 and shows the carried energy;
            // delivering it restores 3 and clears isPickUp.
            Assert.Equal(1.5f, girl.Speed);
            Assert.True(girl.pickUpEnergy.activeSelf);
            Guides.Walk(0f, 1f, 2.5f);
            Assert.Equal(1, controller.curEnergy);
            Assert.False(girl.isPickUp);
            Assert.Equal(3f, girl.Speed);
        }

        [Fact]
        public void SnailsComeFromTheMarkersBeforeNightAndEveryFiveSecondsAtNight()
        {
            GameController controller = Started();
            HLDayNightController_2 clock = HLSingleton<HLDayNightController_2>.Instance;
            Guides.GirlAway();
            // The first snail must appear while the clock reads 15 to 17, which is before night.
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<HLEnemy_2>() != null, 20f));
            Assert.InRange(clock._CurTime, 15f, 17f);
            HLEnemy_2 snail = UnityEngine.Object.FindObjectOfType<HLEnemy_2>();
            Vector3 at = snail.transform.position;
            // The last entry of spawnEnemyPos is left out, so the first snail must stand on one of
            // the other markers.
            Assert.Contains(controller.spawnEnemyPos.Take(controller.spawnEnemyPos.Count - 1), p => Guides.FlatDistance(p, at) < 0.01f);
            Assert.NotNull(snail.GetComponent<HLRoleAIChaser_2>());
            Assert.NotNull(snail.GetComponent<HLBehaviourAIEnemy_2>());
            Assert.True(Guides.Shown("UI Root/Game/StatusArea"));

            // It chases the girl.
            float before = Guides.FlatDistance(snail.transform.position, controller.littleGirl.transform.position);
            EngineHost.Run(1f);
            Assert.True(Guides.FlatDistance(snail.transform.position, controller.littleGirl.transform.position) < before);

            // At night the clock stops for the cartoons and the replay; once it runs again a snail
            // comes every five seconds.
            Guides.WaitForCartoonDialog(20f);
            GameHost.Click(Guides.CartoonDialog);
            Guides.WaitForCartoonDialog(10f);
            GameHost.Click(Guides.CartoonDialog);
            // Each check compares the number of snails with the previous count and records
            // Time.time when it has grown. Two snails appearing within one check count as one
            // spawn. RunUntil's result is not asserted here; the count check that follows catches
            // a shortfall.
            List<float> spawns = new List<float>();
            int count = UnityEngine.Object.FindObjectsOfType<HLEnemy_2>().Length;
            EngineHost.RunUntil(() =>
            {
                int now = UnityEngine.Object.FindObjectsOfType<HLEnemy_2>().Length;
                if (now > count)
                {
                    spawns.Add(Time.time);
                }
                count = now;
                return spawns.Count == 3;
            }, 15f);
            Assert.Equal(3, spawns.Count);
            // For example, spawns at 40.0, 45.1 and 50.0 give gaps of 5.1 and 4.9, and both pass.
            Assert.InRange(spawns[1] - spawns[0], 4.9f, 5.3f);
            Assert.InRange(spawns[2] - spawns[1], 4.9f, 5.3f);
        }

        [Fact]
        public void BigDaddysShotKillsTheSnailHeAimsAt()
        {
            GameController controller = NightWithBigDaddy();
            BigDaddy_2 bigDaddy = controller.bigDaddy;
            Assert.True(EngineHost.RunUntil(() => HLAutoAim_2.nearestEnemy != null, 5f));
            // One more step after a target is chosen gives BigDaddy's aim time to turn toward it
            // before the angle is measured. A zero aim vector would give 90° and fail the check.
            EngineHost.Step();
            HLEnemy_2 target = HLAutoAim_2.nearestEnemy.GetComponent<HLEnemy_2>();
            Vector3 aim = target.transform.position - bigDaddy.transform.position;
            aim.y = 0f;
            Assert.True(Vector3.Angle(bigDaddy.bulletDirection.forward, aim) < 10f);

            GameHost.Click(Guides.FireButton);
            // The target must die within 1.5 s of the shot and lose its collider; then the test
            // waits for it to be destroyed, which Unity's comparison of a destroyed object with
            // null reports.
            Assert.True(EngineHost.RunUntil(() => target.IsDead, 1.5f));
            Assert.False(target.GetComponent<BoxCollider>().enabled);
            Assert.True(EngineHost.RunUntil(() => target == null, 2f));
        }

        [Fact]
        public void HoldingTheFireButtonShootsUntilItIsLetGo()
        {
            GameController controller = NightWithBigDaddy();
            BigDaddy_2 bigDaddy = controller.bigDaddy;
            GameHost.Press(Guides.FireButton);
            Assert.True(bigDaddy.IsAttacked);
            EngineHost.Run(1f);
            // Holding for 1 s must spend between 3 and 10 rounds of the 200.
            Assert.InRange(bigDaddy.ammoNums, 190, 197);
            GameHost.Release(Guides.FireButton);
            Assert.False(bigDaddy.IsAttacked);
            // The shot whose attack animation has begun still goes off.
            EngineHost.Run(0.3f);
            // After the last started shot has gone off, the count must not change for a further
            // second, and the button's text must still match it.
            int left = bigDaddy.ammoNums;
            EngineHost.Run(1f);
            Assert.Equal(left, bigDaddy.ammoNums);
            Assert.Equal(left.ToString(), GameHost.Find(Guides.FireButton + "/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void PauseFreezesTheGuideAndQuitGoesToLogIn()
        {
            Started();
            GameHost.Click("UI Root/Game/Pause/PauseButton");
            // Pausing sets timeScale to 0, swaps the pause button for resume and quit, and hides
            // GameUI. The clock must then read exactly the same after a second.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Guides.Shown("UI Root/Game/Pause/ResumeButton"));
            Assert.True(Guides.Shown("UI Root/Game/Pause/QuitButton"));
            Assert.False(Guides.Shown("UI Root/Game/Pause/PauseButton"));
            Assert.False(Guides.Shown("GameUI"));
            float clock = HLSingleton<HLDayNightController_2>.Instance._CurTime;
            EngineHost.Run(1f);
            Assert.Equal(clock, HLSingleton<HLDayNightController_2>.Instance._CurTime);

            GameHost.Click("UI Root/Game/Pause/ResumeButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Guides.Shown("GameUI"));
            EngineHost.Run(0.5f);
            Assert.True(HLSingleton<HLDayNightController_2>.Instance._CurTime > clock);

            GameHost.Click("UI Root/Game/Pause/PauseButton");
            GameHost.Click("UI Root/Game/Pause/QuitButton");
            // Quitting from pause must leave timeScale back at 1 as the LogIn scene is entered.
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("LogIn", EngineHost.CurrentScene);
        }
    }
}
