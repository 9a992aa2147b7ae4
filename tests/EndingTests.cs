using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ElementType = HLMapGenerator.HLMapElementType;

namespace Tests
{
    /// <summary>
    /// The end of a level in prototype0: the win and the saved progress, the level-up
    /// skill choice and the way on to the next dungeon, the result screen after a loss, the pause
    /// menu and the in-game item shop; then the skill rules they rest on.
    /// </summary>
    public class EndingTests
    {
        private static GameDataManager Data
        {
            get { return Singleton<GameDataManager>.Instance; }
        }

        private static SkillDataManager Skills
        {
            get { return Singleton<SkillDataManager>.Instance; }
        }

        private static string Lang(int id)
        {
            return Singleton<LanguageManager>.Instance.GetLanguageString(id);
        }

        private static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        private static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        /// <summary>The game's bootstrap (tables and managers) has run in this process.</summary>
        private static void Bootstrap()
        {
            if (Singleton<TableDataManager>.Instance.GetDungeon == null)
            {
                GameHost.Start("GameOver_Girl");
            }
        }

        /// <summary>A new save on the given dungeon: no stage passed, the run's data at its start.</summary>
        private static void NewSave(int dungeon)
        {
            Bootstrap();
            Data.InitData();
            Data.CurPlayerProgress = dungeon;
            Data.LastStage = 0;
            Data.MaxPlayerProgress = dungeon;
        }

        /// <summary>
        /// Enters prototype0 on the saved dungeon as the game does (CutScene, the loading screen)
        /// and waits until the girl has walked in. The start's enemies are cleared away (as
        /// HLGameController.EscapeSucceed clears them): they would stand in her way.
        /// </summary>
        private static HLGameController StartLevel(int dungeon = 1)
        {
            NewSave(dungeon);
            HLGameController game = TestSetup.EnterLevel();
            Assert.True(EngineHost.RunUntil(() => game.GameStart, 20f));
            EngineHost.Run(1f);
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            EngineHost.Step();
            return game;
        }

        /// <summary>A ground cell with two more open ground cells after it along +z.</summary>
        private static Vector3 OpenGround()
        {
            Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
            HLBlock start = blocks.Values.OrderBy(b => b.X).ThenBy(b => b.Y)
                .First(b => TestSetup.Open(blocks, b.X, b.Y) && TestSetup.Open(blocks, b.X, b.Y + 1) && TestSetup.Open(blocks, b.X, b.Y + 2));
            return start.transform.position;
        }

        /// <summary>Puts the girl on a spot (test set-up) and lets her settle.</summary>
        private static void Place(HLCharLittleGirl girl, Vector3 position)
        {
            girl.transform.position = position;
            EngineHost.Step();
        }

        /// <summary>She walks north until the condition holds.</summary>
        private static void WalkNorthUntil(Func<bool> done)
        {
            EngineHost.SetAxis("Vertical", 1f);
            bool reached = EngineHost.RunUntil(done, 3f);
            EngineHost.SetAxis("Vertical", 0f);
            Assert.True(reached);
        }

        /// <summary>
        /// An energy sphere lies ahead of her (where HLGameController.EnemyDied drops them); she
        /// picks it up and carries it into the finish from the ground cell it faces.
        /// </summary>
        private static void BringEnergy(HLGameController game)
        {
            HLCharLittleGirl girl = game.charLittleGirl;
            Vector3 ground = OpenGround();
            Place(girl, ground);
            GameObject star = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            star.transform.position = ground + new Vector3(0f, 0f, 1.5f);
            EngineHost.Run(1.1f);
            WalkNorthUntil(() => girl.curCarryStarNums == 1);

            Transform finish = HLMapController.Instance.FinishBlock.transform;
            Place(girl, finish.position + finish.forward * 1.45f);
            EngineHost.SetAxis("Horizontal", -finish.forward.x);
            EngineHost.SetAxis("Vertical", -finish.forward.z);
            bool put = EngineHost.RunUntil(() => girl.curCarryStarNums == 0, 5f);
            EngineHost.SetAxis("Horizontal", 0f);
            EngineHost.SetAxis("Vertical", 0f);
            Assert.True(put);
        }

        /// <summary>Wins the level: the finish of this test wants one energy, and she brings it.</summary>
        private static void Win(HLGameController game)
        {
            HLMapController.Instance.FinishBlock.GetComponent<HLBlockFinish>().needEnergyCnt = 1;
            BringEnergy(game);
            Assert.True(game.IsWin);
        }

        /// <summary>
        /// Exp pieces pop out in front of her, one after another (as HLChest.Open pops its drop),
        /// and she walks over each.
        /// </summary>
        private static void PickUpExp(HLCharLittleGirl girl, int pieces)
        {
            for (int i = 0; i < pieces; i++)
            {
                Vector3 ground = OpenGround();
                Place(girl, ground);
                GameObject exp = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Item/ItemExp"));
                exp.transform.position = ground + new Vector3(0f, 0f, 1.5f);
                HLItemSphere sphere = exp.GetComponent<HLItemSphere>();
                sphere.PopRadius = 0;
                sphere.Pop(false);
                EngineHost.Run(1.2f);
                WalkNorthUntil(() => exp == null);
            }
        }

        /// <summary>The skill pools and switches as they were; picking a skill changes them for the process.</summary>
        private sealed class SavedSkills : IDisposable
        {
            private readonly List<SkillData.Skill> comm = new List<SkillData.Skill>(Skills.commSkills);
            private readonly List<SkillData.Skill> girl = new List<SkillData.Skill>(Skills.girlSkills);
            private readonly List<SkillData.Skill> man = new List<SkillData.Skill>(Skills.manSkills);

            public void Dispose()
            {
                Skills.commSkills.Clear();
                Skills.commSkills.AddRange(comm);
                Skills.girlSkills.Clear();
                Skills.girlSkills.AddRange(girl);
                Skills.manSkills.Clear();
                Skills.manSkills.AddRange(man);
                Skills.InitPlayerSkill();
                Skills.KillEnemyCount = 0;
                NewSave(1);
            }
        }

        private static List<SkillData.Skill> SkillRows
        {
            get { return Singleton<TableDataManager>.Instance.GetSkillData.data; }
        }

        /// <summary>
        /// What a skill of the level-up pools (skill table ids 1..22) changes, read where its users
        /// read it: a switch of SkillDataManager, or the saved HP, stamina and ammo. Taken before
        /// the skill is applied; the returned check holds once it is.
        /// </summary>
        private static Func<bool> EffectOf(int id)
        {
            SkillDataManager s = Skills;
            GameDataManager d = Data;
            int maxHp = d.MaxHp;
            int hp = d.Hp;
            float stamina = d.FlyStamina;
            int ammo = d.AmmoCount;
            switch (id)
            {
                case 1: return () => d.MaxHp == maxHp + 2 && d.Hp == hp + 2;
                case 2: return () => s.dropGold;
                case 3: return () => s.immuneDie;
                case 4: return () => s.enemyDropGold;
                case 5: return () => s.doubAddBlood;
                case 6: return () => s.dayRoundAddBlood;
                case 7: return () => d.FlyStamina == stamina + 3;
                case 8: return () => s.addFlySpeed;
                case 9: return () => s.addPickUpSpeed;
                case 10: return () => s.canLookJar;
                case 11: return () => s.addLightRange;
                case 12: return () => s.initOneEnergy;
                case 13: return () => s.doubDamage && s.DoubleDamageTrigger() == 2f;
                case 14:
                    return () =>
                    {
                        int limit = 100;
                        s.AddAllBulletLimit(ref limit);
                        return s.addAllGunBullet && limit == 120;
                    };
                case 15: return () => s.seckillEnemy;
                case 16: return () => s.killEnemyRecovery;
                case 17: return () => s.defGunBursts;
                case 18: return () => s.dontHurt;
                case 19: return () => s.recoverBullet;
                case 20:
                case 21: return () => d.Hp == Math.Min(hp + 4, maxHp);
                case 22:
                    int magazine = Singleton<TableDataManager>.Instance.GetWeaponData.data.Single(w => w.id == d.CurWeaponId).maxBulletCount;
                    return () => d.AmmoCount == Math.Min((int)Mathf.Round(ammo * 1.5f), magazine);
            }
            throw new ArgumentException("not a level-up skill: " + id);
        }

        /// <summary>The skill row a skill button offers, read from its label.</summary>
        private static SkillData.Skill Offered(string button)
        {
            string label = Text("UI Root/UISelectSkill/" + button + "/Label");
            return SkillRows.Single(r => r.type >= 1 && r.type <= 3 && "[b]" + Lang(r.desID) + "[-]" == label);
        }

        // ---- Jobs ----

        [Fact]
        public void WinningSavesTheProgressKeepsOnlyExpAndHeartsAndThenOpensTheSkillScreen()
        {
            int mark = TestSetup.Mark();
            HLGameController game = StartLevel();
            try
            {
                Win(game);

                // Won once: paused, progress and the last stage saved, the mission completed.
                Assert.True(game.isGamePause);
                Assert.Equal(2, Data.CurPlayerProgress);
                Assert.Equal(1, Data.LastStage);
                Assert.Equal(2, Data.MaxPlayerProgress);
                Assert.Equal(2, PlayerPrefs.GetInt("CurPlayerProgress"));
                Assert.Equal(1, PlayerPrefs.GetInt("LastStage"));
                Assert.Contains(TestSetup.Since(mark), l => l.Contains("TDGAMission.OnCompleted(1-1)"));
                game.Win();
                Assert.Equal(2, Data.CurPlayerProgress);

                // The HUD is gone but for the exp bar and the hearts.
                List<string> shown = GameHost.Find("UI Root").transform.Cast<Transform>()
                    .Where(t => t.gameObject.activeSelf && t.GetComponent<UICamera>() == null)
                    .Select(t => t.name).OrderBy(n => n).ToList();
                Assert.Equal(new[] { "UIExp", "UIHeart" }, shown);

                // Two seconds on: the skill screen; with no level-up pending, only its start button.
                EngineHost.Run(1.5f);
                Assert.False(Shown("UI Root/UISelectSkill"));
                EngineHost.Run(0.6f);
                Assert.True(Shown("UI Root/UISelectSkill/startButton"));
                Assert.False(Shown("UI Root/UISelectSkill/skill1"));
                Assert.False(Shown("UI Root/UISelectSkill/bg"));
                Assert.True(GameHost.Find("UI Root/UIExp").GetComponent<TweenScale>().tweenFactor > 0f);
            }
            finally
            {
                NewSave(1);
            }
        }

        [Fact]
        public void EachLevelUpOffersAGirlAManAndACommonSkillAndThePicksLeadOnToTheNextDungeon()
        {
            HLGameController game = StartLevel();
            using (new SavedSkills())
            {
                // Two exp pieces of 10: level 1 -> 2 (5 exp) -> 3 (10 exp), 5 exp left of the 15 to level 4.
                PickUpExp(game.charLittleGirl, 2);
                Assert.Equal(2, Data.lvupCount);
                Assert.Equal("3", Text("UI Root/UIExp/Label"));
                Assert.Equal(5f / 15f, GameHost.Find("UI Root/UIExp/ExpProgress").GetComponent<UISprite>().fillAmount, 3);

                Win(game);
                EngineHost.Run(2.1f);
                Assert.False(Shown("UI Root/UISelectSkill/startButton"));
                Assert.True(Shown("UI Root/UISelectSkill/bg"));
                SkillData.Skill girlSkill = Offered("skill1");
                SkillData.Skill manSkill = Offered("skill2");
                Assert.Equal(2, girlSkill.type);
                Assert.Equal(3, manSkill.type);
                Assert.Equal(1, Offered("skill3").type);

                // The first pick: its effect, one level-up used, the skill out of its pool, a new trio.
                Func<bool> girlEffect = EffectOf(girlSkill.id);
                GameHost.Click("UI Root/UISelectSkill/skill1");
                Assert.True(girlEffect());
                Assert.Equal(1, Data.lvupCount);
                Assert.DoesNotContain(girlSkill, Skills.girlSkills);
                Assert.NotEqual(girlSkill, Offered("skill1"));
                manSkill = Offered("skill2");

                // The last pick: on to dungeon 2 through the loading screen.
                Func<bool> manEffect = EffectOf(manSkill.id);
                GameHost.Click("UI Root/UISelectSkill/skill2");
                Assert.True(manEffect());
                Assert.Equal(0, Data.lvupCount);
                Assert.Equal("Loading01", EngineHost.CurrentScene);
                Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "prototype0", 10f));
                EngineHost.Step();
                Assert.Equal(2, Singleton<CutSceneManager>.Instance.GetCurDungeonData.id);
                Assert.Equal("summer", Singleton<CutSceneManager>.Instance.GetCurDungeonData.season);
                Assert.True(EngineHost.RunUntil(() => HLGameController.Instance.GameStart, 20f));
                Assert.Equal("3", Text("UI Root/UIExp/Label"));
            }
        }

        [Fact]
        public void LosingShowsTheResultWithTheRunsStarsAndGoldAndAHighlightedNewBest()
        {
            int mark = TestSetup.Mark();
            HLGameController game = StartLevel();
            int bestStar = Data.BestStar;
            int bestGold = Data.BestGold;
            try
            {
                // This run: one energy brought to the finish, a new best; the gold ties the best.
                Data.BestStar = CollectionStars.collectionStarsNums;
                Data.BestGold = CollectionGold.collectionGoldNums;
                BringEnergy(game);
                int stars = CollectionStars.collectionStarsNums;
                int gold = CollectionGold.collectionGoldNums;

                // On her last heart she walks into the water, dies and turns down the revival.
                Dictionary<(int, int), HLBlock> blocks = TestSetup.Blocks();
                HLBlock water = blocks.Values.First(b => b.Type == ElementType.Water && TestSetup.Open(blocks, b.X, b.Y - 1));
                Data.Hp = 2;
                Place(game.charLittleGirl, water.transform.position - new Vector3(0f, 0f, 1f));
                EngineHost.SetAxis("Vertical", 1f);
                Assert.True(EngineHost.RunUntil(() => Shown("UI Root/PlayerRecovery/YesNo/No"), 5f));
                EngineHost.SetAxis("Vertical", 0f);
                Assert.Equal("[b]" + Lang(154) + "[-]", Text("UI Root/PlayerRecovery/Content"));
                GameHost.Click("UI Root/PlayerRecovery/YesNo/No");

                // The result screen.
                HLUIResultScene result = GameHost.Find("UI Root/UIResult").GetComponent<HLUIResultScene>();
                Assert.False(Shown("UI Root/UIResult/WinLabel"));
                Assert.Equal("[b]" + Lang(156) + "[-]", Text("UI Root/UIResult/GameOverLabel"));
                Assert.Equal("[b]" + stars + " [-]", Text("UI Root/UIResult/StarLabel"));
                Assert.Equal("[b]+" + gold + " [-]", Text("UI Root/UIResult/GoldLabel"));
                Assert.Equal("[b]" + Lang(149) + " : " + stars + " [-]", Text("UI Root/UIResult/BestStar"));
                Assert.Equal("[b]" + Lang(149) + " : " + gold + " [-]", Text("UI Root/UIResult/AllGold"));
                Assert.Equal((Color)result.bestColor, GameHost.Find("UI Root/UIResult/BestStar").GetComponent<UILabel>().color);
                Assert.Equal((Color)result.normalColor, GameHost.Find("UI Root/UIResult/AllGold").GetComponent<UILabel>().color);
                Assert.Equal(stars, Data.BestStar);

                // The run is over: progress back to the first dungeon, the run's data reset.
                Assert.Equal(1, Data.CurPlayerProgress);
                Assert.Equal(1, Data.LastStage);
                Assert.Equal(Data.MaxHp, Data.Hp);
                Assert.Contains(TestSetup.Since(mark), l => l.Contains("TDGAMission.OnFailed(1-1, 角色死亡)"));

                // The new best's highlight goes when its pop has played.
                EngineHost.Run(1.2f);
                Assert.Equal((Color)result.normalColor, GameHost.Find("UI Root/UIResult/BestStar").GetComponent<UILabel>().color);

                GameHost.Click("UI Root/UIResult/MenuButton");
                Assert.Equal("LogIn", EngineHost.CurrentScene);
            }
            finally
            {
                Data.BestStar = bestStar;
                Data.BestGold = bestGold;
                NewSave(1);
            }
        }

        [Fact]
        public void ThePauseMenuStopsTheGameOffersTheSettingsAndResumesOrQuits()
        {
            float volume = HLUILoginSetting.volumeValue;
            float bgm = HLUILoginSetting.bgmValue;
            HLGameController game = StartLevel();
            try
            {
                GameHost.Click("UI Root/PauseUI/pauseButton");
                Assert.Equal(0f, Time.timeScale);
                Assert.True(game.isGamePause);
                Assert.False(game.gameUI.activeSelf);
                Assert.False(Shown("UI Root/UILittleGirl"));
                Assert.False(Shown("UI Root/PauseUI/pauseButton"));
                Assert.True(Shown("UI Root/PauseUI/PopUpWindow/LittleGirl"));
                Assert.False(Shown("UI Root/PauseUI/PopUpWindow/BigDaddy"));
                Assert.Equal("1-1", Text("UI Root/PauseUI/PopUpWindow/Progress"));
                string talk = Text("UI Root/PauseUI/PopUpWindow/Talk");
                Assert.Contains(talk, Enumerable.Range(1000, 30).Select(Lang));
                Assert.True(GameHost.Find("UI Root/PauseUI/Shade/Left").GetComponent<TweenPosition>().enabled);
                float time = Time.time;
                EngineHost.Run(1f);
                Assert.Equal(time, Time.time);

                // Settings: the labels, the master volume to 0 (muted), the music to a half.
                GameHost.Click("UI Root/PauseUI/PopUpWindow/Grid/setButton");
                Assert.False(Shown("UI Root/PauseUI/PopUpWindow/Grid"));
                Assert.Equal("[b]" + Lang(4) + "[-]", Text("UI Root/PauseUI/Settings/SettingLabel"));
                Assert.Equal("[b]" + Lang(2) + "[-]", Text("UI Root/PauseUI/Settings/Thanks/Label"));
                GameHost.Find("UI Root/PauseUI/Settings/VolumeSlider").GetComponent<UISlider>().value = 0f;
                GameHost.Find("UI Root/PauseUI/Settings/BgmSlider").GetComponent<UISlider>().value = 0.5f;
                EngineHost.Step();
                Assert.Equal(0f, AudioListener.volume);
                Assert.Equal(0f, HLUILoginSetting.volumeValue);
                Assert.True(Shown("UI Root/PauseUI/Settings/VolumeMute"));
                Assert.All(Camera.main.GetComponents<AudioSource>(), a => Assert.Equal(0.5f, a.volume));
                Assert.False(Shown("UI Root/PauseUI/Settings/BgmMute"));
                GameHost.Click("UI Root/PauseUI/Settings/Close");
                Assert.True(Shown("UI Root/PauseUI/PopUpWindow/Grid"));

                // Resume: the menu goes at once, the game goes on 0.2 s later.
                GameHost.Click("UI Root/PauseUI/PopUpWindow/Grid/resumeButton");
                Assert.False(Shown("UI Root/PauseUI/PopUpWindow"));
                Assert.True(Shown("UI Root/UILittleGirl"));
                Assert.True(game.gameUI.activeSelf);
                Assert.Equal(0f, Time.timeScale);
                EngineHost.Run(0.25f);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(game.isGamePause);

                // Quit: to the login screen with time running and the run's data reset.
                GameHost.Click("UI Root/PauseUI/pauseButton");
                Data.Hp = 1;
                GameHost.Click("UI Root/PauseUI/PopUpWindow/Grid/quitButton");
                Assert.Equal("LogIn", EngineHost.CurrentScene);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(Data.MaxHp, Data.Hp);
            }
            finally
            {
                HLUILoginSetting.volumeValue = volume;
                HLUILoginSetting.bgmValue = bgm;
                AudioListener.volume = volume;
                Time.timeScale = 1f;
                NewSave(1);
            }
        }

        [Fact]
        public void TheShopPausesSellsIntoAFreeSlotRefusesTooLittleGoldAndResumesOnClose()
        {
            int mark = TestSetup.Mark();
            int coins = Data.PlayerCoin;
            HLGameController game = StartLevel();
            try
            {
                Data.PlayerCoin = 100;
                GameHost.Click("UI Root/ShopButton");
                Assert.True(game.isGamePause);
                Assert.False(game.gameUI.activeSelf);
                Assert.True(HLGameUI.Instance.itemShopIsOpen);
                Assert.Equal("[b]" + Lang(103) + "[-]", Text("UI Root/ItemShop/ShopName"));
                Assert.Equal("100", Text("UI Root/ItemShop/Coin"));

                // Three different in-game items on offer, with their icons and prices.
                List<ShopData.ShopItemData> offers = new List<ShopData.ShopItemData>();
                for (int i = 1; i <= 3; i++)
                {
                    string icon = GameHost.Find("UI Root/ItemShop/SaleItem" + i + "/Icon").GetComponent<UISprite>().spriteName;
                    ShopData.ShopItemData item = Singleton<ShopDataManager>.Instance.usedItems.Values.Single(u => u.icon == icon);
                    Assert.Equal("[b]" + item.price + "[-]", Text("UI Root/ItemShop/SaleItem" + i + "/Price/Label"));
                    offers.Add(item);
                }
                Assert.Equal(3, offers.Distinct().Count());

                // A buy: into the first free slot, for its price.
                GameHost.Click("UI Root/ItemShop/SaleItem1");
                Assert.Equal((HLItemController.HLItemID)offers[0].itemId, Data.itemSlotDict[0]);
                Assert.Equal(100 - offers[0].price, Data.PlayerCoin);
                Assert.True(Shown("UI Root/ItemShop/SaleItem1/AlreadyBought"));
                Assert.False(Shown("UI Root/ItemShop/SaleItem1/Price"));
                Assert.Equal(offers[0].icon, GameHost.Find("UI Root/ItemShop/PlayerSlot1/Sprite").GetComponent<UISprite>().spriteName);
                Assert.Equal("[b]" + Data.PlayerCoin + " [-]", Text("UI Root/goldInfo/Label"));
                Assert.Contains(TestSetup.Since(mark), l => l.Contains("TDGAItem.OnPurchase(ItemNameID:" + offers[0].nameID + ", 1, " + offers[0].price + ")"));

                // Too little gold: refused with a tip, nothing bought.
                Data.PlayerCoin = offers[1].price - 1;
                GameHost.Click("UI Root/ItemShop/SaleItem2");
                Assert.Contains(Lang(146), Text("UI Root/ScreenUITip/Content"));
                Assert.Equal(HLItemController.HLItemID.None, Data.itemSlotDict[1]);
                Assert.Equal(offers[1].price - 1, Data.PlayerCoin);
                Assert.False(Shown("UI Root/ItemShop/SaleItem2/AlreadyBought"));

                // Closed: the game goes on, the bought item in the girl's first slot.
                GameHost.Click("UI Root/ItemShop/Close");
                Assert.False(Shown("UI Root/ItemShop"));
                Assert.False(HLGameUI.Instance.itemShopIsOpen);
                Assert.False(game.isGamePause);
                Assert.True(game.gameUI.activeSelf);
                Assert.Equal("1", Text("UI Root/UILittleGirl/Slot1/Label"));
            }
            finally
            {
                Data.PlayerCoin = coins;
                NewSave(1);
            }
        }

        // ---- Rules ----

        [Fact]
        public void OffersComeOneFromEachPoolAndAnEmptyPoolOffersItsFinalSkill()
        {
            Bootstrap();
            using (new SavedSkills())
            {
                Assert.Contains(Skills.GetGirlSkill(), Skills.girlSkills);
                Assert.Contains(Skills.GetManSkill(), Skills.manSkills);
                Assert.Contains(Skills.GetCommSkill(), Skills.commSkills);
                Assert.All(Skills.girlSkills, s => Assert.Equal(2, s.type));
                Assert.All(Skills.manSkills, s => Assert.Equal(3, s.type));
                Assert.All(Skills.commSkills, s => Assert.Equal(1, s.type));
                Assert.DoesNotContain(Skills.girlSkills.Concat(Skills.manSkills).Concat(Skills.commSkills), s => s.final_skill != 0);

                // A picked skill is removed; with its pool empty, the pool's final skill is offered.
                foreach (SkillData.Skill skill in Skills.girlSkills.ToList())
                {
                    Skills.RemoveGirlSkill(skill);
                }
                Assert.Equal(21, Skills.GetGirlSkill().id);
                // Picking it takes nothing out of the empty pool: it stays on offer.
                Skills.RemoveGirlSkill(Skills.GetGirlSkill());
                Assert.Equal(21, Skills.GetGirlSkill().id);
            }
        }

        [Fact]
        public void EachLevelUpSkillSwitchesWhatItsUsersRead()
        {
            Bootstrap();
            using (new SavedSkills())
            {
                Data.Hp = Data.MaxHp - 3;
                // Skill 22 (more ammo) has a test of its own below.
                foreach (SkillData.Skill row in SkillRows.Where(r => r.type >= 1 && r.type <= 3 && r.id != 22))
                {
                    Func<bool> effect = EffectOf(row.id);
                    row.delg(true);
                    Assert.True(effect(), "skill " + row.id);
                }
            }
        }

        [Fact]
        public void MoreAmmoIsCappedAtTheMagazineOfTheGunInHand()
        {
            Bootstrap();
            using (new SavedSkills())
            {
                // The carbine (WeaponData id 1) holds 100: 80 + 50% = 120 is capped at 100, not
                // at the next row's (the sniper's 20).
                Data.CurWeaponId = 1;
                Data.AmmoCount = 80;
                Func<bool> effect = EffectOf(22);
                Skills.SetSkillById(22);
                Assert.Equal(100, Data.AmmoCount);
                Assert.True(effect());
            }
        }

        [Fact]
        public void EachBoughtItemShowsInItsSlotAndWithNoSlotFreeTheBuyIsRefused()
        {
            int coins = Data.PlayerCoin;
            HLGameController game = StartLevel();
            try
            {
                Data.PlayerCoin = 1000;
                GameHost.Click("UI Root/ShopButton");
                List<ShopData.ShopItemData> offers = Enumerable.Range(1, 3)
                    .Select(i => GameHost.Find("UI Root/ItemShop/SaleItem" + i + "/Icon").GetComponent<UISprite>().spriteName)
                    .Select(icon => Singleton<ShopDataManager>.Instance.usedItems.Values.Single(u => u.icon == icon)).ToList();
                GameHost.Click("UI Root/ItemShop/Close");

                // She picks up an item that is not on offer (and taps its first-time tip away);
                // back in the shop (the same offers), two buys go into slots 2 and 3.
                ShopData.ShopItemData held = Singleton<ShopDataManager>.Instance.usedItems.Values.First(u => !offers.Contains(u));
                Assert.True(game.charLittleGirl.GainSlotItem((HLItemController.HLItemID)held.itemId, held.max_num));
                EngineHost.Run(2.1f);
                GameHost.Click("UI Root/GainItemTips/Spritebg");
                GameHost.Click("UI Root/ShopButton");
                GameHost.Click("UI Root/ItemShop/SaleItem1");
                GameHost.Click("UI Root/ItemShop/SaleItem2");
                Assert.Equal(offers[0].icon, GameHost.Find("UI Root/ItemShop/PlayerSlot2/Sprite").GetComponent<UISprite>().spriteName);
                Assert.Equal(offers[1].icon, GameHost.Find("UI Root/ItemShop/PlayerSlot3/Sprite").GetComponent<UISprite>().spriteName);
                int left = Data.PlayerCoin;
                Assert.Equal(1000 - offers[0].price - offers[1].price, left);

                // All three slots taken: the third offer cannot be bought and costs nothing.
                GameHost.Click("UI Root/ItemShop/SaleItem3");
                Assert.Equal(left, Data.PlayerCoin);
                Assert.False(Shown("UI Root/ItemShop/SaleItem3/AlreadyBought"));
                Assert.DoesNotContain((HLItemController.HLItemID)offers[2].itemId, Data.itemSlotDict.Values);
            }
            finally
            {
                Data.PlayerCoin = coins;
                NewSave(1);
            }
        }

        [Fact]
        public void WinningTheLastDungeonShowsTheResultInsteadOfTheSkills()
        {
            HLGameController game = StartLevel(4);
            try
            {
                Assert.Equal("winter", Singleton<CutSceneManager>.Instance.GetCurDungeonData.season);
                Data.lvupCount = 1;
                Win(game);
                EngineHost.Run(2.1f);
                Assert.False(Shown("UI Root/UISelectSkill"));
                Assert.True(Shown("UI Root/UIResult/WinLabel"));
                Assert.False(Shown("UI Root/UIResult/GameOverLabel"));
                Assert.Equal(5, Data.CurPlayerProgress);

                // Every dungeon is won: the result's quit goes to the login screen.
                GameHost.Click("UI Root/UIResult/QuitButton");
                Assert.Equal("LogIn", EngineHost.CurrentScene);
            }
            finally
            {
                NewSave(1);
                Singleton<CutSceneManager>.Instance.Init();
            }
        }

        [Fact]
        public void APoorerRunLeavesTheSavedBestsAsTheyWere()
        {
            HLGameController game = StartLevel();
            int bestStar = Data.BestStar;
            int bestGold = Data.BestGold;
            try
            {
                // An earlier run did better than this one will.
                Data.BestStar = CollectionStars.collectionStarsNums + 3;
                Data.BestGold = CollectionGold.collectionGoldNums + 40;
                int stars = Data.BestStar;
                int gold = Data.BestGold;

                // A hit takes her last hearts; she turns down the revival.
                game.charLittleGirl.IsCanBeAttack = true;
                game.charLittleGirl.Hurt(game.charLittleGirl.HP);
                Assert.True(EngineHost.RunUntil(() => Shown("UI Root/PlayerRecovery/YesNo/No"), 5f));
                GameHost.Click("UI Root/PlayerRecovery/YesNo/No");

                Assert.True(Shown("UI Root/UIResult"));
                Assert.Equal(stars, Data.BestStar);
                Assert.Equal(gold, Data.BestGold);
                Assert.Equal("[b]" + Lang(149) + " : " + gold + " [-]", Text("UI Root/UIResult/AllGold"));
            }
            finally
            {
                Data.BestStar = bestStar;
                Data.BestGold = bestGold;
                NewSave(1);
            }
        }
    }
}
