using System.Collections.Generic;
using System.Linq;
using Host;
using PathologicalGames;
using UnityEngine;
using Xunit;
using ElementType = HLMapGenerator.HLMapElementType;

namespace Tests
{
    /// <summary>
    /// The main level prototype0: level start, the map from the dungeon data, the
    /// girl's walk and flight on stamina, carrying energy into the finish block; then the rules
    /// they rest on.
    /// </summary>
    public class LevelTests
    {
        private const string InteractButton = "UI Root/UILittleGirl/InteractButton";

        /// <summary>
        /// Loads prototype0 for dungeon 1 as the first level of a fresh run of the game (the
        /// game's once-per-process set-up not yet done): the host takes the game's own path, the
        /// loading screen (Loading01) that loads the level. Returns once the level is loaded, or,
        /// if asked, once the loading overlay has finished and the game is unpaused.
        /// </summary>
        private static HLGameController StartLevel(bool finishLoading = true)
        {
            if (Singleton<TableDataManager>.Instance.GetDungeon != null)
            {
                // A new save is on dungeon 1 (an earlier case may have won it).
                Singleton<GameDataManager>.Instance.CurPlayerProgress = 1;
            }
            HLGameController game = TestSetup.EnterLevel();
            if (finishLoading)
            {
                Assert.True(EngineHost.RunUntil(() => !game.isGamePause, 10f));
            }
            return game;
        }

        /// <summary>
        /// Starts the level and waits until the girl has walked in and has control. The start's
        /// enemies (they rise 1 s after the start) chase her and stand in her way, so they are
        /// cleared from the scene (as HLGameController.EscapeSucceed clears them); the next day
        /// spawn is 20 s away.
        /// </summary>
        private static HLCharLittleGirl Arrived()
        {
            HLGameController game = StartLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 15f));
            EngineHost.Run(1f);
            Assert.Equal(3, GameObject.Find("Scene/Enemies").transform.childCount);
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            EngineHost.Step();
            return game.charLittleGirl;
        }

        /// <summary>A ground cell with n more open ground cells after it along +z.</summary>
        private static HLBlock OpenRun(int n)
        {
            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            foreach (HLBlock block in blocks.Values.OrderBy(b => b.X).ThenBy(b => b.Y))
            {
                bool open = true;
                for (int i = 0; i <= n && open; i++)
                {
                    open = TestSetup.Open(blocks, block.X, block.Y + i);
                }
                if (open)
                {
                    return block;
                }
            }
            return null;
        }

        /// <summary>Puts the girl on a cell (test set-up), lets her settle.</summary>
        private static void Place(HLCharLittleGirl girl, Vector3 position)
        {
            girl.transform.position = position;
            EngineHost.Step();
        }

        /// <summary>A finger on the fly button, or off it (NGUI's press, sent in a frame).</summary>
        private static void Press(bool down)
        {
            if (down)
            {
                GameHost.Press(InteractButton);
            }
            else
            {
                GameHost.Release(InteractButton);
            }
            EngineHost.Step();
        }

        /// <summary>An energy sphere where the code drops them (HLPrefabController, as HLGameController.EnemyDied does).</summary>
        private static GameObject DropEnergy(Vector3 position)
        {
            GameObject star = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            star.transform.position = position;
            return star;
        }

        private static void Near(float expected, float actual, float tolerance = 0.1f)
        {
            Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + " ± " + tolerance + ", got " + actual);
        }

        private static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        // ---- Jobs ----

        [Fact]
        public void LevelStartPlacesTheGirlWalksHerInAndShowsTheHud()
        {
            int mark = TestSetup.Mark();
            HLGameController game = StartLevel(false);
            HLCharLittleGirl girl = game.charLittleGirl;
            Vector3 start = HLMapController.Instance.StartBlock.transform.position;

            // Before the loading overlay has finished: paused, no input, the HUD hidden, BigDaddy away.
            Assert.True(game.isGamePause);
            Assert.False(HLInputController.Instance.InputEnabled);
            Assert.False(game.gameUI.activeSelf);
            Assert.False(game.BigDaddy.activeSelf);
            Assert.True(HLDayNightController.Instance.GetPaused());
            EngineHost.Run(0.5f);
            Near(start.x, girl.transform.position.x);
            Near(start.z, girl.transform.position.z);

            // The overlay finishes: the mission begins and the recording starts; she walks in.
            Assert.True(EngineHost.RunUntil(() => !game.isGamePause, 10f));
            Assert.Equal(HLReplay.Status.Recording, HLReplay.Instance.stat);
            Assert.Contains(TestSetup.Since(mark), l => l.Contains("TDGAMission.OnBegin(1-1)"));
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 15f));

            Vector3 end = HLMapController.Instance.GameStartBlock.transform.position;
            Vector3 gap = end - girl.transform.position;
            gap.y = 0f;
            Assert.True(gap.magnitude < 0.2f);
            Assert.True(HLInputController.Instance.InputEnabled);
            Assert.True(game.gameUI.activeSelf);
            Assert.False(HLDayNightController.Instance.GetPaused());
            Assert.Equal("[b]" + Singleton<GameDataManager>.Instance.PlayerCoin + " [-]", Text("UI Root/goldInfo/Label"));
            Assert.Equal("[b]0/3[-]", GameObject.Find("Scene/Map").GetComponentInChildren<HLChestEnergyTip>().transform.Find("Label").GetComponent<UILabel>().text);
            // The screen mask grows away from her and is gone.
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("UI Root/ScreenMask") == null, 3f));
        }

        [Fact]
        public void TheMapIsBuiltFromTheDungeonDataWithALoggedSeed()
        {
            int mark = TestSetup.Mark();
            StartLevel();
            DungeonMapElementData.MapElementData data = Singleton<CutSceneManager>.Instance.GetCurDungeonMapElementData;
            Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("New map seed: "));

            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            Assert.Equal(data.mapWidth * data.mapHeight, blocks.Count);
            for (int x = 0; x < data.mapWidth; x++)
            {
                for (int y = 0; y < data.mapHeight; y++)
                {
                    Assert.True(blocks.ContainsKey((x, y)));
                    Assert.Equal(new Vector3(x, blocks[(x, y)].Type == ElementType.BorderDecorator ? -0.7f : 0f, y), blocks[(x, y)].transform.position);
                }
            }
            Assert.Single(blocks.Values, b => b.Type == ElementType.StartPoint);
            Assert.Single(blocks.Values, b => b.Type == ElementType.FinishPoint);
            Assert.Single(blocks.Values, b => b.Type == ElementType.GameStartPoint);
            Assert.Contains(blocks.Values, b => b.Type == ElementType.Wall);
            Assert.Contains(blocks.Values, b => b.Type == ElementType.Water && b.GetComponent<HLBlockWater>() != null);
            Assert.Equal(data.ObstacleCount, blocks.Values.Count(b => b.Type == ElementType.Obstacle));
            Assert.Contains(blocks.Values, b => b.Type == ElementType.InnerBorder);
            Assert.Contains(blocks.Values, b => b.Type == ElementType.BorderDecorator);
            Assert.NotNull(HLMapController.Instance.FinishBlock.GetComponent<HLBlockFinish>());

            // The floor spans the map.
            Assert.Equal(new Vector3(data.mapWidth, 1f, data.mapHeight), GameObject.Find("Scene/GroundCollider").transform.localScale);

            // The dungeon's items stand on free ground blocks: 1 small chest, 2 small jars, 1 middle jar, 1 kit.
            Assert.Single(Object.FindObjectsOfType<HLChest>());
            Assert.Equal(3, Object.FindObjectsOfType<HLItemJar>().Length);
            Assert.Single(Object.FindObjectsOfType<HLItemSphere>());
            HashSet<(int, int)> ground = new HashSet<(int, int)>(blocks.Values.Where(b => b.CompareTag("Block")).Select(b => (b.X, b.Y)));
            foreach (HLItemJar jar in Object.FindObjectsOfType<HLItemJar>())
            {
                Assert.Contains(((int)jar.transform.position.x, (int)jar.transform.position.z), ground);
            }
        }

        [Fact]
        public void TheSameSeedGivesTheSameMap()
        {
            List<string> Map()
            {
                return TestSetup.Blocks().OrderBy(p => p.Key).Select(p => p.Key + ":" + p.Value.Type).ToList();
            }
            Random.InitState(1234);
            int mark = TestSetup.Mark();
            StartLevel();
            List<string> first = Map();
            string seed = TestSetup.Since(mark).First(l => l.StartsWith("New map seed: "));

            Random.InitState(1234);
            mark = TestSetup.Mark();
            StartLevel();
            Assert.Equal(seed, TestSetup.Since(mark).First(l => l.StartsWith("New map seed: ")));
            Assert.Equal(first, Map());

            Random.InitState(4321);
            StartLevel();
            Assert.NotEqual(first, Map());
        }

        [Fact]
        public void TheGirlWalksWithTheAxesAndFliesWhileStaminaLasts()
        {
            HLCharLittleGirl girl = Arrived();
            HLBlock open = OpenRun(3);
            Assert.NotNull(open);
            Place(girl, open.transform.position);

            // Walking: the camera looks along +z, so Vertical walks +z at her speed (3 a second).
            Vector3 from = girl.transform.position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 0f);
            Vector3 moved = girl.transform.position - from;
            Near(1.5f, moved.z);
            Near(0f, moved.x);
            Assert.True(PoolManager.Pools["FootPrintPool"].Count > 0);

            // Flying: while the button is held she flies at 5 a second on a full stamina of 10,
            // which goes down 1 a second; the bar shows it.
            Place(girl, open.transform.position);
            Press(true);
            EngineHost.Run(2f);
            Assert.Equal(HLMainCharacter.HLMainCharStatus.Flying, girl.stat);
            Near(8f, girl.Stamina);
            Near(0.8f, GameHost.Find("UI Root/UIStamina/Slider").GetComponent<UISprite>().fillAmount);
            from = girl.transform.position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 0f);
            Near(2.5f, girl.transform.position.z - from.z);

            // She lands when it runs out, though the button is held.
            Assert.True(EngineHost.RunUntil(() => girl.stat != HLMainCharacter.HLMainCharStatus.Flying, 9f));
            Assert.Equal(0f, girl.Stamina);
            Assert.True(girl.GetIsRecoveringFromExhaust());
            Press(false);
            EngineHost.Run(2f);
            Near(2f, girl.Stamina);
        }

        [Fact]
        public void CarryingEnergyIntoTheFinishFillsItAndWins()
        {
            HLCharLittleGirl girl = Arrived();
            HLGameController game = HLGameController.Instance;
            GameObject finish = HLMapController.Instance.FinishBlock;
            HLBlock open = OpenRun(2);
            Assert.NotNull(open);
            int stars = CollectionStars.collectionStarsNums;
            float speed = girl.Speed;

            for (int i = 1; i <= 3; i++)
            {
                // A sphere lies ahead of her on open ground; she walks into it and picks it up.
                Place(girl, open.transform.position);
                DropEnergy(open.transform.position + new Vector3(0f, 0f, 1.5f));
                EngineHost.Run(1.1f);
                EngineHost.SetAxis("Vertical", 1f);
                Assert.True(EngineHost.RunUntil(() => girl.curCarryStarNums == 1, 3f));
                EngineHost.SetAxis("Vertical", 0f);
                Assert.Equal(i, game.CurEnergy);
                Near(speed * 0.5f, girl.Speed);
                Assert.True(GameHost.Find("LittleGirl/Model/EnergyPivot/Energy").activeSelf);

                // She carries it into the finish from the ground cell it faces.
                Place(girl, finish.transform.position + finish.transform.forward * 1.45f);
                Vector3 toFinish = -finish.transform.forward;
                EngineHost.SetAxis("Horizontal", toFinish.x);
                EngineHost.SetAxis("Vertical", toFinish.z);
                Assert.True(EngineHost.RunUntil(() => girl.curCarryStarNums == 0, 5f), "i " + i + " girl " + girl.transform.position + " finish " + finish.transform.position + " fwd " + finish.transform.forward + " stat " + girl.stat + " anim " + girl.ModelAnimator.GetBool("UninterruptableAnimationPlaying"));
                EngineHost.SetAxis("Horizontal", 0f);
                EngineHost.SetAxis("Vertical", 0f);
                Assert.Equal(stars + i, CollectionStars.collectionStarsNums);
                if (i < 3)
                {
                    Assert.Equal("[b]" + i + "/3[-]", finish.transform.Find("UIRoot/Sprite/Label").GetComponent<UILabel>().text);
                    EngineHost.Run(0.5f);
                    Near(speed, girl.Speed);
                }
            }

            // Full: the tip goes, the win effects show, the level is won and progress saved.
            Assert.False(finish.transform.Find("UIRoot/Sprite").gameObject.activeSelf);
            Assert.True(finish.transform.Find("Win01").gameObject.activeSelf);
            Assert.True(game.IsWin);
            Assert.Equal(2, Singleton<GameDataManager>.Instance.CurPlayerProgress);
            Assert.True(girl.ModelAnimator.GetBool("IsOutLevel"));
        }
    
        [Fact]
        public void TheHudShowsHeartsTimeLeftGoldAndEnergy()
        {
            HLCharLittleGirl girl = Arrived();
            GameDataManager data = Singleton<GameDataManager>.Instance;
            // Test set-up: full HP (an enemy of the start burst may have hit her on her way in).
            data.Hp = data.MaxHp;

            // Hearts: one for every 2 HP of the maximum, full ones for the HP there is.
            HLUIHeart[] hearts = GameHost.Find("UI Root/UIHeart").GetComponentsInChildren<HLUIHeart>();
            Assert.Equal((data.MaxHp + 1) / 2, hearts.Length);
            Assert.Equal("heart_2", hearts[0].transform.Find("Sprite").GetComponent<UISprite>().spriteName);
            data.Hp -= 1;
            Assert.Equal("heart_1", hearts[(data.Hp - 1) / 2].transform.Find("Sprite").GetComponent<UISprite>().spriteName);

            // Time left of the day, counting down while she plays.
            string before = GameHost.Find("Canvas/GameUI/TimeCounter").GetComponent<UnityEngine.UI.Text>().text;
            EngineHost.Run(2f);
            string after = GameHost.Find("Canvas/GameUI/TimeCounter").GetComponent<UnityEngine.UI.Text>().text;
            Assert.Equal(int.Parse(before) - 2, int.Parse(after));

            // Gold and the energy of this round.
            Assert.Equal("[b]" + data.PlayerCoin + " [-]", Text("UI Root/goldInfo/Label"));
            Assert.Equal("0/1", Text("UI Root/UIEnergyCount/Label"));
            Assert.Equal("0", GameHost.Find("Canvas/GameUI/Energy").GetComponent<UnityEngine.UI.Text>().text);
        }

        // ---- Rules ----

        [Fact]
        public void AnInvertedSizeRangeInTheMapDataIsFixedAndLogged()
        {
            // The first scene of the process loads the tables.
            StartLevel(false);
            DungeonMapElementData.MapElementData data = Singleton<TableDataManager>.Instance.GetDungeonMapElementData.mapElementData[0];
            int min = data.hillMinSize;
            int max = data.hillMaxSize;
            try
            {
                data.hillMinSize = 4;
                data.hillMaxSize = 2;
                int mark = TestSetup.Mark();
                StartLevel(false);
                Assert.Contains(TestSetup.Since(mark), l => l == "Error: error,hillMinSize>hillMaxSize!");
                Assert.Equal(4, HLMapGenerator.Instance.hillMaxSize);
                Assert.NotNull(HLMapController.Instance.FinishBlock);
            }
            finally
            {
                data.hillMinSize = min;
                data.hillMaxSize = max;
            }
        }

        [Fact]
        public void WalkingIntoWaterHurtsAndPutsHerBackOnGroundButFlyingOverItDoesNot()
        {
            HLCharLittleGirl girl = Arrived();
            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            HLBlock water = blocks.Values.First(b => b.Type == ElementType.Water && TestSetup.Open(blocks, b.X, b.Y - 1));
            Vector3 shore = water.transform.position - new Vector3(0f, 0f, 1f);

            // Flying over it: no harm.
            int hp = Singleton<GameDataManager>.Instance.Hp;
            Place(girl, shore);
            Press(true);
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.3f);
            EngineHost.SetAxis("Vertical", 0f);
            Assert.True(girl.transform.position.z > water.transform.position.z - 0.6f);
            Assert.Equal(hp, Singleton<GameDataManager>.Instance.Hp);
            Press(false);

            // On foot: 2 HP, and back on the nearest ground block.
            Place(girl, shore);
            EngineHost.Run(2f);
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => Singleton<GameDataManager>.Instance.Hp < hp, 2f));
            EngineHost.SetAxis("Vertical", 0f);
            Assert.Equal(hp - 2, Singleton<GameDataManager>.Instance.Hp);
            HLBlock under = blocks.Values.First(b => b.transform.position == new Vector3(girl.transform.position.x, 0f, girl.transform.position.z));
            Assert.Equal(ElementType.Ground, under.Type);
        }

        [Fact]
        public void GrassHidesTheGirlWhileSheStandsInIt()
        {
            HLCharLittleGirl girl = Arrived();
            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            HLBlock grass = blocks.Values.FirstOrDefault(b => b.GetComponent<HLBlockGrass>() != null && TestSetup.Open(blocks, b.X, b.Y + 1) && blocks[(b.X, b.Y + 1)].GetComponent<HLBlockGrass>() == null);
            Assert.NotNull(grass);
            Place(girl, grass.transform.position);
            EngineHost.Step();
            Assert.True(girl.InGrass);
            Assert.True(grass.transform.Find("InGrassParticle").gameObject.activeSelf);
            Place(girl, grass.transform.position + new Vector3(0f, 0f, 1.1f));
            EngineHost.Step();
            Assert.False(girl.InGrass);
            Assert.False(grass.transform.Find("InGrassParticle").gameObject.activeSelf);
        }

        [Fact]
        public void ASprintDoublesTheGirlsPaceUntilItIsTakenOff()
        {
            HLCharLittleGirl girl = Arrived();
            HLBlock open = OpenRun(3);
            Place(girl, open.transform.position);
            // What HLCreature.Sprint adds, with no speed-up item in use.
            girl.AddEffect(HLCreature.HLEffect.Sprint);
            Vector3 from = girl.transform.position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.4f);
            EngineHost.SetAxis("Vertical", 0f);
            Near(2.4f, girl.transform.position.z - from.z);

            girl.RemoveEffect(HLCreature.HLEffect.Sprint);
            Place(girl, open.transform.position);
            from = girl.transform.position;
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.4f);
            EngineHost.SetAxis("Vertical", 0f);
            Near(1.2f, girl.transform.position.z - from.z);
        }

        [Fact]
        public void AfterExhaustionSheCannotFlyAgainUntilRecovered()
        {
            HLCharLittleGirl girl = Arrived();
            Press(true);
            Assert.True(EngineHost.RunUntil(() => girl.GetIsRecoveringFromExhaust(), 11f));
            Press(false);
            EngineHost.Run(1f);

            // A new press while recovering does nothing.
            Press(true);
            EngineHost.Run(0.5f);
            Assert.NotEqual(HLMainCharacter.HLMainCharStatus.Flying, girl.stat);
            Press(false);

            // Full again (10 at 1 a second), she flies.
            Assert.True(EngineHost.RunUntil(() => !girl.GetIsRecoveringFromExhaust(), 10f));
            Press(true);
            EngineHost.Step();
            Assert.Equal(HLMainCharacter.HLMainCharStatus.Flying, girl.stat);
            Press(false);
        }

        [Fact]
        public void TheFirstEnergyChangesTheGirlsStateAndTheEnergyCount()
        {
            HLCharLittleGirl girl = Arrived();
            HLBlock open = OpenRun(2);
            Place(girl, open.transform.position);
            Assert.Equal("0/1", Text("UI Root/UIEnergyCount/Label"));
            DropEnergy(open.transform.position + new Vector3(0f, 0f, 1.5f));
            EngineHost.Run(1.1f);
            EngineHost.SetAxis("Vertical", 1f);
            Assert.True(EngineHost.RunUntil(() => girl.curCarryStarNums == 1, 3f));
            EngineHost.SetAxis("Vertical", 0f);
            EngineHost.Step();

            // GirlState_1 (1) reached: the next state, whose round needs GirlState_2 - GirlState_1.
            Assert.Equal(1, girl.curStateIndex);
            Assert.Equal(1, HLGameController.Instance.LittleGirlState);
            Assert.Equal("0/1", Text("UI Root/UIEnergyCount/Label"));
            Material[] materials = girl.transform.Find("Model/MeshBody").GetComponent<Renderer>().sharedMaterials;
            Assert.Equal(new[] { girl.EntityMat1, girl.EntityMat2 }, materials);
            Assert.True(girl.transform.Find("Model/FX_Light_FindItem01").gameObject.activeSelf);
        }

        [Fact]
        public void EnergyIsNotPickedUpWhileFlying()
        {
            HLCharLittleGirl girl = Arrived();
            HLBlock open = OpenRun(2);
            Place(girl, open.transform.position);
            GameObject star = DropEnergy(open.transform.position + new Vector3(0f, 0f, 1.5f));
            EngineHost.Run(1.1f);
            Press(true);
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Vertical", 0f);
            Assert.Equal(0, girl.curCarryStarNums);
            Assert.NotNull(star);
            Assert.Equal(0, HLGameController.Instance.CurEnergy);
            Press(false);
        }

        [Fact]
        public void TheOverheadViewLooksDownOnTheWholeMapAndSwitchesBackToTheHero()
        {
            HLGameController game = StartLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 15f));
            DungeonMapElementData.MapElementData data = Singleton<CutSceneManager>.Instance.GetCurDungeonMapElementData;
            Transform camera = Camera.main.transform;
            Vector3 angles = camera.eulerAngles;

            // Overhead: the camera stands above the map's middle at four times its longer side,
            // looking straight down, and follows no one.
            HLMapController.Instance.SwitchView();
            EngineHost.Step();
            Near(data.mapWidth / 2, camera.position.x, 0.01f);
            Near(Mathf.Max(data.mapWidth, data.mapHeight) * 4f, camera.position.y, 0.01f);
            Near(data.mapHeight / 2, camera.position.z, 0.01f);
            Near(90f, camera.eulerAngles.x);
            Assert.Null(HLCameraController.Instance.Target);

            // Back: the camera's own angle again, on the hero.
            HLMapController.Instance.SwitchView();
            EngineHost.Step();
            Near(angles.x, camera.eulerAngles.x);
            Assert.Same(game.MainCharacter, HLCameraController.Instance.Target);
        }

        [Fact]
        public void ANewMapListsOnlyItsOwnGroundAndANonSquareAreaGridCoversTheWholeMap()
        {
            Random.InitState(5);
            StartLevel();
            DungeonMapElementData.MapElementData data = Singleton<CutSceneManager>.Instance.GetCurDungeonMapElementData;
            HLMapController map = HLMapController.Instance;

            // A new map on an area grid of 2 columns and 4 rows: the areas of the upper two rows
            // get their enemy cells too.
            HLMapGenerator.Instance.AreaXCount = 2;
            HLMapGenerator.Instance.AreaYCount = 4;
            map.GenerateMap();
            EngineHost.Step();
            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            Assert.Contains(blocks.Values, b => b.Type == ElementType.Enemy && b.Y >= data.mapHeight / 4 * 2);

            // The ground lists hold the new map's ground blocks, each once, none of the old map's.
            List<Transform> ground = blocks.Values.Where(b => b.Type == ElementType.Ground).Select(b => b.transform).ToList();
            Assert.Equal(ground.Count, map.allGrounds.Count);
            Assert.All(map.allGrounds, t => Assert.Contains(t, ground));
            Assert.NotEmpty(map.innerGrounds);
            Assert.All(map.innerGrounds, t => Assert.Contains(t, ground));
        }
}
}
