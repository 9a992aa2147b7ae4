using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the services (analytics, ads, Game Center) are sent on the main level's way,
    /// and the debug tools (HLUIDebugSwitch, HLDebug, HLDebugController and GameData's debug
    /// dungeon); then the rules they rest on.
    /// </summary>
    public class DebugTests
    {
        private const string Offer = "UI Root/PlayerRecovery";

        /// <summary>
        /// Dungeon 1 of a new run, map seed fixed, entered through the loading screen as the game
        /// does; returns once the girl has walked in and has control.
        /// </summary>
        private static HLGameController StartLevel()
        {
            Singleton<GameDataManager>.Instance.CurPlayerProgress = 1;
            Singleton<GameDataManager>.Instance.InitData();
            UnityEngine.Random.InitState(1);
            HLGameController game = TestSetup.EnterLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 20f));
            return game;
        }

        /// <summary>
        /// Runs body with a Game Center that has nothing reported yet, then puts the process's one
        /// back (its scores and achievements only ever grow).
        /// </summary>
        private static void WithNewGameCenter(Action<GameCenterManager> body)
        {
            FieldInfo field = typeof(Singleton<GameCenterManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = field.GetValue(null);
            field.SetValue(null, new GameCenterManager());
            try
            {
                body(Singleton<GameCenterManager>.Instance);
            }
            finally
            {
                field.SetValue(null, saved);
            }
        }

        /// <summary>The numbers of the Game Center reports logged since mark ("GameCenter: ReportX(id, n), ...").</summary>
        private static List<double> Reports(int mark, string call)
        {
            string prefix = "GameCenter: " + call + "(";
            return TestSetup.Since(mark)
                .Where(l => l.StartsWith(prefix))
                .Select(l => double.Parse(l.Substring(prefix.Length).Split(',')[1].Split(')')[0], System.Globalization.CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>The girl loses her last HP (as a hit or the water does) and the death animation ends in the revival offer.</summary>
        private static void GirlDies(HLGameController game)
        {
            HLCharLittleGirl girl = game.charLittleGirl;
            girl.IsCanBeAttack = true;
            girl.Hurt(girl.HP);
            Assert.True(EngineHost.RunUntil(() => GameObject.Find(Offer + "/YesNo/No") != null, 5f));
        }

        private static HLEnemy AnEnemy()
        {
            return GameObject.Find("Scene/Enemies").GetComponentsInChildren<HLEnemy>().First(e => !e.IsDead);
        }

        // ---- Jobs ----

        [Fact]
        public void OnTheLevelsWayTheMissionKillsAndFailureAreSent()
        {
            WithNewGameCenter(center =>
            {
                int sent = TalkingDataGA.Sent.Count;
                int mark = TestSetup.Mark();
                HLGameController game = StartLevel();
                Assert.Contains("TDGAMission.OnBegin(1-1)", TalkingDataGA.Sent.Skip(sent));

                // An enemy shot down reports the kill achievement.
                HLEnemy enemy = AnEnemy();
                enemy.Hurt(enemy.HP);
                Assert.Single(Reports(mark, "ReportProgress"));
                Assert.NotNull(center.GetAchievementData(center.AchievementID1));

                // The girl dies; the offer has no ad button; "No" ends the game: the mission fails.
                GirlDies(game);
                Assert.Null(GameObject.Find(Offer + "/AdButton"));
                GameHost.Click(Offer + "/YesNo/No");
                Assert.Contains("TDGAMission.OnFailed(1-1, 角色死亡)", TalkingDataGA.Sent.Skip(sent));
                Assert.NotNull(GameObject.Find("UI Root/UIResult/GameOverLabel"));
            });
        }

        [Fact]
        public void TheDebugPanelTogglesAndEachActionDoesWhatItNames()
        {
            HLGameController game = StartLevel();
            HLCharLittleGirl girl = game.charLittleGirl;
            Assert.Null(GameObject.Find("UI Root/DebugPanel"));
            GameHost.Click("UI Root/DebugSwitch");
            HLDebug debug = GameHost.Find("UI Root/DebugPanel").GetComponent<HLDebug>();

            int hp = girl.HP;
            GameHost.Click("UI Root/DebugPanel/PlayerHurt");
            Assert.Equal(hp - 1, girl.HP);

            // A test enemy near the girl (5 along x and z, walls may push it); the next replaces it.
            GameHost.Click("UI Root/DebugPanel/SpawnEnemy");
            GameObject first = debug.TestEnemy;
            Vector3 gap = first.transform.position - girl.transform.position;
            gap.y = 0f;
            Assert.InRange(gap.magnitude, 6f, 8f);
            GameHost.Click("UI Root/DebugPanel/SpawnEnemy");
            Assert.True(first == null);
            Assert.NotNull(debug.TestEnemy);

            BloomOptimized bloom = Camera.main.GetComponent<BloomOptimized>();
            GameHost.Click("UI Root/DebugPanel/SwitchBloom");
            Assert.True(bloom.enabled);
            GameHost.Click("UI Root/DebugPanel/SwitchBloom");
            Assert.False(bloom.enabled);
            GameHost.Click("UI Root/DebugPanel/MidQuality");
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            GameHost.Click("UI Root/DebugPanel/LowQuality");
            Assert.Equal(0, QualitySettings.GetQualityLevel());

            // The trap zone under the girl springs at once: falling stones around her, a fence.
            GameHost.Click("UI Root/DebugPanel/SpawnTrap");
            EngineHost.Step();
            Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<HLTIFallStone>().Length);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HLTrapWall>());

            GameHost.Click("UI Root/DebugPanel/PlayerDeath");
            Assert.True(girl.IsDead);
            Assert.True(EngineHost.RunUntil(() => GameObject.Find(Offer + "/YesNo/No") != null, 5f));
        }

        // ---- Rules ----

        [Fact]
        public void TheDebugSwitchSkipsTheMapAndStopsTheDayClock()
        {
            GameHost.DebugSettings = true;
            try
            {
                int mark = TestSetup.Mark();
                HLGameController game = StartLevel();
                Assert.DoesNotContain(TestSetup.Since(mark), l => l.StartsWith("New map seed"));
                // The girl starts at the origin and walks to the scene's own game start block.
                Assert.Equal(Vector3.zero, HLMapController.Instance.StartBlock.transform.position);
                Vector3 gap = HLMapController.Instance.GameStartBlock.transform.position - game.charLittleGirl.transform.position;
                gap.y = 0f;
                Assert.True(gap.magnitude < 0.2f);

                EngineHost.Step();
                float clock = HLDayNightController.Instance._CurTime;
                string shown = GameHost.Find("Canvas/GameUI/TimeCounter").GetComponent<UnityEngine.UI.Text>().text;
                EngineHost.Run(3f);
                Assert.Equal(clock, HLDayNightController.Instance._CurTime);
                Assert.Equal(shown, GameHost.Find("Canvas/GameUI/TimeCounter").GetComponent<UnityEngine.UI.Text>().text);
            }
            finally
            {
                GameHost.DebugSettings = false;
                Singleton<TableDataManager>.Instance.GetGameData.isOpenDebug = false;
            }
        }

        [Fact]
        public void TheDebugDungeonOverwritesTheSavedProgress()
        {
            GameData config = Singleton<TableDataManager>.Instance.GetGameData;
            GameDataManager data = Singleton<GameDataManager>.Instance;
            int saved = data.CurPlayerProgress;
            try
            {
                data.CurPlayerProgress = 3;
                config.curDungeonID = 2;
                Singleton<CutSceneManager>.Instance.Init();
                Assert.Equal(3, data.CurPlayerProgress);

                config.isOpenDebug = true;
                Singleton<CutSceneManager>.Instance.Init();
                Assert.Equal(2, data.CurPlayerProgress);
            }
            finally
            {
                config.isOpenDebug = false;
                config.curDungeonID = 1;
                data.CurPlayerProgress = saved;
                Singleton<CutSceneManager>.Instance.Init();
            }
        }

        [Fact]
        public void AnAdWatchedToTheEndRevivesForFree()
        {
            HLGameController game = StartLevel();
            GameDataManager data = Singleton<GameDataManager>.Instance;
            int coins = data.PlayerCoin;
            GirlDies(game);

            // SpriteMessageBox.Awake hides its ad button and nothing shows it; shown as a build
            // with ads would show it, a tap plays the revive video.
            GameObject ad = GameHost.Find(Offer).transform.Find("AdButton").gameObject;
            ad.SetActive(true);
            int mark = TestSetup.Mark();
            GameHost.Click(Offer + "/AdButton");
            Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("Fyber: playing revive video"));
            Assert.True(EngineHost.RunUntil(() => !game.charLittleGirl.IsDead, 5f));
            Assert.Equal(data.MaxHp, game.charLittleGirl.HP);
            Assert.Equal(coins, data.PlayerCoin);
            Assert.Null(GameObject.Find(Offer));
        }

        [Fact]
        public void ASecondTapWhileTheVideoPlaysIsRefusedAndEndsTheGame()
        {
            int sent = TalkingDataGA.Sent.Count;
            HLGameController game = StartLevel();
            GirlDies(game);
            GameHost.Find(Offer).transform.Find("AdButton").gameObject.SetActive(true);
            GameHost.Click(Offer + "/AdButton");
            int mark = TestSetup.Mark();
            GameHost.Click(Offer + "/AdButton");
            Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("Fyber: revive video refused"));
            Assert.Contains("TDGAMission.OnFailed(1-1, 角色死亡)", TalkingDataGA.Sent.Skip(sent));
            Assert.NotNull(GameObject.Find("UI Root/UIResult/GameOverLabel"));
            // The video that was playing ends unheard: the girl stays dead.
            EngineHost.Run(3.5f);
            Assert.True(game.charLittleGirl.IsDead);
        }

        [Fact]
        public void KillsReportTheStoredPercentPlusOneAndStarsTheBestPlusTheSessionsStars()
        {
            WithNewGameCenter(center =>
            {
                StartLevel();
                int mark = TestSetup.Mark();
                HLEnemy enemy = AnEnemy();
                enemy.Hurt(enemy.HP);
                enemy = AnEnemy();
                enemy.Hurt(enemy.HP);
                List<double> progress = Reports(mark, "ReportProgress");
                // First: the running count n+1 (nothing stored yet); then the stored n+1 plus one.
                Assert.Equal(2, progress.Count);
                Assert.Equal(progress[0] + 1, progress[1]);

                // A completed achievement is not reported again.
                center.ReportProgress(center.AchievementID1, 100);
                mark = TestSetup.Mark();
                enemy = AnEnemy();
                enemy.Hurt(enemy.HP);
                Assert.Empty(Reports(mark, "ReportProgress"));

                // A star (HLBlockFinish adds one a delivered energy): best so far plus all stars
                // this session.
                center.ReportScore(center.leaderboardID1, 5);
                int stars = CollectionStars.collectionStarsNums;
                mark = TestSetup.Mark();
                CollectionStars.AddStar();
                Assert.Equal(new List<double> { 5 + stars + 1 }, Reports(mark, "ReportScore"));
            });
        }

        [Fact]
        public void UsingASlotItemIsReportedWithItsShopName()
        {
            HLGameController game = StartLevel();
            HLItemController.HLItemID id = HLItemController.HLItemID.ItemGlue;
            int sent = TalkingDataGA.Sent.Count;
            Assert.True(game.charLittleGirl.GainSlotItem(id, 3));
            // The first of its kind in a save pauses for the item tip; a tap after 2 s closes it.
            EngineHost.Run(2.5f);
            if (game.isGamePause)
            {
                GameHost.Click("UI Root/GainItemTips/Spritebg");
            }
            Assert.False(game.isGamePause);
            GameHost.Click("UI Root/UILittleGirl/Slot1");
            EngineHost.Run(1f);
            int nameId = Singleton<TableDataManager>.Instance.GetShopData.data[HLItemController.GetItemDataId(id) - 1].nameID;
            Assert.Contains("TDGAItem.OnUse(ItemNameID:" + nameId + ", 1)", TalkingDataGA.Sent.Skip(sent));
        }
    }
}
