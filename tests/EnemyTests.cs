using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Stat = HLBehaviourAIEnemy.HLBehaviousAIEnemyStat;

namespace Tests
{
    /// <summary>The main level with its enemies: what the enemy tests do alike.</summary>
    internal static class Foes
    {
        public const string FireButton = "UI Root/UIBigDaddy/NormalActionButton";
        public const string SwitchButton = "Canvas/GameUI/SwitchCharButton";
        public const string RecoveryBox = "UI Root/PlayerRecovery";

        /// <summary>
        /// Enters prototype0 on dungeon d from a save with full hearts and no revival used, the
        /// engine's random drawn from a fixed seed (so the same map); returns once the girl has
        /// walked in and has control. Unless asked to keep them, the start's enemies are cleared
        /// (as HLGameController.EscapeSucceed clears them), so that a test meets only its own.
        /// </summary>
        public static HLGameController Level(int dungeon = 1, bool keepEnemies = false)
        {
            UnityEngine.Random.InitState(1);
            GameHost.Setup();
            EngineHost.Reset();
            new GameObject("GameInit").AddComponent<GameInit>();
            GameDataManager save = Singleton<GameDataManager>.Instance;
            save.InitData();
            save.CurPlayerProgress = dungeon;
            save.PlayerCoin = 0;
            HLGameController game = TestSetup.EnterLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 15f));
            if (!keepEnemies)
            {
                // The start's enemies rise 1 s after the spawn smoke.
                EngineHost.Run(1.1f);
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                game.CurSpawnEnemyCount = 0;
                EngineHost.Step();
            }
            return game;
        }

        /// <summary>Back to a new save on dungeon 1, as the other tests expect it.</summary>
        public static void Restore()
        {
            GameDataManager save = Singleton<GameDataManager>.Instance;
            save.InitData();
            save.CurPlayerProgress = 1;
            save.PlayerCoin = 0;
            save.LastStage = 0;
            save.BestStar = 0;
            save.BestGold = 0;
        }

        /// <summary>
        /// Switches to BigDaddy with the switch button (the girl hides, her replay rewinds, he
        /// comes in) and returns when he has control.
        /// </summary>
        public static HLCharBigDaddy Night(HLGameController game)
        {
            GameHost.Click(SwitchButton);
            Assert.True(EngineHost.RunUntil(() => game.Stage == HLGameController.HLGameStage.BigDaddyNormal && HLInputController.Instance.InputEnabled, 15f));
            return game.BigDaddy.GetComponent<HLCharBigDaddy>();
        }

        /// <summary>
        /// An enemy of kind id (MonsterTexture id) and level 1 risen on a cell, as the spawner
        /// raises one: HLEnemyDataController picks it from the pool and gives it its table stats.
        /// </summary>
        public static HLEnemy Spawn(int id, Vector3 cell)
        {
            GameObject go = HLEnemyDataController.Instance.InitEnemyData(id, 1, "spring");
            go.transform.position = cell;
            HLSceneController.Instance.AddObject(go, HLSceneController.LayerType.Enemy);
            EngineHost.Step();
            return go.GetComponent<HLEnemy>();
        }

        /// <summary>The open ground cells of the map.</summary>
        public static List<Vector3> Ground()
        {
            return GameObject.Find("Scene/Map").GetComponentsInChildren<HLBlock>()
                .Where(b => b.Type == HLMapGenerator.HLMapElementType.Ground && b.tag == "Block")
                .Select(b => b.transform.position).ToList();
        }

        /// <summary>The ground cell whose distance from a point is closest to d.</summary>
        public static Vector3 CellAt(Vector3 from, float d)
        {
            return Ground().OrderBy(p => Mathf.Abs(Flat(p, from) - d)).First();
        }

        public static float Flat(Vector3 a, Vector3 b)
        {
            a.y = 0f;
            b.y = 0f;
            return Vector3.Distance(a, b);
        }

        public static HLCharLittleGirl Girl(HLGameController game)
        {
            return game.LittleGirl.GetComponent<HLCharLittleGirl>();
        }

        public static Stat StatOf(HLEnemy enemy)
        {
            return enemy.GetComponent<HLBehaviourAIEnemy>().GetStat();
        }

        public static bool Playing(HLEnemy enemy, string state)
        {
            return enemy.ModelAnimator.GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        public static bool Mark(HLEnemy enemy, string mark)
        {
            return enemy.transform.Find("Hint/" + mark).gameObject.activeSelf;
        }

        /// <summary>The active enemies in the scene's enemy layer.</summary>
        public static List<HLEnemy> Active()
        {
            return GameObject.Find("Scene/Enemies").GetComponentsInChildren<HLEnemy>().ToList();
        }

        public static int Hp
        {
            get { return Singleton<GameDataManager>.Instance.Hp; }
        }

        public static string Lang(int id)
        {
            return Singleton<LanguageManager>.Instance.GetLanguageString(id);
        }
    }

    /// <summary>
    /// Enemies of the main level: the spawner's start burst and rounds, the AI kinds,
    /// damage both ways, the girl's death and revival; then the rules they rest on.
    /// </summary>
    public class EnemyTests : IDisposable
    {
        public void Dispose()
        {
            Foes.Restore();
        }

        [Fact]
        public void TheStartBurstAndTheDayRoundsRaiseEnemiesOfTheDungeonsKindsAndStats()
        {
            int mark = TestSetup.Mark();
            HLGameController game = Foes.Level(1, keepEnemies: true);
            Dungeon.DungeonData dungeon = Singleton<CutSceneManager>.Instance.GetCurDungeonData;

            // The burst: StartEnemyLimit spawn smokes on random ground, the enemies rise 1 s later.
            Assert.Equal(dungeon.StartEnemyLimit, game.CurSpawnEnemyCount);
            Assert.True(EngineHost.RunUntil(() => Foes.Active().Count == dungeon.StartEnemyLimit, 2f));
            foreach (HLEnemy enemy in Foes.Active())
            {
                // Kind, level and stats from the tables: dungeon 1 has chasers (1) and snails (2) of level 1.
                int type = Singleton<TableDataManager>.Instance.GetEnemySourceData.enemySourceList.FindIndex(s => enemy.name.StartsWith(s.res)) + 1;
                Assert.Contains(type, dungeon.EnemyPrefabList);
                EnemyAttributeData.EnemyData row = Singleton<TableDataManager>.Instance.GetEnemyAttribute.enemyList.First(r => r.type == type && r.level == 1);
                Assert.Equal(row.life, enemy.HP);
                Assert.Equal(row.attack, enemy.Damage);
                Assert.Equal(row.exp, enemy.enemyExp);
                // The season's skin: dungeon 1 is in spring.
                string skin = Singleton<TableDataManager>.Instance.GetEnemySourceData.enemySourceList[type - 1].spring;
                Assert.StartsWith(skin, enemy.transform.Find("Model/MeshBody").GetComponent<Renderer>().sharedMaterial.name);
                Assert.Equal(LayerMask.NameToLayer("Enemy"), enemy.gameObject.layer);
            }
            Assert.Equal(dungeon.StartEnemyLimit, TestSetup.Since(mark).Count(l => l.StartsWith("spawn enemy is ")));

            // The day's rounds: daySpawnCount more every daySpawnInterval seconds (the first ones
            // are taken away, lest they catch the girl first).
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            int before = game.CurSpawnEnemyCount;
            EngineHost.Run(dungeon.daySpawnInterval - 2f);
            Assert.Equal(before, game.CurSpawnEnemyCount);
            Assert.True(EngineHost.RunUntil(() => game.CurSpawnEnemyCount == before + dungeon.daySpawnCount, 4f));
        }

        // ---- The AI kinds: each kind's own move against the hero ----

        [Fact]
        public void AChaserChasesTheGirlInItsRadiusWithAnExclamationAndGivesUpWhenSheFlies()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemy chaser = Foes.Spawn(1, Foes.CellAt(girl.transform.position, 3f));

            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(chaser) == Stat.Chase, 1f));
            Assert.True(Foes.Mark(chaser, "ExclamatoryMark"));
            float start = Foes.Flat(chaser.transform.position, girl.transform.position);
            EngineHost.Run(0.5f);
            Assert.True(Foes.Flat(chaser.transform.position, girl.transform.position) < start - 0.5f);

            // In the air she is out of its sight: it patrols and wonders ("?").
            GameHost.Press("UI Root/UILittleGirl/InteractButton");
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(chaser) == Stat.pratolling, 1f));
            Assert.True(Foes.Mark(chaser, "QuestionMark"));
            Assert.False(Foes.Mark(chaser, "ExclamatoryMark"));
            GameHost.Release("UI Root/UILittleGirl/InteractButton");
        }

        [Fact]
        public void AHurtSnailHidesInItsShellWhereNothingHurtsItThenComesOut()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemySnail snail = (HLEnemySnail)Foes.Spawn(2, Foes.CellAt(girl.transform.position, 6f));

            snail.Hurt(1);
            Assert.Equal(3, snail.HP);
            Assert.True(EngineHost.RunUntil(() => snail.isInShell, 1f));
            Assert.True(Foes.Playing(snail, "InShell"));
            snail.Hurt(1);
            Assert.Equal(3, snail.HP);

            // Out again after inShellTime; another hit within inShellCD does not send it back.
            Assert.True(EngineHost.RunUntil(() => !snail.isInShell, snail.inShellTime + 1f));
            snail.Hurt(1);
            Assert.Equal(2, snail.HP);
            EngineHost.Run(0.3f);
            Assert.False(snail.isInShell);
        }

        [Fact]
        public void AFrogClosesInByJumpsAndCannotBeHurtInTheAir()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemy frog = Foes.Spawn(3, Foes.CellAt(girl.transform.position, 3f));
            Vector3 before = frog.transform.position;

            Assert.True(EngineHost.RunUntil(() => frog.jumping, 1f));
            EngineHost.Run(0.2f);
            frog.Hurt(1);
            Assert.Equal(frog.MaxHP, frog.HP);
            Assert.True(EngineHost.RunUntil(() => !frog.jumping, 1f));
            Assert.True(Foes.Flat(frog.transform.position, girl.transform.position) < Foes.Flat(before, girl.transform.position) - 0.5f);
        }

        [Fact]
        public void APigWalksChargesThenRushesUntilAWallStopsIt()
        {
            int mark = TestSetup.Mark();
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemyPig pig = (HLEnemyPig)Foes.Spawn(4, Foes.CellAt(girl.transform.position, 5.5f));

            // Out of its radius it walks, slowly.
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(pig) == Stat.Walk, 1f));
            Assert.True(EngineHost.RunUntil(() => pig.ModelAnimator.GetBool("Walk"), 0.5f));
            Assert.Equal(pig.walkSpeed, pig.Speed);

            // Closer, it charges (standing), then rushes past her at its rush speed.
            HLRoleAIPig role = pig.GetComponent<HLRoleAIPig>();
            girl.transform.position = Foes.CellAt(pig.transform.position, 3.5f);
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(pig) == Stat.Charge, 2f));
            Assert.True(EngineHost.RunUntil(() => Foes.Playing(pig, "Charge"), 0.5f));
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(pig) == Stat.Rush, role.chargeTime + 0.5f));
            Assert.True(EngineHost.RunUntil(() => Foes.Playing(pig, "Rush"), 0.5f));
            Assert.Equal(pig.rushSpeed, pig.Speed);

            // A wall ends the rush; it stands a while before it decides again.
            Assert.True(EngineHost.RunUntil(() => !pig.isRush, 5f));
            Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("enemy collisition game object is "));
            Assert.Equal(Stat.Idle, Foes.StatOf(pig));
            Assert.True(pig.GetComponent<HLBehaviourAIEnemy>().isRushEndIdle);
        }

        [Fact]
        public void AWolfHidesInFreeGrassThenLeapsAtTheGirlWhenSheComesClose()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLSpawnEnemyController spawner = HLSpawnEnemyController.Instance;
            Assert.NotEmpty(spawner.allGrass);
            HLEnemyWolf wolf = (HLEnemyWolf)Foes.Spawn(5, Foes.CellAt(girl.transform.position, 9f));

            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.InGrass, 15f));
            Assert.NotEqual(0, wolf.inGrassId);
            Assert.True(spawner.grassHasWolfDic[wolf.inGrassId]);
            Assert.Contains(spawner.allGrass, g => Foes.Flat(g.position, wolf.transform.position) < 0.3f);
            EngineHost.Run(0.3f);
            // Hidden: see-through, only its red eyes glow.
            Assert.True(wolf.transform.Find("WolfRedEye").gameObject.activeSelf);

            girl.transform.position = wolf.transform.position + Vector3.right;
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.Charge, 1f));
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.WolfJump, 2f));
            Assert.True(EngineHost.RunUntil(() => wolf.jumping, 1f));
            Assert.False(spawner.grassHasWolfDic.Values.Any(v => v));
            Assert.False(wolf.transform.Find("WolfRedEye").gameObject.activeSelf);
        }

        [Fact]
        public void ASpitterShootsBigDaddyFromCloseByAndItsBulletHurtsHim()
        {
            HLGameController game = Foes.Level();
            HLCharBigDaddy daddy = Foes.Night(game);
            HLEnemy spitter = Foes.Spawn(6, Foes.CellAt(daddy.transform.position, 1.5f));
            int hp = Foes.Hp;

            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(spitter) == Stat.RangeAttack, 1f));
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<HLEnemyBullet>() != null, 2f));
            Assert.True(EngineHost.RunUntil(() => Foes.Hp == hp - spitter.Damage, 2f));
            Assert.True(Foes.Flat(spitter.transform.position, daddy.transform.position) > 1f);
        }

        [Fact]
        public void ABomberRunsAtBigDaddyLightsItsFuseAndBlowsUpHurtingHim()
        {
            HLGameController game = Foes.Level();
            HLCharBigDaddy daddy = Foes.Night(game);
            HLEnemy bomber = Foes.Spawn(7, Foes.CellAt(daddy.transform.position, 4.5f));
            int hp = Foes.Hp;

            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(bomber) == Stat.Chase, 1f));
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(bomber) == Stat.BeganExplode, 4f));
            Assert.True(Foes.Flat(bomber.transform.position, daddy.transform.position) < 2f);
            Assert.True(EngineHost.RunUntil(() => Foes.Playing(bomber, "BeganExplode"), 0.5f));
            Assert.True(EngineHost.RunUntil(() => Foes.Hp == hp - bomber.explodeDamage, 3f));
            // The blast is its end: back in its pool.
            Assert.True(EngineHost.RunUntil(() => !bomber.gameObject.activeSelf, 1f));
        }

        [Fact]
        public void ACaseRunsAwayFromBigDaddyAndDropsItsGoldWhenKilled()
        {
            HLGameController game = Foes.Level();
            HLCharBigDaddy daddy = Foes.Night(game);
            HLEnemy purse = Foes.Spawn(8, Foes.CellAt(daddy.transform.position, 2.5f));

            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(purse) == Stat.RunAway, 1f));
            Assert.True(EngineHost.RunUntil(() => Foes.Flat(purse.transform.position, daddy.transform.position) > 4f, 4f));

            int golds = UnityEngine.Object.FindObjectsOfType<HLItemGold>().Length;
            purse.Hurt(purse.HP);
            Assert.True(purse.IsDead);
            EngineHost.Run(0.2f);
            Assert.Equal(golds + purse.dropGoldAmounts, UnityEngine.Object.FindObjectsOfType<HLItemGold>().Length);
        }

        [Fact]
        public void ASentinelIsAlertedByTheGirlNearItsPostThenGoesBackToGuard()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            Vector3 post = Foes.CellAt(girl.transform.position, 3f);
            HLEnemy sentinel = Foes.Spawn(9, post);
            HLRoleAISentinel role = sentinel.GetComponent<HLRoleAISentinel>();
            Assert.True(Foes.Flat(girl.transform.position, post) < role.AlertRadius);

            // Its post is where it rose; the girl within AlertRadius of it sets it chasing: it
            // leaves the post for her.
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(sentinel) == Stat.Chase, 0.5f));
            Assert.True(EngineHost.RunUntil(() => Foes.Flat(sentinel.transform.position, girl.transform.position) < 1.5f, role.ChaseTime));

            // After ChaseTime it walks back to its post (she has gone far off meanwhile), and within
            // 1 of it stands guard again.
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(sentinel) == Stat.Move, role.ChaseTime + 0.5f));
            Assert.True(Foes.Flat(sentinel.transform.position, post) > 1f);
            girl.transform.position = Foes.CellAt(post, 10f);
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(sentinel) == Stat.Idle, 5f));
            Assert.True(Foes.Flat(sentinel.transform.position, post) < 1f);
        }

        [Fact]
        public void AMarmotMovesBurrowedWhereNothingHitsItAndSurfacesToBite()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemyMarmot marmot = (HLEnemyMarmot)Foes.Spawn(10, Foes.CellAt(girl.transform.position, 3f));
            int hp = Foes.Hp;

            Assert.True(EngineHost.RunUntil(() => marmot.underGround && !marmot.GetComponent<BoxCollider>().enabled, 2f));
            marmot.Hurt(1);
            Assert.Equal(marmot.MaxHP, marmot.HP);

            Assert.True(EngineHost.RunUntil(() => Foes.Hp < hp, 6f));
            Assert.False(marmot.underGround);
        }

        // ---- Damage both ways ----

        [Fact]
        public void BigDaddyShootsAnEnemyDeadItShowsTheDamageDropsEnergyAndGoldAndCountsForTheAchievement()
        {
            int mark = TestSetup.Mark();
            HLGameController game = Foes.Level();
            HLCharBigDaddy daddy = Foes.Night(game);
            // The chances at 100: GameData's energy chance, and the level-up skill "enemies drop
            // gold" (skill row 4, as the skill choice turns it on) with its chance.
            game._SpawnStarProbability = 100f;
            List<SkillData.Skill> skills = Singleton<TableDataManager>.Instance.GetSkillData.data;
            int goldChance = skills[3].param_1;
            skills[3].param_1 = 100;
            Singleton<SkillDataManager>.Instance.Skill_4(true);
            try
            {
                HLEnemy chaser = Foes.Spawn(1, Foes.CellAt(daddy.transform.position, 3f));
                game.CurSpawnEnemyCount = 1;
                int energies = UnityEngine.Object.FindObjectsOfType<HLEnergySphere>().Length;
                int golds = UnityEngine.Object.FindObjectsOfType<HLItemGold>().Length;

                GameHost.Press(Foes.FireButton);
                Assert.True(EngineHost.RunUntil(() => chaser.HP < chaser.MaxHP, 3f));
                // The hit shows its damage number over the enemy.
                Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<FloatingInfo>()
                    .Any(f => f.GetComponentInChildren<UILabel>().text == (chaser.MaxHP - chaser.HP).ToString()), 1f));
                Assert.True(EngineHost.RunUntil(() => chaser.IsDead, 5f));
                GameHost.Release(Foes.FireButton);
                Vector3 at = chaser.transform.position;

                Assert.Equal(0, game.CurSpawnEnemyCount);
                HLEnergySphere energy = UnityEngine.Object.FindObjectsOfType<HLEnergySphere>().Skip(energies).Single();
                Assert.True(Foes.Flat(energy.transform.position, at) < 0.5f);
                Assert.Equal(golds + skills[3].param_2, UnityEngine.Object.FindObjectsOfType<HLItemGold>().Length);
                Assert.Contains(TestSetup.Since(mark), l => l.StartsWith("GameCenter: ReportProgress(achievement_enemies, "));
                // Its death played out, it goes back to the pool.
                Assert.True(EngineHost.RunUntil(() => !chaser.gameObject.activeSelf, 3f));
                Assert.False(PoolManager.Pools["EnemyPool"].IsSpawned(chaser.transform));
            }
            finally
            {
                skills[3].param_1 = goldChance;
                Singleton<SkillDataManager>.Instance.Skill_4(false);
            }
        }

        [Fact]
        public void AnEnemyTouchingTheGirlTakesHeartsShakesTheCameraFramesTheScreenRedAndMakesHerBlink()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            Transform camera = Camera.main.transform;
            Vector3 still = camera.localPosition;
            string[] hearts = Guides.Hearts("UI Root/UIHeart");
            HLEnemy chaser = Foes.Spawn(1, Foes.CellAt(girl.transform.position, 2f));

            Assert.True(EngineHost.RunUntil(() => Foes.Hp < 10, 3f));
            Assert.Equal(10 - chaser.Damage, Foes.Hp);
            Assert.NotEqual(hearts, Guides.Hearts("UI Root/UIHeart"));
            Assert.True(GameHost.Find("UI Root/HurtRedFraming").GetComponent<TweenColor>().enabled);
            EngineHost.Step();
            Assert.NotEqual(still, camera.localPosition);
            Assert.True(girl.IsInvunerable);
            Material skin = girl.transform.Find("Model/MeshBody").GetComponent<Renderer>().material;
            Assert.Equal((Color)girl.hurtColor, skin.GetColor("_Color"));

            // Invulnerable for InvunerableTime: the enemy still on her takes nothing more.
            EngineHost.Run(girl.InvunerableTime - 0.3f);
            Assert.Equal(10 - chaser.Damage, Foes.Hp);
            Assert.True(EngineHost.RunUntil(() => Foes.Hp == 10 - 2 * chaser.Damage, 2f));
        }

        [Fact]
        public void NothingHurtsTheGirlWhileSheFlies()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            GameHost.Press("UI Root/UILittleGirl/InteractButton");
            Assert.True(EngineHost.RunUntil(() => girl.stat == HLMainCharacter.HLMainCharStatus.Flying, 1f));
            HLEnemy chaser = Foes.Spawn(1, girl.transform.position);
            girl.Hurt(3);
            EngineHost.Run(1f);
            Assert.Equal(10, Foes.Hp);
            Assert.False(girl.IsInvunerable);
            GameHost.Release("UI Root/UILittleGirl/InteractButton");
        }

        // ---- Death and revival ----

        [Fact]
        public void TheGirlKilledIsOfferedARevivalForCoinsRevivesOnceThenTheNextDeathEndsTheGame()
        {
            TalkingDataGA.Sent.Clear();
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            GameDataManager save = Singleton<GameDataManager>.Instance;
            save.PlayerCoin = save.PlayerRecoveryGold;
            HLGameUI.Instance.UpdateGoldLabel();
            save.Hp = 2;
            HLEnemy chaser = Foes.Spawn(1, Foes.CellAt(girl.transform.position, 2f));

            // Her last heart goes; the death plays out, then the offer: lang 154 and the price.
            Assert.True(EngineHost.RunUntil(() => girl.IsDead, 3f));
            Assert.True(EngineHost.RunUntil(() => GameObject.Find(Foes.RecoveryBox) != null, 3f));
            Assert.Null(GameObject.Find("Canvas/GameUI"));
            Assert.Equal("[b]" + Foes.Lang(154) + "[-]", GameHost.Find(Foes.RecoveryBox + "/Content").GetComponent<UILabel>().text);
            Assert.Equal("[b]" + save.PlayerRecoveryGold + "[-]", GameHost.Find(Foes.RecoveryBox + "/Price").GetComponent<UILabel>().text);

            // Yes: paid, full hearts, 3 s safe with the revival effect, the game goes on.
            GameHost.Click(Foes.RecoveryBox + "/YesNo/Yes");
            Assert.Null(GameObject.Find(Foes.RecoveryBox));
            Assert.False(girl.IsDead);
            Assert.Equal(save.MaxHp, Foes.Hp);
            Assert.Equal(0, save.PlayerCoin);
            Assert.Equal("[b]0 [-]", GameHost.Find("UI Root/goldInfo/Label").GetComponent<UILabel>().text);
            Assert.Equal(1, save.PlayerRecoveryCount);
            Assert.True(girl.IsInvunerable);
            Assert.True(GameHost.Find("LittleGirl/Model/RecoveryFx").activeSelf);
            Assert.NotNull(GameObject.Find("Canvas/GameUI"));
            Assert.False(game.isGamePause);

            // The second death: no revival left, the game is over.
            save.Hp = 2;
            Assert.True(EngineHost.RunUntil(() => girl.IsDead, 8f));
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("UI Root/UIResult") != null, 3f));
            Assert.Null(GameObject.Find(Foes.RecoveryBox));
            Assert.Equal(1, save.CurPlayerProgress);
            Assert.Equal(1, save.LastStage);
            Assert.Equal(0, save.PlayerRecoveryCount);
            Assert.Contains("TDGAMission.OnFailed(1-1, 角色死亡)", TalkingDataGA.Sent);
        }

        [Fact]
        public void AFallBelowTheFloorIsOneDeathAndADeclinedRevivalEndsTheRunOnce()
        {
            TalkingDataGA.Sent.Clear();
            HLGameController game = Foes.Level(2);
            GameDataManager save = Singleton<GameDataManager>.Instance;
            try
            {
                // She is off the map's edge, below the floor (test set-up): she is dead, the offer comes.
                game.LittleGirl.transform.position = new Vector3(-20f, -3f, -20f);
                Assert.True(EngineHost.RunUntil(() => GameObject.Find(Foes.RecoveryBox) != null, 2f));

                // No: the result; the run starts again from dungeon 1, dungeon 2 saved as the last
                // stage, and the offer does not come back.
                GameHost.Click(Foes.RecoveryBox + "/YesNo/No");
                EngineHost.Run(1f);
                Assert.NotNull(GameObject.Find("UI Root/UIResult"));
                Assert.Null(GameObject.Find(Foes.RecoveryBox));
                Assert.Equal(1, save.CurPlayerProgress);
                Assert.Equal(2, save.LastStage);
                Assert.Single(TalkingDataGA.Sent, s => s.StartsWith("TDGAMission.OnFailed"));
            }
            finally
            {
                Foes.Restore();
            }
        }

        // ---- Rules the jobs rest on ----

        [Fact]
        public void ARoundStopsAtTheDungeonsEnemyCap()
        {
            HLGameController game = Foes.Level();
            Assert.Equal(Singleton<CutSceneManager>.Instance.GetCurDungeonData.SpawnEnemyCountMax, game.SpawnEnemyCountMax);
            game.CurSpawnEnemyCount = game.SpawnEnemyCountMax - 1;

            // A round of three (the start burst's data) raises one, then the cap stops it.
            HLSpawnEnemyController.Instance.GameStartSpawnEnemy();
            Assert.Equal(game.SpawnEnemyCountMax, game.CurSpawnEnemyCount);
            EngineHost.Run(1.2f);
            Assert.Single(Foes.Active());
        }

        [Fact]
        public void AnEnemyWearsItsKindsSkinForTheSeasonAndAnUnknownKindRaisesNothing()
        {
            Foes.Level();
            List<EnemySourceData.SourceData> kinds = Singleton<TableDataManager>.Instance.GetEnemySourceData.enemySourceList;
            GameObject frog = HLEnemyDataController.Instance.InitEnemyData(3, 2, "winter");
            Assert.StartsWith(kinds[2].winter, frog.transform.Find("Model/MeshBody").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal(Singleton<TableDataManager>.Instance.GetEnemyAttribute.enemyList.First(r => r.type == 3 && r.level == 2).life, frog.GetComponent<HLEnemy>().HP);

            Assert.Null(HLEnemyDataController.Instance.InitEnemyData(kinds.Count + 1, 1, "winter"));
            Assert.Null(HLEnemyDataController.Instance.InitEnemyData(0, 1, "winter"));
        }

        [Fact]
        public void AnEnemySummonsEachTimeItPlaysItsSummonAndGoesBackToItsPoolAtEachDeath()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            Vector3 cell = Foes.CellAt(girl.transform.position, 9f);
            HLEnemy chaser = Foes.Spawn(1, cell);
            // Its summons as the inspector sets them: one chaser a summon.
            HLBehaviourAIEnemy ai = chaser.GetComponent<HLBehaviourAIEnemy>();
            ai.SummonList = new List<HLPrefabController.HLPrefabType> { HLPrefabController.HLPrefabType.EnemyChaser };
            ai.SummonListWeigh = new List<int> { 1 };
            ai.MinCount = 1;
            ai.MaxCount = 2;
            chaser.SummonEnemy();
            Assert.True(EngineHost.RunUntil(() => Foes.Active().Count == 2, 2f));
            EngineHost.Run(0.2f);
            chaser.SummonEnemy();
            Assert.True(EngineHost.RunUntil(() => Foes.Active().Count == 3, 2f));

            // Killed, it goes back to its pool; risen again from it and killed again, likewise.
            chaser.Hurt(chaser.HP);
            Assert.True(EngineHost.RunUntil(() => !chaser.gameObject.activeSelf, 2f));
            Assert.Same(chaser, Foes.Spawn(1, cell));
            chaser.Hurt(chaser.HP);
            Assert.True(chaser.IsDead);
            Assert.True(EngineHost.RunUntil(() => !chaser.gameObject.activeSelf, 2f));
        }

        [Fact]
        public void ASpitterStandsOnlyIdleAfterAttackAfterItsShotAlsoAfterThePauseMenu()
        {
            HLGameController game = Foes.Level();
            HLCharBigDaddy daddy = Foes.Night(game);
            // The pause menu for 5 s: game time stands still, real time runs on.
            GameHost.Click("UI Root/PauseUI/pauseButton");
            EngineHost.Run(5f);
            GameHost.Click("UI Root/PauseUI/PopUpWindow/Grid/resumeButton");
            Assert.True(EngineHost.RunUntil(() => !game.isGamePause, 1f));
            HLEnemy spitter = Foes.Spawn(6, Foes.CellAt(daddy.transform.position, 1.5f));

            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<HLEnemyBullet>() != null, 3f));
            Assert.False(spitter.CanMove());

            // He steps out of its range at once: it stands out its pause after the shot, then
            // comes after him.
            daddy.transform.position = Foes.CellAt(spitter.transform.position, 8f);
            Assert.True(EngineHost.RunUntil(() => spitter.CanMove(), spitter.IdleAfterAttack + 0.2f));
            float far = Foes.Flat(spitter.transform.position, daddy.transform.position);
            EngineHost.Run(1f);
            Assert.True(Foes.Flat(spitter.transform.position, daddy.transform.position) < far - 0.5f);
        }

        [Fact]
        public void AChargingWolfWaitsWhileTheGirlHidesThenLeapsWhenSheShowsAgain()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            HLEnemyWolf wolf = (HLEnemyWolf)Foes.Spawn(5, Foes.CellAt(girl.transform.position, 9f));
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.InGrass, 15f));
            girl.transform.position = wolf.transform.position + Vector3.right;
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.Charge, 1f));

            // Hidden (the hiding fruit's mark on her) until one of its searches has lost her (that
            // search raises its next step while the charge waits), seen again at the next step.
            HLBehaviourAIEnemy ai = wolf.GetComponent<HLBehaviourAIEnemy>();
            int mark = TestSetup.Mark();
            girl.usedHidingItem = true;
            EngineHost.Step();
            Assert.True(EngineHost.RunUntil(() => ai.nextState, 1f));
            girl.usedHidingItem = false;
            EngineHost.Step();
            Assert.Equal(Stat.Charge, Foes.StatOf(wolf));
            Assert.True(EngineHost.RunUntil(() => Foes.StatOf(wolf) == Stat.WolfJump, 2f));
            Assert.DoesNotContain(TestSetup.Since(mark), l => l.StartsWith("Error: "));
        }

        [Fact]
        public void TheStartBurstDrawsByItsOwnWeightsThoughTheyAddUpOtherwiseThanTheDays()
        {
            GameHost.Setup();
            EngineHost.Reset();
            new GameObject("GameInit").AddComponent<GameInit>();
            // Dungeon 1's start weights: snails only (0;1), a total of 1 against the day's 10.
            List<int> weights = Singleton<TableDataManager>.Instance.GetDungeon.data[0].StartEnemyWeigh;
            List<int> saved = new List<int>(weights);
            weights.Clear();
            weights.AddRange(new[] { 0, 1 });
            try
            {
                HLGameController game = Foes.Level(1, keepEnemies: true);
                Assert.True(EngineHost.RunUntil(() => Foes.Active().Count == game.StartEnemyLimit, 2f));
                Assert.All(Foes.Active(), e => Assert.IsType<HLEnemySnail>(e));
            }
            finally
            {
                weights.Clear();
                weights.AddRange(saved);
            }
        }

        [Fact]
        public void APortalRaisesEnemiesOnlyWhileTheGirlIsInItsZone()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            // A portal as its prefab would be: a trigger zone with a renderer, its spawn point, the
            // chaser it raises every 5 s; the level's enemy limit as its inspector would set it.
            game.EnemyLimit = 5;
            Vector3 at = Foes.CellAt(girl.transform.position, 8f);
            GameObject go = new GameObject("Portal");
            go.transform.position = at;
            BoxCollider zone = go.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(2f, 2f, 2f);
            go.AddComponent<MeshRenderer>();
            HLPortal portal = go.AddComponent<HLPortal>();
            portal.SpawnPoint = go;
            portal.EnemyPrefab = Resources.Load<GameObject>("Prefabs/EnemyChaser");
            portal.SpawnTime = 5f;
            portal.MatNormal = new Material(Shader.Find("Standard"));
            portal.MatSpawning = new Material(Shader.Find("Standard"));
            int count = game.EnemyCount;

            EngineHost.Run(1f);
            Assert.Equal(count, game.EnemyCount);
            girl.transform.position = at;
            Assert.True(EngineHost.RunUntil(() => portal.Stat == HLPortal.HLPortalStatus.Spawning, 1f));
            EngineHost.Step();
            Assert.Equal(count + 1, game.EnemyCount);
        }

        [Fact]
        public void AChaserDoesNotSeeTheGirlInGrass()
        {
            HLGameController game = Foes.Level();
            HLCharLittleGirl girl = Foes.Girl(game);
            Vector3 grass = HLSpawnEnemyController.Instance.allGrass.Select(g => g.position)
                .First(p => Foes.Ground().Any(c => Mathf.Abs(Foes.Flat(c, p) - 2f) < 0.1f));
            girl.transform.position = grass;
            Assert.True(EngineHost.RunUntil(() => girl.InGrass, 1f));
            HLEnemy chaser = Foes.Spawn(1, Foes.Ground().First(c => Mathf.Abs(Foes.Flat(c, grass) - 2f) < 0.1f));

            EngineHost.Run(1f);
            Assert.Equal(Stat.pratolling, Foes.StatOf(chaser));
            Assert.False(Foes.Mark(chaser, "ExclamatoryMark"));
        }

        [Fact]
        public void ARevivalWithTooFewCoinsShowsTheTipAndWaitsNoEndsTheGame()
        {
            HLGameController game = Foes.Level();
            GameDataManager save = Singleton<GameDataManager>.Instance;
            save.PlayerCoin = save.PlayerRecoveryGold - 1;
            game.MainCharacter.GetComponent<HLMainCharacter>().Die();
            Assert.True(EngineHost.RunUntil(() => GameObject.Find(Foes.RecoveryBox) != null, 3f));
            // The ad button is never shown (SpriteMessageBox hides it in Awake, nothing shows it).
            Assert.Null(GameObject.Find(Foes.RecoveryBox + "/AdButton"));

            GameHost.Click(Foes.RecoveryBox + "/YesNo/Yes");
            Assert.Equal("[b][b]" + Foes.Lang(146) + "[-][-]", GameHost.Find("UI Root/ScreenUITip/Content").GetComponent<UILabel>().text);
            Assert.NotNull(GameObject.Find(Foes.RecoveryBox));
            Assert.Equal(save.PlayerRecoveryGold - 1, save.PlayerCoin);
            Assert.True(game.MainCharacter.GetComponent<HLMainCharacter>().IsDead);

            GameHost.Click(Foes.RecoveryBox + "/YesNo/No");
            Assert.Null(GameObject.Find(Foes.RecoveryBox));
            Assert.NotNull(GameObject.Find("UI Root/UIResult"));
            Assert.Equal(save.PlayerRecoveryGold - 1, save.PlayerCoin);
        }
    }
}
