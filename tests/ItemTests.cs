using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ID = HLItemController.HLItemID;

namespace Tests
{
    /// <summary>
    /// Items, power-ups, jars, chests, bags, traps and terrain in the main level:
    /// the pickups and their counters, slot items with the first-time tip, using each
    /// slot item (on the hero, or placed for the enemies), jars, chests and the supply bag, the
    /// trap zone; then the rules they rest on.
    /// </summary>
    public class ItemTests : System.IDisposable
    {
        private const string GirlUI = "UI Root/UILittleGirl";
        private const string DaddyUI = "UI Root/UIBigDaddy";

        private readonly int coins = Data.PlayerCoin;
        private readonly int progress = Data.CurPlayerProgress;

        /// <summary>What a case changed of the saved game is put back: a new run's data, the coins and the progress.</summary>
        public void Dispose()
        {
            if (Singleton<TableDataManager>.Instance.GetDungeon != null)
            {
                Data.InitData();
            }
            Data.PlayerCoin = coins;
            Data.CurPlayerProgress = progress;
        }

        private static GameDataManager Data
        {
            get { return Singleton<GameDataManager>.Instance; }
        }

        /// <summary>
        /// A new run on dungeon 1 (map from the engine seed), entered through the loading screen;
        /// returns once the girl has walked in and has control. What was true before this run
        /// (skills chosen, equipment worn) is set by before, once the game has started up. The
        /// start's enemies are cleared (as HLGameController.EscapeSucceed clears them); the next
        /// day spawn is 20 s away.
        /// </summary>
        private static HLCharLittleGirl Level(int seed, System.Action before = null)
        {
            if (Singleton<TableDataManager>.Instance.GetDungeon != null)
            {
                Data.CurPlayerProgress = 1;
                Data.InitData();
            }
            HLGameController.hasInit = false;
            UILoadingProgress.Restart();
            Random.InitState(seed);
            GameHost.Start("prototype0");
            if (before != null)
            {
                before();
            }
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "prototype0", 10f));
            EngineHost.Step();
            HLGameController game = HLGameController.Instance;
            Assert.True(EngineHost.RunUntil(() => !game.isGamePause && game.GameStart, 20f));
            EngineHost.Run(1f);
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            EngineHost.Step();
            return game.charLittleGirl;
        }

        /// <summary>
        /// The tips of these items count as shown already (an earlier run showed them), so that
        /// picking them up does not pause the game; the saved list is put back afterwards.
        /// </summary>
        private sealed class Shown : System.IDisposable
        {
            private readonly List<ID> saved;

            public Shown(params ID[] ids)
            {
                List<ID> list = Data.GainItemInfoRead.alreadyUseItem;
                saved = new List<ID>(list);
                foreach (ID id in ids)
                {
                    if (!list.Contains(id))
                    {
                        list.Add(id);
                    }
                }
                Data.ModifyGainItemInfo();
            }

            public void Dispose()
            {
                List<ID> list = Data.GainItemInfoRead.alreadyUseItem;
                list.Clear();
                list.AddRange(saved);
                Data.ModifyGainItemInfo();
            }
        }

        /// <summary>A pickup where the code drops one (HLItemController.GetItemSphereInstance, as the replay and the chests do).</summary>
        private static GameObject Drop(ID id, Vector3 position)
        {
            GameObject item = HLItemController.GetItemSphereInstance(id);
            item.transform.position = position;
            return item;
        }

        /// <summary>An enemy of the dungeon's first kind where the spawner puts one (HLSpawnEnemyController.InstanceEnemy).</summary>
        private static HLEnemy Enemy(Vector3 position)
        {
            GameObject enemy = HLEnemyDataController.Instance.InitEnemyData(1, 1, "spring");
            enemy.transform.position = position;
            HLSceneController.Instance.AddObject(enemy, HLSceneController.LayerType.Enemy);
            return enemy.GetComponent<HLEnemy>();
        }

        /// <summary>Puts a hero on a spot (test set-up) and lets a frame pass.</summary>
        private static void Place(Component hero, Vector3 position)
        {
            hero.transform.position = position;
            EngineHost.Step();
        }

        /// <summary>A ground cell with two more ground cells on either side along x: room for a hero and the enemies around her.</summary>
        private static Vector3 OpenGround()
        {
            Dictionary<(int, int), HLBlock> blocks = new Dictionary<(int, int), HLBlock>();
            foreach (Transform child in GameObject.Find("Scene/Map").transform)
            {
                HLBlock block = child.GetComponent<HLBlock>();
                blocks[(block.X, block.Y)] = block;
            }
            foreach (HLBlock block in blocks.Values.OrderBy(b => b.X).ThenBy(b => b.Y))
            {
                bool open = true;
                for (int dx = -2; dx <= 2 && open; dx++)
                {
                    HLBlock near;
                    open = blocks.TryGetValue((block.X + dx, block.Y), out near) && near.Type == HLMapGenerator.HLMapElementType.Ground;
                }
                if (open)
                {
                    return block.transform.position;
                }
            }
            throw new Xunit.Sdk.XunitException("no open ground");
        }

        private static string Label(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        private static string Lang(int id)
        {
            return Singleton<LanguageManager>.Instance.GetLanguageString(id);
        }

        private static string Sprite(string path)
        {
            return GameHost.Find(path).GetComponent<UISprite>().spriteName;
        }

        /// <summary>No error or exception was logged since the mark.</summary>
        private static void NoErrors(int mark)
        {
            List<string> bad = TestSetup.Since(mark).Where(l => (l.StartsWith("Error") || l.Contains("Exception"))).ToList();
            Assert.True(bad.Count == 0, string.Join("\n", bad.Take(10)));
        }

        private static void Near(float expected, float actual, float tolerance = 0.05f)
        {
            Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + " ± " + tolerance + ", got " + actual);
        }

        // ---- Jobs ----

        [Fact]
        public void PickupsHealGiveExpAndGoldAndCountOnTheHud()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(11);
            HLItemSphere kit = Object.FindObjectsOfType<HLItemSphere>().Single(s => s.ItemID == ID.ItemHP);

            // Hurt, she walks onto the dungeon's first-aid kit: +2 HP, her hearts fill again.
            Data.Hp = Data.MaxHp - 2;
            Place(girl, kit.transform.position);
            Assert.True(EngineHost.RunUntil(() => kit == null, 2f));
            Assert.Equal(Data.MaxHp, Data.Hp);
            HLUIHeart[] hearts = GameHost.Find("UI Root/UIHeart").GetComponentsInChildren<HLUIHeart>();
            Assert.All(hearts, h => Assert.Equal("heart_2", h.transform.Find("Sprite").GetComponent<UISprite>().spriteName));

            // At full health a kit stays where it lies.
            GameObject spare = Drop(ID.ItemHP, girl.transform.position);
            EngineHost.Run(1.5f);
            Assert.True(spare != null);

            // Exp fruit: 10 exp; level 1 needs 5, so she is level 2 with 5 of 10.
            Drop(ID.ItemExp, girl.transform.position);
            Assert.True(EngineHost.RunUntil(() => Data.Lv == 2, 2f));
            Assert.Equal(5, Data.Exp);
            Assert.Equal(1, Data.lvupCount);
            EngineHost.Step();
            Assert.Equal("2", Label("UI Root/UIExp/Label"));
            Near(0.5f, GameHost.Find("UI Root/UIExp/ExpProgress").GetComponent<UISprite>().fillAmount);

            // A coin (as a dying enemy drops them): +1 gold on the label, and the counter of
            // this level's gold slides out with the new count.
            int purse = Data.PlayerCoin;
            int collected = CollectionGold.collectionGoldNums;
            GameObject coin = HLItemController.GetItemSphereInstance(ID.ItemGold);
            coin.transform.position = girl.transform.position;
            Assert.True(EngineHost.RunUntil(() => Data.PlayerCoin == purse + 1, 2f));
            EngineHost.Step();
            Assert.Equal("[b]" + (purse + 1) + " [-]", Label("UI Root/goldInfo/Label"));
            Assert.Equal((collected + 1).ToString(), Label("UI Root/CollectionGold/Label"));
            Assert.True(EngineHost.RunUntil(() => coin == null, 2f));
            NoErrors(mark);
        }

        [Fact]
        public void ASlotItemGoesIntoASlotAndItsFirstPickupExplainsIt()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(12);
            List<ID> shown = Data.GainItemInfoRead.alreadyUseItem;
            List<ID> saved = new List<ID>(shown);
            shown.Remove(ID.ItemGlue);
            try
            {
                // Her first glue: slot 1 shows its icon and count; the game stops for the tip,
                // "name：what it does", with the rest of the UI hidden and the hand shown.
                Drop(ID.ItemGlue, girl.transform.position);
                Assert.True(EngineHost.RunUntil(() => HLGameController.Instance.isGamePause, 2f));
                EngineHost.Step();
                Assert.Equal("[b]" + Lang(301) + "：" + Lang(401) + "[-]", Label("UI Root/GainItemTips/describeLabel"));
                Assert.True(GameHost.Find("UI Root/AnyKeyNext/UIHand").activeInHierarchy);
                Assert.Null(GameObject.Find(GirlUI));
                Assert.Contains(ID.ItemGlue, Data.GainItemInfoRead.alreadyUseItem);

                // A tap in the first 2 s does not close it; one after does, and play goes on.
                GameHost.Click("UI Root/GainItemTips/Spritebg");
                Assert.True(HLGameController.Instance.isGamePause);
                EngineHost.Run(2f);
                GameHost.Click("UI Root/GainItemTips/Spritebg");
                Assert.False(HLGameController.Instance.isGamePause);
                Assert.False(GameHost.Find("UI Root/GainItemTips/describeLabel").GetComponent<UILabel>().enabled);
                Assert.Null(GameObject.Find("UI Root/AnyKeyNext"));
                Assert.Equal("Item03", Sprite(GirlUI + "/Slot1/Sprite"));
                Assert.Equal("1", Label(GirlUI + "/Slot1/Label"));
                Assert.Null(GameObject.Find(GirlUI + "/Slot1/shading"));
                Assert.NotNull(GameObject.Find(GirlUI + "/Slot2/shading"));

                // The second glue only counts up: no tip again.
                Drop(ID.ItemGlue, girl.transform.position);
                Assert.True(EngineHost.RunUntil(() => Label(GirlUI + "/Slot1/Label") == "2", 2f));
                Assert.False(HLGameController.Instance.isGamePause);
                Assert.Equal(ID.ItemGlue, Data.itemSlotDict[0]);
                Assert.Equal(2, Data.itemDict[ID.ItemGlue]);
            }
            finally
            {
                shown.Clear();
                shown.AddRange(saved);
                Data.ModifyGainItemInfo();
            }
            NoErrors(mark);
        }

        [Fact]
        public void ItemsUsedFromTheSlotsShrinkFreezeAndStrikeEnemiesAndHideOrSpeedTheGirl()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(13);
            using (new Shown(ID.ItemShrinkFlower, ID.ItemFreeze, ID.ItemThunderFriut, ID.ItemHidingFriut, ID.ItemPimiento))
            {
                Vector3 spot = OpenGround();
                Place(girl, spot);
                foreach (ID id in new[] { ID.ItemShrinkFlower, ID.ItemFreeze, ID.ItemThunderFriut })
                {
                    Drop(id, spot);
                }
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict.Values.All(v => v != ID.None), 2f));
                Assert.Equal("Item07", Sprite(GirlUI + "/Slot1/Sprite"));
                Assert.Equal("Item04", Sprite(GirlUI + "/Slot2/Sprite"));
                Assert.Equal("Item11", Sprite(GirlUI + "/Slot3/Sprite"));

                // Two chasers come at her from both sides.
                HLEnemy near = Enemy(spot + new Vector3(1.2f, 0f, 0f));
                HLEnemy far = Enemy(spot + new Vector3(-2f, 0f, 0f));
                EngineHost.Step();
                float speed = near.Speed;

                // Shrink flower: the nearest one is slowed by half and shrinks to half its size.
                GameHost.Click(GirlUI + "/Slot1");
                Assert.True(near.EffectDict.ContainsKey(HLCreature.HLEffect.Slow));
                Assert.False(far.EffectDict.ContainsKey(HLCreature.HLEffect.Slow));
                Near(speed * 0.5f, near.Speed);
                EngineHost.Run(0.6f);
                Assert.True(near.transform.localScale.x < 0.6f);
                Assert.NotNull(near.transform.Find("ShrinkEffect(Clone)"));
                Assert.NotNull(GameObject.Find(GirlUI + "/Slot1/shading"));
                Assert.Contains(TestSetup.Since(mark), l => l == "TalkingData: TDGAItem.OnUse(ItemNameID:303, 1)");

                // Freeze: both are caught in the ice, hurt and stopped.
                int hp = far.HP;
                GameHost.Click(GirlUI + "/Slot2");
                foreach (HLEnemy enemy in new[] { near, far })
                {
                    Assert.True(enemy.EffectDict.ContainsKey(HLCreature.HLEffect.Freeze));
                    Assert.True(enemy.transform.Find("ice").gameObject.activeSelf);
                    Assert.True(enemy.isStiffness);
                }
                Assert.Equal(hp - 1, far.HP);
                Vector3 held = far.transform.position;
                EngineHost.Run(1f);
                Near(0f, Vector3.Distance(held, far.transform.position), 0.1f);

                // Thunder fruit: lightning strikes the enemies around her until they fall.
                GameHost.Click(GirlUI + "/Slot3");
                Assert.NotNull(girl.transform.Find("ThunderFriut(Clone)"));
                Assert.True(EngineHost.RunUntil(() => near.IsDead && far.IsDead, 4f));
                Assert.NotNull(far.transform.Find("ThunderEffect"));
                Assert.NotNull(far.transform.Find("paralysis"));
                Assert.True(Data.itemSlotDict.Values.All(v => v == ID.None));

                // Hiding fruit: enemies lose sight of her for 3 s.
                Drop(ID.ItemHidingFriut, girl.transform.position);
                Drop(ID.ItemPimiento, girl.transform.position);
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict[1] != ID.None, 2f));
                GameHost.Click(GirlUI + "/Slot1");
                Assert.True(girl.usedHidingItem);
                EngineHost.Run(3.2f);
                Assert.False(girl.usedHidingItem);

                // Pepper: a quarter faster and unhurt for 3 s.
                float girlSpeed = girl.Speed;
                GameHost.Click(GirlUI + "/Slot2");
                Assert.True(girl.usedPimiento);
                Assert.True(girl.IsInvunerable);
                Near(girlSpeed * 1.25f, girl.Speed);
                EngineHost.Run(3.2f);
                Assert.False(girl.usedPimiento);
                Near(girlSpeed, girl.Speed);
            }
            NoErrors(mark);
        }

        [Fact]
        public void ASecondShrinkFlowerOnAShrunkEnemyWearsOffToItsOwnSize()
        {
            HLCharLittleGirl girl = Level(13);
            using (new Shown(ID.ItemShrinkFlower))
            {
                Vector3 spot = OpenGround();
                Place(girl, spot);
                Drop(ID.ItemShrinkFlower, spot);
                Drop(ID.ItemShrinkFlower, spot);
                Assert.True(EngineHost.RunUntil(() => Label(GirlUI + "/Slot1/Label") == "2", 2f));
                HLEnemy near = Enemy(spot + new Vector3(2f, 0f, 0f));
                EngineHost.Step();
                float size = near.transform.localScale.x;

                // The second flower while the first still holds: half size, not a quarter.
                GameHost.Click(GirlUI + "/Slot1");
                EngineHost.Run(1f);
                GameHost.Click(GirlUI + "/Slot1");
                EngineHost.Run(0.6f);
                Near(size * 0.5f, near.transform.localScale.x);

                // Both worn off (3 s after the second), it is its own size again.
                EngineHost.Run(3.5f);
                Assert.False(near.EffectDict.ContainsKey(HLCreature.HLEffect.Scale));
                Near(size, near.transform.localScale.x);
            }
        }

        [Fact]
        public void PlacedItemsSlowBlastLureCharmAndScareTheEnemies()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(14);
            using (new Shown(ID.ItemGlue, ID.ItemBomb, ID.ItemMushroom, ID.ItemMusicFlower, ID.ItemLightStone, ID.ItemStinkyFlower, ID.ItemBeeBomb))
            {
                Vector3 spot = OpenGround();
                Vector3 left = spot + new Vector3(-2f, 0f, 0f);
                Vector3 right = spot + new Vector3(2f, 0f, 0f);

                // Glue, bomb and mushroom bomb in her slots.
                Place(girl, spot);
                foreach (ID id in new[] { ID.ItemGlue, ID.ItemBomb, ID.ItemMushroom })
                {
                    Drop(id, spot);
                }
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict.Values.All(v => v != ID.None), 2f));

                // A bomb on the left: the first enemy that touches it sets it off; the blast hurts
                // every enemy within 3.
                Place(girl, left);
                GameHost.Click(GirlUI + "/Slot2");
                HLBomb bomb = Object.FindObjectOfType<HLBomb>();
                Near(0f, Vector3.Distance(left, bomb.transform.position), 0.01f);
                HLEnemy walker = Enemy(left + new Vector3(0.5f, 0f, 0f));
                Place(girl, right);
                Assert.True(EngineHost.RunUntil(() => bomb == null, 2f));
                Assert.Equal(walker.MaxHP - 1, walker.HP);
                Assert.NotNull(GameObject.Find("BombParticle"));

                // The mushroom on the right lures the enemies around it to bite it; the fifth bite
                // sets it off, and the blast hurts those still near.
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                GameHost.Click(GirlUI + "/Slot3");
                HLMushroomBomb mushroom = Object.FindObjectOfType<HLMushroomBomb>();
                HLEnemy[] lured = { Enemy(spot), Enemy(right + new Vector3(0f, 0f, 3f)), Enemy(right + new Vector3(0f, 0f, -3f)) };
                Place(girl, left);
                Assert.True(EngineHost.RunUntil(() => lured.All(e => e.isAttracked), 1f));
                Assert.True(EngineHost.RunUntil(() => mushroom == null, 10f));
                Assert.Contains(lured, e => e.HP < e.MaxHP);
                Assert.All(lured, e => Assert.False(e.isAttracked));

                // Glue where she stands: an enemy in it is slowed by 30% until it dries up (5 s).
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                GameHost.Click(GirlUI + "/Slot1");
                HLGlue glue = Object.FindObjectOfType<HLGlue>();
                Assert.Equal("Scene/GroundEffects/Glue(Clone)", Kit.PathOf(glue.transform));
                Place(girl, right);
                HLEnemy stuck = Enemy(left);
                EngineHost.Step();
                Near(stuck.InitialSpeed * 0.7f, stuck.Speed);
                Assert.True(EngineHost.RunUntil(() => glue == null, 5f));
                EngineHost.Step();
                Near(stuck.InitialSpeed, stuck.Speed);

                // Music flower, light stone and stinky flower.
                foreach (ID id in new[] { ID.ItemMusicFlower, ID.ItemLightStone, ID.ItemStinkyFlower })
                {
                    Drop(id, girl.transform.position);
                }
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict.Values.All(v => v != ID.None), 2f));

                // The music flower makes the enemies within 2 dance on the spot.
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                Place(girl, left);
                GameHost.Click(GirlUI + "/Slot1");
                HLEnemy dancer = Enemy(left + new Vector3(1f, 0f, 0f));
                Place(girl, right);
                EngineHost.Run(0.3f);
                Assert.True(dancer.EffectDict.ContainsKey(HLCreature.HLEffect.Music));
                Assert.True(dancer.transform.Find("music").gameObject.activeSelf);
                Assert.True(dancer.isStiffness);

                // The light stone draws one enemy to it.
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                GameHost.Click(GirlUI + "/Slot2");
                HLEnemy moth = Enemy(right + new Vector3(-2f, 0f, 0f));
                Place(girl, spot);
                Assert.True(EngineHost.RunUntil(() => moth.isAttracked, 1f));
                Assert.True(EngineHost.RunUntil(() => Vector3.Distance(moth.transform.position, right) < 1f, 3f));

                // The stinky flower sends the enemies near it running away.
                HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
                Place(girl, left);
                GameHost.Click(GirlUI + "/Slot3");
                HLEnemy runner = Enemy(left + new Vector3(1f, 0f, 0f));
                Place(girl, right);
                Assert.True(EngineHost.RunUntil(() => runner.isRunAway, 1f));
                Assert.True(runner.GetComponent<HLBehaviourAIEnemy>().beganRunAway);
                float from = Vector3.Distance(runner.transform.position, left);
                EngineHost.Run(1f);
                Assert.True(Vector3.Distance(runner.transform.position, left) > from);

                // The bee bomb goes off where she puts it at once (a glue bomb: its blast leaves
                // the enemies as they are).
                Drop(ID.ItemBeeBomb, girl.transform.position);
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict[0] == ID.ItemBeeBomb, 2f));
                GameHost.Click(GirlUI + "/Slot1");
                HLGlueBomb bees = Object.FindObjectOfType<HLGlueBomb>();
                Assert.True(EngineHost.RunUntil(() => bees == null, 1.5f));
            }
            NoErrors(mark);
        }

        /// <summary>
        /// The day clock skips ahead to shortly before the end of the phase it is in (dusk or
        /// night): what follows runs as the clock has it, without the long wait.
        /// </summary>
        private static void SkipTo(HLDayNightController.PeriodOfDayType end)
        {
            HLDayNightController clock = HLDayNightController.Instance;
            float duskEnd = clock._DayLength + clock._DuskLength;
            clock._CurTime = (end == HLDayNightController.PeriodOfDayType.Night ? duskEnd : duskEnd * 2f - clock._DawnLength) - 0.1f;
        }

        [Fact]
        public void JarsChestsAndTheSupplyBagDropFromTheirLists()
        {
            int mark = TestSetup.Mark();
            SkillDataManager skills = Singleton<SkillDataManager>.Instance;
            try
            {
                // A girl who chose "see the jars" at a level-up, and wears the supply-bag
                // equipment (skills 10 and 33).
                HLCharLittleGirl girl = Level(16, () =>
                {
                    skills.SetSkillById(10);
                    skills.SetSkillById(33);
                });
                HLGameController game = HLGameController.Instance;
                Dungeon.DungeonData dungeon = Singleton<CutSceneManager>.Instance.GetCurDungeonData;
                List<string> jarDrops = dungeon.jarDropList.Select(g => g.name).ToList();
                using (new Shown(ID.ItemGlue, ID.ItemBomb, ID.ItemMushroom))
                {
                    // She breaks a small jar: it opens, its glow goes out, something from the
                    // dungeon's jar list comes out.
                    HLItemJar jar = Object.FindObjectsOfType<HLItemJar>().First(j => j.jarType == HLItemJar.JarType.small);
                    Assert.True(jar.transform.Find("Model").gameObject.activeSelf);
                    HashSet<GameObject> before = new HashSet<GameObject>(Object.FindObjectsOfType<HLItemSphere>().Select(i => i.gameObject));
                    Place(girl, jar.transform.position);
                    EngineHost.Step();
                    Assert.False(jar.normalFx.activeSelf);
                    Assert.True(jar.transform.Find("Model").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Broken"));
                    List<HLItemSphere> dropped = Object.FindObjectsOfType<HLItemSphere>().Where(i => !before.Contains(i.gameObject)).ToList();
                    Assert.NotEmpty(dropped);
                    Assert.All(dropped, i => Assert.Contains(i.name.Replace("(Clone)", ""), jarDrops));

                    // Night: BigDaddy opens the chest by walking into it; it drops one of the
                    // chest list and is gone a second later.
                    SkipTo(HLDayNightController.PeriodOfDayType.Night);
                    Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && game.GameStart && !game.CharSwitching, 20f));
                    HLChest chest = Object.FindObjectOfType<HLChest>();
                    Assert.Equal(1, HLChest.chestAllCount);
                    before = new HashSet<GameObject>(Object.FindObjectsOfType<HLItemSphere>().Select(i => i.gameObject));
                    Place(game.charBigDaddy, chest.transform.position + new Vector3(0f, 0f, -0.6f));
                    Assert.True(chest.transform.Find("Model").GetComponent<Animator>().GetBool("Opened"));
                    Assert.Equal(0, HLChest.chestAllCount);
                    HLItemSphere loot = Object.FindObjectsOfType<HLItemSphere>().Single(i => !before.Contains(i.gameObject));
                    Assert.Contains(loot.name.Replace("(Clone)", ""), dungeon.chestDropList.Select(g => g.name));
                    Assert.True(EngineHost.RunUntil(() => chest == null, 1.5f));

                    // Ammo is his alone: with 10 rounds left, a small box adds a quarter of his
                    // gun's 100 and the fire button shows it.
                    HLCharBigDaddy daddy = game.charBigDaddy;
                    daddy.ItemDict[ID.AmmoSphere] = 10;
                    Drop(ID.ItemSmallAmmo, daddy.transform.position);
                    Assert.True(EngineHost.RunUntil(() => daddy.ItemDict[ID.AmmoSphere] == 35, 2f));
                    Assert.Equal(35, Data.AmmoCount);
                    Assert.Equal("35", Label(DaddyUI + "/NormalActionButton/Text"));

                    // Dawn: a new chest is put on the map, and the bag of supplies by BigDaddy.
                    SkipTo(HLDayNightController.PeriodOfDayType.Dawn);
                    Assert.True(EngineHost.RunUntil(() => HLChest.chestAllCount == 1, 8f));
                    Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<ReplenishmentBag>() != null, 10f));
                    ReplenishmentBag bag = Object.FindObjectOfType<ReplenishmentBag>();
                    Assert.Equal("[b]" + Lang(131) + "[-]", bag.itemName);

                    // By day the girl opens it: one of its supplies pops out.
                    Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.LittleGirl && !game.CharSwitching, 10f));
                    before = new HashSet<GameObject>(Object.FindObjectsOfType<HLItemSphere>().Select(i => i.gameObject));
                    Place(girl, bag.transform.position);
                    EngineHost.Step();
                    Assert.True(bag == null);
                    HLItemSphere supply = Object.FindObjectsOfType<HLItemSphere>().Single(i => !before.Contains(i.gameObject));
                    Assert.Contains(supply.name.Replace("(Clone)", ""), new[] { "ItemMiddleAmmo", "ItemHP", "ItemExp" });
                }
            }
            finally
            {
                skills.Skill_10(false);
                skills.Skill_33(false);
            }
            NoErrors(mark);
        }

        [Fact]
        public void TheTrapZoneDropsStonesAroundTheGirlAndFencesHerIn()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(17);
            Vector3 spot = OpenGround();
            Place(girl, spot);

            // The debug panel's "trap" puts the zone under her (HLDebug.SpawnTrap).
            GameHost.Click("UI Root/DebugSwitch");
            GameHost.Click("UI Root/DebugPanel/SpawnTrap");
            EngineHost.Step();

            // Stepping in sets it off: five stone traps within 4 of her, a fence around her; the
            // zone is gone.
            Assert.Null(Object.FindObjectOfType<HLTT>());
            HLTIFallStone[] traps = Object.FindObjectsOfType<HLTIFallStone>();
            Assert.Equal(5, traps.Length);
            Assert.All(traps, t => Assert.True(t._Triggered && Vector3.Distance(t.transform.position, new Vector3(spot.x, 0f, spot.z)) < 4f));
            Assert.All(traps, t => Assert.InRange(t.transform.Find("FallStone").localPosition.y, 4f, 6f));
            HLTrapWall wall = Object.FindObjectOfType<HLTrapWall>();
            Assert.Equal(2.8f, wall.transform.localScale.x, 3);

            // A second later the stones fall, and each trap is gone when its stone lands.
            EngineHost.Run(1.1f);
            Assert.All(traps, t => Assert.True(t == null || t._Activated));
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<HLTIFallStone>().Length == 0, 2f));

            // The fence holds her in until it falls (5 s).
            EngineHost.SetAxis("Horizontal", 1f);
            EngineHost.Run(1f);
            Assert.True(girl.transform.position.x < spot.x + 1.5f);
            Assert.True(EngineHost.RunUntil(() => wall == null, 4f));
            EngineHost.Run(1f);
            EngineHost.SetAxis("Horizontal", 0f);
            Assert.True(girl.transform.position.x > spot.x + 1.5f);

            // A stone trap set off two seconds after it was placed still waits its second.
            GameObject late = Object.Instantiate(Object.FindObjectOfType<HLDebug>().TrapTriggerPrefab.GetComponent<HLTT>()._TrapPrefab);
            late.transform.position = spot;
            EngineHost.Run(2f);
            HLTIFallStone trap = late.GetComponent<HLTIFallStone>();
            trap.Trigger();
            EngineHost.Run(0.5f);
            Assert.False(trap._Activated);
            EngineHost.Run(0.6f);
            Assert.True(trap == null || trap._Activated);
            NoErrors(mark);
        }

        // ---- Rules ----

        [Fact]
        public void ASlotHoldsUpToTheShopLimitAndANewKindNeedsAFreeSlot()
        {
            HLCharLittleGirl girl = Level(18);
            using (new Shown(ID.ItemGlue, ID.ItemBomb, ID.ItemMushroom, ID.ItemFreeze))
            {
                Vector3 at = girl.transform.position;
                // Glue's limit (shop max_num) is 3: the fourth glue stays on the ground.
                for (int i = 0; i < 4; i++)
                {
                    Drop(ID.ItemGlue, at);
                }
                EngineHost.Run(1.2f);
                Assert.Equal(3, Data.itemDict[ID.ItemGlue]);
                Assert.Single(Object.FindObjectsOfType<HLItemSphere>(), i => i.ItemID == ID.ItemGlue);

                // Three kinds fill the three slots; a fourth kind waits on the ground.
                Drop(ID.ItemBomb, at);
                Drop(ID.ItemMushroom, at);
                EngineHost.Run(1.2f);
                GameObject freeze = Drop(ID.ItemFreeze, at);
                EngineHost.Run(1.2f);
                Assert.True(freeze != null);
                Assert.Equal(new[] { ID.ItemGlue, ID.ItemBomb, ID.ItemMushroom }, new[] { Data.itemSlotDict[0], Data.itemSlotDict[1], Data.itemSlotDict[2] });

                // Using the only bomb frees its slot, and the waiting item takes it.
                GameHost.Click(GirlUI + "/Slot2");
                Assert.True(EngineHost.RunUntil(() => freeze == null, 1f));
                Assert.Equal(ID.ItemFreeze, Data.itemSlotDict[1]);
                Assert.Equal("Item04", Sprite(GirlUI + "/Slot2/Sprite"));

                // Using a glue makes room for the one left on the ground.
                GameHost.Click(GirlUI + "/Slot1");
                Assert.True(EngineHost.RunUntil(() => !Object.FindObjectsOfType<HLItemSphere>().Any(i => i.ItemID == ID.ItemGlue), 1f));
                Assert.Equal("3", Label(GirlUI + "/Slot1/Label"));
            }
        }

        [Fact]
        public void TheTipThatClosesItselfAfterFiveSecondsBringsTheHudBack()
        {
            HLCharLittleGirl girl = Level(19);
            List<ID> shown = Data.GainItemInfoRead.alreadyUseItem;
            List<ID> saved = new List<ID>(shown);
            shown.Remove(ID.ItemBomb);
            try
            {
                Drop(ID.ItemBomb, girl.transform.position);
                Assert.True(EngineHost.RunUntil(() => HLGameController.Instance.isGamePause, 2f));
                EngineHost.Run(5.1f);
                // Play goes on, the tip is gone and the HUD it hid is back, as after a tap.
                Assert.False(HLGameController.Instance.isGamePause);
                Assert.False(GameHost.Find("UI Root/GainItemTips/describeLabel").GetComponent<UILabel>().enabled);
                Assert.NotNull(GameObject.Find(GirlUI));
                Assert.Null(GameObject.Find("UI Root/AnyKeyNext"));
            }
            finally
            {
                shown.Clear();
                shown.AddRange(saved);
                Data.ModifyGainItemInfo();
            }
        }

        [Fact]
        public void AJarShowsToTheGirlOnlyWithTheSkillAndToBigDaddyOnlyInHerShadowsLight()
        {
            HLCharLittleGirl girl = Level(20);
            HLGameController game = HLGameController.Instance;
            HLItemJar[] jars = Object.FindObjectsOfType<HLItemJar>();
            // Without the skill she cannot see them, nor break one by walking over it.
            Assert.All(jars, j => Assert.False(j.transform.Find("Model").gameObject.activeSelf));
            Place(girl, jars[0].transform.position);
            EngineHost.Run(0.5f);
            Assert.True(jars[0].normalFx.activeSelf);

            // At night a jar shows only where the shadow's spot light falls (4 up, 75°: about 3).
            SkipTo(HLDayNightController.PeriodOfDayType.Night);
            Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && game.GameStart && !game.CharSwitching, 20f));
            GameObject shadow = HLReplay.Instance.LittleGirlShadow;
            HLItemJar far = jars.OrderByDescending(j => Vector3.Distance(j.transform.position, shadow.transform.position)).First();
            GameObject near = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Jar/SmallJar"));
            near.transform.position = shadow.transform.position + new Vector3(2f, 0f, 0f);
            EngineHost.Step();
            Assert.True(near.transform.Find("Model").gameObject.activeSelf);
            Assert.True(near.GetComponent<BoxCollider>().enabled);
            Assert.True(Vector3.Distance(far.transform.position, shadow.transform.position) > 3.1f);
            Assert.False(far.transform.Find("Model").gameObject.activeSelf);
            Assert.False(far.GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void AJarOfExpThrowsThePiecesOntoTheGroundAroundIt()
        {
            SkillDataManager skills = Singleton<SkillDataManager>.Instance;
            try
            {
                HLCharLittleGirl girl = Level(21, () => skills.SetSkillById(10));
                using (new Shown(ID.ItemGlue))
                {
                    // The jar's weighted pick (exp 4, kit 2, ammo 2, glue 2 for a small jar) comes
                    // out exp: it throws 3 pieces, each from the rest of the list, to the 3 ground
                    // blocks nearest to it.
                    HLItemJar jar = Object.FindObjectsOfType<HLItemJar>().First(j => j.jarType == HLItemJar.JarType.small);
                    HashSet<GameObject> before = new HashSet<GameObject>(Object.FindObjectsOfType<HLItemSphere>().Select(i => i.gameObject));
                    // (The game's random numbers are seeded so that the jar's roll, 0..9, is below 4.)
                    HLUtil.RenewSeed(1);
                    Assert.InRange(HLUtil.Random(0, 10), 0, 3);
                    HLUtil.RenewSeed(1);
                    Place(girl, jar.transform.position);
                    List<HLItemSphere> pieces = Object.FindObjectsOfType<HLItemSphere>().Where(i => !before.Contains(i.gameObject)).ToList();
                    Assert.Equal(3, pieces.Count);
                    Assert.All(pieces, p => Assert.NotEqual(ID.ItemExp, p.ItemID));

                    // They fly along their hop for about 2 s and land on those blocks (within 1.5);
                    // only then can they be picked up.
                    EngineHost.Run(0.5f);
                    Assert.All(pieces, p => Assert.False(p.CanGet));
                    Assert.Contains(pieces, p => p.transform.position.y > 0.3f);
                    EngineHost.Run(2.5f);
                    List<Vector3> blocks = HLMapController.Instance.GetBlocksInRange(jar.transform.position, HLMapGenerator.HLMapElementType.Ground, 3).Select(b => b.transform.position).ToList();
                    Assert.All(pieces.Where(p => p != null), p => Assert.Contains(blocks, b => Vector3.Distance(b, p.transform.position) <= 1.5f + 0.01f));
                    Assert.All(pieces.Where(p => p != null), p => Assert.True(p.CanGet));
                }
            }
            finally
            {
                skills.Skill_10(false);
            }
        }

        [Fact]
        public void RefreshingChestsKeepsAtMostThreeAndATopRollPlacesABigOne()
        {
            Level(22);
            Assert.Equal(1, HLChest.chestAllCount);
            // The refresh's roll (its first draw) comes out 90 or more: the big chest.
            int seed = 0;
            do
            {
                Random.InitState(++seed);
            }
            while (Random.Range(0, 100) < 90);
            Random.InitState(seed);
            HLSpawnItemController.Instance.RefreshChest();
            EngineHost.Step();
            Assert.Contains(Object.FindObjectsOfType<HLChest>(), c => c.chestType == HLChest.ChestType.big);
            for (int i = 0; i < 10; i++)
            {
                HLSpawnItemController.Instance.RefreshChest();
                EngineHost.Step();
            }
            HLChest[] chests = Object.FindObjectsOfType<HLChest>();
            Assert.Equal(3, chests.Length);
            Assert.Equal(3, HLChest.chestAllCount);
        }

        [Fact]
        public void APlacedBombBlastsOnceAndWithoutItsParticleToo()
        {
            int mark = TestSetup.Mark();
            HLCharLittleGirl girl = Level(24);
            Vector3 spot = OpenGround();
            Vector3 away = spot + new Vector3(-2f, 0f, 0f);

            // Six enemies bite the mushroom in one step: the fifth bite sets it off, the sixth
            // does not set it off again, so each enemy is hurt by one blast at most.
            Place(girl, spot);
            HLItemController.Instance.SpawnItem(girl.gameObject, ID.ItemMushroom);
            HLMushroomBomb mushroom = Object.FindObjectOfType<HLMushroomBomb>();
            Place(girl, away);
            List<HLEnemy> biters = Enumerable.Range(0, 6).Select(i => Enemy(spot + new Vector3(0f, 0f, 0.1f * i))).ToList();
            EngineHost.Step();
            Assert.True(mushroom.triggered);
            Assert.True(EngineHost.RunUntil(() => mushroom == null, 2f));
            Assert.Contains(biters, e => e.HP == e.MaxHP - 1);
            Assert.All(biters, e => Assert.True(e.HP >= e.MaxHP - 1, e.HP + " of " + e.MaxHP));

            // A bomb without the optional "BombParticle" child still blasts and goes away.
            HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
            GameObject rack = new GameObject("Rack");
            rack.SetActive(false);
            GameObject bomb = Object.Instantiate(HLItemController.Instance.UseBomb, rack.transform);
            Transform particle = bomb.transform.Find("BombParticle");
            particle.SetParent(null);
            Object.Destroy(particle.gameObject);
            bomb.transform.SetParent(null);
            bomb.transform.position = spot;
            HLEnemy walker = Enemy(spot + new Vector3(0.5f, 0f, 0f));
            Assert.True(EngineHost.RunUntil(() => bomb == null, 2f));
            Assert.Equal(walker.MaxHP - 1, walker.HP);
            NoErrors(mark);
        }

        [Fact]
        public void ADrainTakesTheSavedHpSoAHitAndAKitCountFromWhatIsLeft()
        {
            int mark = TestSetup.Mark();
            // A new run with full hearts (Foes.Level starts the game afresh).
            HLCharLittleGirl girl = Foes.Level().charLittleGirl;
            int hp = Data.Hp;
            Assert.Equal(Data.MaxHp, hp);

            // A drain on her (the prefab's HurtAmount, here 2 HP a second): the save loses it too.
            girl.HurtAmount = 2;
            Assert.True(EngineHost.RunUntil(() => girl.HP == hp - 2, 1.5f));
            girl.HurtAmount = 0;
            Assert.Equal(hp - 2, Data.Hp);

            // A hit of 1 counts from there, and a first-aid kit (+2) is taken.
            girl.Hurt(1);
            Assert.Equal(hp - 3, girl.HP);
            Assert.Equal(hp - 3, Data.Hp);
            GameObject kit = Drop(ID.ItemHP, girl.transform.position);
            Assert.True(EngineHost.RunUntil(() => kit == null, 2f));
            Assert.Equal(hp - 1, Data.Hp);
            Assert.Equal(hp - 1, girl.HP);
            NoErrors(mark);
        }

        [Fact]
        public void TheLightSpeedAndBulletEquipmentEachGiveTheirOwnBonus()
        {
            SkillDataManager skills = Singleton<SkillDataManager>.Instance;
            List<SkillData.Skill> rows = null;
            int light = 0;
            int speed = 0;
            try
            {
                // Table set-up: skill.csv gives the light (skill 23) and the speed (skill 24) rows
                // both 10; here 15 degrees of light and 40% of speed. She wears both, and the
                // bullet equipment (skill 46: 10% more rounds from each ammo pickup).
                HLCharLittleGirl girl = Level(25, () =>
                {
                    rows = Singleton<TableDataManager>.Instance.GetSkillData.data;
                    light = rows[22].param_1;
                    speed = rows[23].param_1;
                    rows[22].param_1 = 15;
                    rows[23].param_1 = 40;
                    skills.SetSkillById(23);
                    skills.SetSkillById(24);
                    skills.SetSkillById(46);
                });
                HLGameController game = HLGameController.Instance;
                Near(3f * 1.4f, game.GirlSpeed);
                Near(3f * 1.4f, girl.InitialSpeed);
                HLCharShadow shadow = HLReplay.Instance.LittleGirlShadow.GetComponent<HLCharShadow>();
                Near(70f + 15f, shadow.minLightAngle);
                Near(80f + 15f, shadow.maxLightAngle);

                // At night BigDaddy, with 10 rounds left, takes a small box: a quarter of his
                // gun's 100 and 10% of that (2); the save holds all 37.
                SkipTo(HLDayNightController.PeriodOfDayType.Night);
                Assert.True(EngineHost.RunUntil(() => game.MainCharacter == game.BigDaddy && game.GameStart && !game.CharSwitching, 20f));
                HLCharBigDaddy daddy = game.charBigDaddy;
                daddy.ItemDict[ID.AmmoSphere] = 10;
                Drop(ID.ItemSmallAmmo, daddy.transform.position);
                Assert.True(EngineHost.RunUntil(() => daddy.ItemDict[ID.AmmoSphere] == 37, 2f));
                Assert.Equal(37, Data.AmmoCount);
                Assert.Equal(37, PlayerPrefs.GetInt("AmmoCount"));
            }
            finally
            {
                if (rows != null)
                {
                    rows[22].param_1 = light;
                    rows[23].param_1 = speed;
                }
                skills.Skill_23(false);
                skills.Skill_24(false);
                skills.Skill_46(false);
            }
        }

        [Fact]
        public void WhatTheGirlUsesByDayHerShadowUsesAgainAtNight()
        {
            HLCharLittleGirl girl = Level(23);
            HLGameController game = HLGameController.Instance;
            using (new Shown(ID.ItemBomb))
            {
                Vector3 spot = OpenGround();
                Place(girl, spot);
                Drop(ID.ItemBomb, spot);
                Assert.True(EngineHost.RunUntil(() => Data.itemSlotDict[0] == ID.ItemBomb, 2f));
                GameHost.Click(GirlUI + "/Slot1");
                // (Her bomb is taken away, so that the next one seen is the shadow's.)
                Object.Destroy(Object.FindObjectOfType<HLBomb>().gameObject);
                EngineHost.Step();

                // At night her shadow walks her day again, and puts the bomb down where she did.
                SkipTo(HLDayNightController.PeriodOfDayType.Night);
                Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<HLBomb>() != null, 30f));
                HLBomb again = Object.FindObjectOfType<HLBomb>();
                Assert.True(Vector3.Distance(again.transform.position, spot) < 0.5f, again.transform.position + " vs " + spot);
                Assert.Equal(HLReplay.Status.Playing, HLReplay.Instance.stat);
            }
        }

        [Fact]
        public void DungeonThreePlacesAChestTrapThatRaisesSnailsAroundTheGirl()
        {
            if (Singleton<TableDataManager>.Instance.GetDungeon != null)
            {
                Data.InitData();
            }
            Data.CurPlayerProgress = 3;
            HLGameController game = TestSetup.EnterLevel();
            Assert.True(EngineHost.RunUntil(() => !game.isGamePause && game.GameStart, 20f));

            // Its spawnItemList puts one chest trap on a block of the map.
            HLChestTrap trap = Object.FindObjectsOfType<HLChestTrap>().Single();
            Assert.False(trap._Triggered);
            Assert.Equal("Block", HLMapController.Instance.GetBlockByPosition(trap.transform.position).tag);

            // She steps on it: it springs and raises two or three snails 3 units around it.
            Place(game.charLittleGirl, trap.transform.position);
            Assert.True(trap._Triggered);
            List<HLEnemy> snails = Object.FindObjectsOfType<HLEnemy>().Where(e => e.name == "EnemyChaseSnail(Clone)").ToList();
            Assert.InRange(snails.Count, 2, 3);
            Assert.All(snails, s => Near(3f, Vector3.Distance(s.transform.position, trap.transform.position)));
        }
    }
}
