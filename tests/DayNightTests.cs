using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using ElementType = HLMapGenerator.HLMapElementType;
using Period = HLDayNightController.PeriodOfDayType;

namespace Tests
{
    /// <summary>
    /// Day and night in the main level: the clock turns the day into night, hands the
    /// level from the girl to BigDaddy and back at dawn, the switch button does the same by hand,
    /// and the girl's replay shadow rewinds her day and walks it again at night. Then the rules
    /// they rest on: the clock stands still while paused.
    /// </summary>
    public class DayNightTests
    {
        private const string SwitchButton = "Canvas/GameUI/SwitchCharButton";

        /// <summary>
        /// prototype0 for dungeon 1 on a seeded map, entered as the game enters it (through
        /// Loading01, see LevelTests); returns once the girl has walked in and has control. The
        /// start's enemies are cleared (as EscapeSucceed clears them) so that none pushes her.
        /// </summary>
        private static HLGameController Arrive()
        {
            Random.InitState(12);
            if (Singleton<TableDataManager>.Instance.GetDungeon != null)
            {
                Singleton<GameDataManager>.Instance.CurPlayerProgress = 1;
            }
            HLGameController game = TestSetup.EnterLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 15f));
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            EngineHost.Step();
            return game;
        }

        /// <summary>The girl walks for a second along an open row of ground cells; returns where she stopped.</summary>
        private static Vector3 Walk(HLGameController game)
        {
            Vector3 from = game.LittleGirl.transform.position;
            Dictionary<(int, int), ElementType> cells = new Dictionary<(int, int), ElementType>();
            foreach (Transform child in GameObject.Find("Scene/Map").transform)
            {
                HLBlock block = child.GetComponent<HLBlock>();
                cells[(block.X, block.Y)] = block.Type;
            }
            int x = (int)System.Math.Round(from.x);
            int y = (int)System.Math.Round(from.z);
            foreach ((int dx, int dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
            {
                if (Enumerable.Range(1, 4).All(i => cells.TryGetValue((x + dx * i, y + dy * i), out ElementType type) && type == ElementType.Ground))
                {
                    EngineHost.SetAxis("Horizontal", dx);
                    EngineHost.SetAxis("Vertical", dy);
                    EngineHost.Run(1f);
                    EngineHost.SetAxis("Horizontal", 0f);
                    EngineHost.SetAxis("Vertical", 0f);
                    EngineHost.Run(0.2f);
                    Vector3 to = game.LittleGirl.transform.position;
                    Assert.True(Flat(to - from) > 2f, "she walked from " + from + " to " + to);
                    return to;
                }
            }
            throw new Xunit.Sdk.XunitException("no open row of ground next to " + from);
        }

        /// <summary>
        /// Moves the day clock (and the round's time left with it) on to a time, as if the
        /// uneventful rest of a day or night had passed: the test checks the changes, not the waits.
        /// </summary>
        private static void SkipTo(HLDayNightController clock, float time)
        {
            clock._RoundTimeLeft -= time - clock._CurTime;
            clock._CurTime = time;
        }

        private static float Flat(Vector3 v)
        {
            v.y = 0f;
            return v.magnitude;
        }

        private static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        private static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        private static string Sky()
        {
            return GameHost.Find("SkySphere").GetComponent<MeshRenderer>().sharedMaterial.name;
        }

        // ---- Jobs ----

        [Fact]
        public void TheDayTurnsIntoNightWithBigDaddyAndDawnBringsTheGirlBack()
        {
            HLGameController game = Arrive();
            HLDayNightController clock = HLDayNightController.Instance;
            AudioSource[] music = Camera.main.GetComponents<AudioSource>();
            Assert.Equal(Period.Day, clock._PeriodOfDay);
            Assert.Same(game.LittleGirl, game.MainCharacter);
            Assert.True(Shown("UI Root/UILittleGirl"));
            Assert.False(Shown("UI Root/UIDayNightPanel/Star"));
            Assert.Equal("Sky_Day", Sky());
            Assert.True(music[0].isPlaying);
            Assert.False(music[1].isPlaying);

            // Dusk: in its last two seconds the girl flickers between her day and night materials.
            float nightStart = clock._DayLength + clock._DuskLength;
            Assert.True(EngineHost.RunUntil(() => clock._PeriodOfDay == Period.Day && clock._CurTime > 1f, 2f));
            SkipTo(clock, nightStart - 3f);
            EngineHost.Step();
            Assert.Equal(Period.Dusk, clock._PeriodOfDay);
            Assert.True(EngineHost.RunUntil(() => clock._CurTime > nightStart - 1.8f, 2f));
            Renderer body = game.LittleGirl.transform.Find("Model/MeshBody").GetComponent<Renderer>();
            HashSet<string> worn = new HashSet<string>();
            EngineHost.RunUntil(() => { worn.Add(body.sharedMaterial.name); return clock._PeriodOfDay != Period.Dusk; }, 3f);
            Assert.Contains("Girl_Day1", worn);
            Assert.Contains("Girl_Entity1", worn);

            // Night: the panel pops up with its stars, the night sky; the clock stops on a full
            // round while the girl hides and the switch runs.
            Assert.Equal(Period.Night, clock._PeriodOfDay);
            Assert.True(game.CharSwitching);
            Assert.True(clock.GetPaused());
            Assert.False(HLInputController.Instance.InputEnabled);
            Assert.True(GameHost.Find("UI Root/UIDayNightPanel").GetComponent<TweenScale>().enabled);
            Assert.True(Shown("UI Root/UIDayNightPanel/Star"));
            Assert.Equal("Sky_Night", Sky());
            Assert.Equal("60", Text("Canvas/GameUI/TimeCounter"));
            TweenRotation ball = GameHost.Find("UI Root/UIDayNightPanel/DayNightBall").GetComponent<TweenRotation>();
            Assert.True(ball.isPaused);

            // BigDaddy walks in with the night music and takes over; the shadow walks the girl's day.
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && !game.CharSwitching, 10f));
            EngineHost.Step();
            Assert.True(game.BigDaddy.activeInHierarchy);
            Assert.True(Shown("UI Root/UIBigDaddy"));
            Assert.False(Shown("UI Root/UILittleGirl"));
            Assert.False(clock.GetPaused());
            Assert.False(ball.isPaused);
            Assert.True(music[1].isPlaying);
            Assert.False(music[0].isPlaying);
            HLCharShadow shadow = HLReplay.Instance.charLittleGirlShadow;
            Assert.True(shadow.gameObject.activeInHierarchy);
            Assert.True(shadow.spotLight.activeInHierarchy);
            Assert.Equal(HLReplay.Status.Playing, HLReplay.Instance.stat);

            // Dawn (the last 5 s of the night round): the shadow's light fades; at its end a chest
            // is added and the girl is back.
            SkipTo(clock, 2f * nightStart - clock._DawnLength - 1f);
            EngineHost.Step();
            Assert.Equal(Period.Night, clock._PeriodOfDay);
            Assert.True(EngineHost.RunUntil(() => clock._PeriodOfDay == Period.Dawn, 2f));
            int chests = Object.FindObjectsOfType<HLChest>().Length;
            EngineHost.Run(2f);
            Assert.True(shadow.spotLight.GetComponent<Light>().intensity < shadow.lightIntensity * 0.8f);
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.LittleGirl && !clock.GetPaused(), 10f));
            EngineHost.Step();
            Assert.Equal(Period.Day, clock._PeriodOfDay);
            Assert.Equal("60", Text("Canvas/GameUI/TimeCounter"));
            Assert.Equal(Mathf.Min(chests + 1, 3), Object.FindObjectsOfType<HLChest>().Length);
            Assert.False(shadow.gameObject.activeInHierarchy);
            Assert.Equal(HLReplay.Status.Recording, HLReplay.Instance.stat);
            Assert.Equal(Vector3.one, game.LittleGirl.transform.localScale);
            Assert.True(Shown("UI Root/UILittleGirl"));
            Assert.False(Shown("UI Root/UIDayNightPanel/Star"));
            Assert.Equal("Sky_Day", Sky());
            Assert.True(music[0].isPlaying);
            Assert.False(music[1].isPlaying);
            // BigDaddy waits out the day in his box; the clock runs the new day.
            Assert.True(game.BigDaddy.transform.Find("Box").gameObject.activeSelf);
            float time = clock._CurTime;
            EngineHost.Run(1f);
            Assert.True(clock._CurTime > time);
        }

        [Fact]
        public void TheSwitchButtonHandsOverToBigDaddyAndItsCooldownHoldsTheGirlBack()
        {
            HLGameController game = Arrive();
            Animator girlAnimator = game.LittleGirl.transform.Find("Model").GetComponent<Animator>();
            Assert.Equal("", Text(SwitchButton + "/Text"));

            // The girl hides (Disvisible) with input off, the cooldown starts.
            GameHost.Click(SwitchButton);
            Assert.True(game.CharSwitching);
            Assert.False(HLInputController.Instance.InputEnabled);
            Assert.True(girlAnimator.GetBool("Disvisible"));
            Assert.Equal("59", Text(SwitchButton + "/Text"));
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && !game.CharSwitching, 10f));
            Assert.True(HLInputController.Instance.InputEnabled);
            Assert.Equal(HLMainCharacter.HLMainCharStatus.Disvisible, game.charLittleGirl.stat);

            // BigDaddy may switch back at once: he goes into his box, the girl comes out again.
            GameHost.Click(SwitchButton);
            Assert.True(game.CharSwitching);
            Assert.True(game.BigDaddy.transform.Find("Box").gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.LittleGirl && !game.CharSwitching, 5f));
            Assert.True(EngineHost.RunUntil(() => HLInputController.Instance.InputEnabled, 2f));
            Assert.Equal(HLMainCharacter.HLMainCharStatus.InBox, game.charBigDaddy.stat);

            // The girl's own switch waits for the cooldown, which the label counts down.
            int left = int.Parse(Text(SwitchButton + "/Text"));
            Assert.InRange(left, 40, 59);
            GameHost.Click(SwitchButton);
            Assert.False(game.CharSwitching);
            Assert.False(girlAnimator.GetBool("Disvisible"));
            EngineHost.Run(1f);
            Assert.Equal((left - 1).ToString(), Text(SwitchButton + "/Text"));
            Assert.Same(game.LittleGirl, game.MainCharacter);
        }

        [Fact]
        public void TheShadowRewindsTheGirlsWayUnderGreyThenWalksItForward()
        {
            HLGameController game = Arrive();
            Vector3 start = HLMapController.Instance.StartBlock.transform.position;
            Vector3 end = Walk(game);
            // Where she stopped she picks up an energy sphere (once its first second is over): the
            // shadow carries it there too.
            GameObject sphere = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            sphere.transform.position = end + new Vector3(0f, 0f, 50f);
            EngineHost.Run(1.1f);
            sphere.transform.position = end;
            Assert.True(EngineHost.RunUntil(() => game.charLittleGirl.curCarryStarNums == 1, 3f));
            HLReplay replay = HLReplay.Instance;
            GameObject camera = Camera.main.gameObject;
            GameObject shadow = replay.LittleGirlShadow;
            Assert.False(shadow.activeSelf);

            // Rewind: the girl is gone, the shadow stands where she stopped, the screen is grey,
            // the HUD hidden and the camera on the shadow.
            GameHost.Click(SwitchButton);
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay.Status.InversePlaying, 5f));
            Assert.Equal(Vector3.zero, game.LittleGirl.transform.localScale);
            Assert.True(shadow.activeInHierarchy);
            Assert.True(Flat(shadow.transform.position - end) < 0.1f, "shadow " + shadow.transform.position + " girl " + end);
            Assert.True(camera.GetComponent<Grayscale>().enabled);
            Assert.True(camera.GetComponent<ScreenOverlay>().enabled);
            Assert.False(HLGameUI.Instance.gameObject.activeSelf);
            Assert.Same(shadow, HLCameraController.Instance.Target);
            // The camera has zoomed in from 25 above the ground to 15.
            Transform rig = HLCameraController.Instance.transform;
            Assert.InRange(rig.position.y, 14f, 16.5f);

            // About two seconds later she is back at the start of the recording (the start block): the
            // effects go off and the shadow walks her way forward again, its spotlight on.
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay.Status.Playing, 5f));
            Assert.True(Flat(shadow.transform.position - start) < 0.5f);
            Assert.False(camera.GetComponent<Grayscale>().enabled);
            Assert.False(camera.GetComponent<ScreenOverlay>().enabled);
            Assert.True(HLGameUI.Instance.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => Flat(shadow.transform.position - end) < 0.1f, 15f));
            Assert.True(HLReplay.Instance.charLittleGirlShadow.spotLight.activeInHierarchy);
            Assert.True(EngineHost.RunUntil(() => HLReplay.Instance.charLittleGirlShadow.pickUpEnergy.activeInHierarchy, 3f));
            Assert.Same(game.BigDaddy, HLCameraController.Instance.Target);
            Assert.True(EngineHost.RunUntil(() => rig.position.y > 23.5f, 3f), "camera at " + rig.position);
        }

        // ---- Rules ----

        [Fact]
        public void TheClockStandsStillWhileTheGameIsPaused()
        {
            HLGameController game = Arrive();
            HLDayNightController clock = HLDayNightController.Instance;

            GameHost.Click("UI Root/PauseUI/pauseButton");
            Assert.True(game.isGamePause);
            float time = clock._CurTime;
            float left = clock._RoundTimeLeft;
            EngineHost.Run(2f);
            Assert.Equal(time, clock._CurTime);
            Assert.Equal(left, clock._RoundTimeLeft);

            GameHost.Click("UI Root/PauseUI/PopUpWindow/Grid/resumeButton");
            Assert.True(EngineHost.RunUntil(() => !game.isGamePause, 2f));
            EngineHost.Run(1f);
            Assert.True(clock._CurTime > time + 0.5f);
        }

        [Fact]
        public void ANightInWhichBigDaddyIsHitAndKnockedBackStillEndsAtDawnWithTheGirlBack()
        {
            HLGameController game = Arrive();
            HLDayNightController clock = HLDayNightController.Instance;
            float nightStart = clock._DayLength + clock._DuskLength;
            SkipTo(clock, nightStart - 1f);
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && !game.CharSwitching, 15f));

            // A chaser rises beside him, runs into him and hits him: his hearts drop and the hit
            // pushes him back (SetHurtDirection).
            GameObject chaser = HLEnemyDataController.Instance.InitEnemyData(1, 1, "spring");
            chaser.transform.position = game.BigDaddy.transform.position + new Vector3(0.5f, 0f, 0f);
            HLSceneController.Instance.AddObject(chaser, HLSceneController.LayerType.Enemy);
            int hp = Singleton<GameDataManager>.Instance.Hp;
            Assert.True(EngineHost.RunUntil(() => Singleton<GameDataManager>.Instance.Hp < hp, 5f));
            Vector3 hit = game.BigDaddy.transform.position;
            EngineHost.Run(1f);
            Vector3 pushed = game.BigDaddy.transform.position;
            Assert.True(Flat(pushed - hit) > 0.05f, "knocked back from " + hit + " to " + pushed);
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);

            // The knock-back is spent: he stands where it left him, on the map, the rest of the night.
            SkipTo(clock, 2f * nightStart - clock._DawnLength - 10f);
            int chests = Object.FindObjectsOfType<HLChest>().Length;
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.LittleGirl && !clock.GetPaused(), 25f));
            EngineHost.Step();
            Assert.True(Flat(game.BigDaddy.transform.position - pushed) < 0.25f, "from " + pushed + " to " + game.BigDaddy.transform.position);
            Assert.InRange(game.BigDaddy.transform.position.y, -0.1f, 1f);
            Assert.Equal(Period.Day, clock._PeriodOfDay);
            Assert.Equal(HLReplay.Status.Recording, HLReplay.Instance.stat);
            Assert.Equal(Mathf.Min(chests + 1, 3), Object.FindObjectsOfType<HLChest>().Length);
        }

        [Fact]
        public void TheShadowWaitsAheadOfARecordedTriggerUntilBigDaddyComesNear()
        {
            HLGameController game = Arrive();
            HLReplay replay = HLReplay.Instance;
            Vector3 end = Walk(game);
            // Where she stopped, a little later, an object is triggered and the recording notes it.
            EngineHost.Run(2f);
            int triggered = 0;
            HLRecordableObject lever = new GameObject("Lever").AddComponent<HLRecordableObject>();
            lever.Build(() => triggered++, () => { });
            replay.RecordEventObjTriggered(lever);
            EngineHost.Run(1.5f);

            // Night; BigDaddy, once in, stands well away from her way (test set-up).
            GameHost.Click(SwitchButton);
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && !game.CharSwitching, 15f));
            Vector3 start = HLMapController.Instance.StartBlock.transform.position;
            HLBlock away = TestSetup.Blocks().Values.First(b => b.Type == ElementType.Ground
                && Flat(b.transform.position - end) > 6f && Flat(b.transform.position - start) > 6f);
            game.BigDaddy.transform.position = away.transform.position;

            // A second ahead of the trigger the shadow stops where she stood and waits for him.
            Transform shadow = replay.LittleGirlShadow.transform;
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay.Status.Pause, 10f));
            EngineHost.Run(2f);
            Assert.Equal(HLReplay.Status.Pause, replay.stat);
            Assert.True(Flat(shadow.position - end) < 0.5f, "shadow " + shadow.position + " girl " + end);
            Assert.Equal(0, triggered);

            // He comes near: she goes on, and the trigger is played again when its turn comes.
            game.BigDaddy.transform.position = shadow.position + new Vector3(1f, 0f, 0f);
            Assert.True(EngineHost.RunUntil(() => replay.stat == HLReplay.Status.Playing, 1f));
            Assert.True(EngineHost.RunUntil(() => triggered == 1, 20f));
        }
    }
}
