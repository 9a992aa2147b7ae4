using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ElementType = HLMapGenerator.HLMapElementType;
using ItemID = HLItemController.HLItemID;

namespace Tests
{
    /// <summary>
    /// BigDaddy's weapons: the fire button, the attack animation's event that
    /// fires the gun, bullets that hurt enemies, ammo spent and saved, the ammo HUD, gun pickups,
    /// the swap button, the empty gun thrown away; then the rules they rest on.
    /// </summary>
    public class WeaponTests : System.IDisposable
    {
        private const string FireButton = "UI Root/UIBigDaddy/NormalActionButton";
        private const string AmmoLabel = "UI Root/UIBigDaddy/NormalActionButton/Text";
        private const string SwapButton = "UI Root/UIBigDaddy/ChangeWeaponBtn";
        private const string WeaponPanel = "UI Root/UIBigDaddy/PCChangeWeaponUI";

        /// <summary>
        /// Dungeon 1 from a new save (Foes.Level), then the switch button brings BigDaddy in
        /// (Foes.Night). Returns once he has control, moved (test set-up) onto a row of open
        /// ground with no pickup, chest or jar about, facing along it (+z).
        /// </summary>
        private static HLCharBigDaddy Night()
        {
            HLCharBigDaddy daddy = Foes.Night(Foes.Level());
            foreach (HLSceneController.LayerType layer in new[] { HLSceneController.LayerType.Enemy, HLSceneController.LayerType.Items,
                HLSceneController.LayerType.Chests, HLSceneController.LayerType.Jars })
            {
                HLSceneController.Instance.RemoveObjectsFromLayer(layer);
            }
            EngineHost.Step();
            daddy.transform.position = OpenRun(6);
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Step();
            EngineHost.SetAxis("Vertical", 0f);
            EngineHost.Step();
            return daddy;
        }

        /// <summary>The run's data back to a new save for the next test (weapons, ammo, hearts).</summary>
        public void Dispose()
        {
            Foes.Restore();
        }

        /// <summary>A ground cell with n more ground cells after it along +z.</summary>
        private static Vector3 OpenRun(int n)
        {
            Dictionary<(int, int), HLBlock> blocks = new Dictionary<(int, int), HLBlock>();
            foreach (Transform child in GameObject.Find("Scene/Map").transform)
            {
                HLBlock block = child.GetComponent<HLBlock>();
                blocks[(block.X, block.Y)] = block;
            }
            HLBlock b;
            foreach (HLBlock block in blocks.Values.OrderBy(k => k.X).ThenBy(k => k.Y))
            {
                bool open = true;
                for (int i = 0; i <= n && open; i++)
                {
                    open = blocks.TryGetValue((block.X, block.Y + i), out b) && b.Type == ElementType.Ground;
                }
                if (open)
                {
                    return block.transform.position;
                }
            }
            throw new Xunit.Sdk.XunitException("no open run of ground");
        }

        /// <summary>A gun pickup dropped at a position as the game drops one (with a percent of its magazine).</summary>
        private static void DropGun(int id, Vector3 position, int percent)
        {
            HLItemController.Instance.SpawnGun(id, position, percent);
        }

        private static int Ammo(HLCharBigDaddy daddy)
        {
            return daddy.ItemDict[ItemID.AmmoSphere];
        }

        private static UILabel Label(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>();
        }

        private static string Icon(string path)
        {
            UISprite sprite = GameHost.Find(path).GetComponent<UISprite>();
            return sprite.enabled ? sprite.spriteName : null;
        }

        private static void Fire(bool down)
        {
            if (down)
            {
                GameHost.Press(FireButton);
            }
            else
            {
                GameHost.Release(FireButton);
            }
        }

        // ---- Job ----

        [Fact]
        public void BigDaddyShootsTakesAGunSwapsShootsItEmptyAndThrowsItAway()
        {
            HLCharBigDaddy daddy = Night();
            GameDataManager save = Singleton<GameDataManager>.Instance;

            // The Carbine (GameData.initWeaponID) with its starting rounds: 100 x 0.8.
            Assert.IsType<SubmachineGun>(daddy.curWeapon);
            Assert.Equal(80, Ammo(daddy));
            Assert.Equal("80", Label(AmmoLabel).text);
            Assert.Equal("Gun_Carbine", Icon(SwapButton + "/GunIcon"));
            Assert.Null(Icon(SwapButton + "/GunIcon2"));

            // An enemy ahead: held fire shoots it (the attack animation's event fires the gun).
            HLEnemy enemy = Foes.Spawn(1, daddy.transform.position + new Vector3(0f, 0f, 4f));
            Fire(true);
            Assert.True(EngineHost.RunUntil(() => enemy.IsDead, 3f));
            Fire(false);
            EngineHost.Run(0.3f);
            int carbine = Ammo(daddy);
            Assert.InRange(carbine, 60, 77);
            Assert.Equal(carbine.ToString(), Label(AmmoLabel).text);
            Assert.Equal(carbine, PlayerPrefs.GetInt("AmmoCount"));

            // A Cannon pickup at his feet (half its magazine): after a second it fills the second slot.
            DropGun(3, daddy.transform.position, 50);
            Assert.True(EngineHost.RunUntil(() => daddy.secondWeapon.id == 3, 2f));
            Assert.Equal(5, daddy.secondWeapon.bulletCnt);
            EngineHost.Run(0.2f);
            Assert.Equal("Gun_Cannon", Icon(SwapButton + "/GunIcon2"));

            // The switch button swaps the two guns; the second slot keeps the Carbine's rounds.
            GameHost.Click(SwapButton);
            EngineHost.Run(0.2f);
            Assert.IsType<Cannon>(daddy.curWeapon);
            Assert.Equal(5, Ammo(daddy));
            Assert.Equal(1, daddy.secondWeapon.id);
            Assert.Equal(carbine, daddy.secondWeapon.bulletCnt);
            Assert.Equal("Gun_Cannon", Icon(SwapButton + "/GunIcon"));
            Assert.Equal("Gun_Carbine", Icon(SwapButton + "/GunIcon2"));
            Assert.Equal(3, save.CurWeaponId);
            Assert.Equal(1, PlayerPrefs.GetInt("SecWeaponId"));

            // Shot empty: the count turns red at 0.
            Foes.Spawn(1, daddy.transform.position + new Vector3(0f, 0f, 5f));
            Fire(true);
            Assert.True(EngineHost.RunUntil(() => Ammo(daddy) == 0, 10f));
            Assert.Equal("0", Label(AmmoLabel).text);
            Assert.Equal(Color.red, Label(AmmoLabel).color);

            // The next attack finds it empty: the gun flies off along his curve, the Carbine comes back.
            Fire(false);
            Assert.IsType<SubmachineGun>(daddy.curWeapon);
            Assert.Equal(carbine, Ammo(daddy));
            Assert.Equal(0, daddy.secondWeapon.id);
            Assert.Equal(0, PlayerPrefs.GetInt("SecWeaponId"));
            GameObject thrown = GameObject.Find("Cannon(Clone)(Clone)");
            Assert.NotNull(thrown);
            EngineHost.Run(0.4f);
            Assert.True(thrown.transform.position.y > 1.5f);
            Assert.True(EngineHost.RunUntil(() => thrown == null, 2f));
            Assert.Equal(carbine.ToString(), Label(AmmoLabel).text);
            Assert.Equal(Color.white, Label(AmmoLabel).color);
            Assert.Null(Icon(SwapButton + "/GunIcon2"));
            Assert.Equal(1, save.CurWeaponId);
        }

        // ---- Rules ----

        [Fact]
        public void AGunPickupWithBothSlotsFullGoesInHandAndDropsTheGunHeld()
        {
            HLCharBigDaddy daddy = Night();
            int carbine = Ammo(daddy);
            DropGun(5, daddy.transform.position, 50);
            Assert.True(EngineHost.RunUntil(() => daddy.secondWeapon.id == 5, 2f));
            Assert.Equal(20, daddy.secondWeapon.bulletCnt);

            // A Sniper while the Carbine is in hand and the Shotgun in the second slot: the Sniper
            // comes in hand with its rounds, the Carbine is dropped with its own (as a percent).
            DropGun(2, daddy.transform.position, 50);
            Assert.True(EngineHost.RunUntil(() => daddy.curWeapon is SniperGun, 2f));
            Assert.Equal(10, Ammo(daddy));
            Assert.Equal(5, daddy.secondWeapon.id);
            Assert.Equal(20, daddy.secondWeapon.bulletCnt);
            EngineHost.Step();
            Assert.Equal("10", Label(AmmoLabel).text);
            HLItemSphere dropped = GameObject.Find("Scene/Items/ItemCarbine(Clone)").GetComponent<HLItemSphere>();
            Assert.Equal(1, dropped.gunId);
            Assert.Equal(carbine, dropped.ItemValue);
        }

        [Fact]
        public void AGunPickupMadeFromItsItemIdIsThatGunWithAFullMagazine()
        {
            HLCharBigDaddy daddy = Night();
            // As the replay and the chests make a pickup (HLItemController.GetItemSphereInstance).
            GameObject sniper = HLItemController.GetItemSphereInstance(ItemID.ItemGun, 2);
            Assert.Equal("ItemSniper(Clone)", sniper.name);
            sniper.transform.position = daddy.transform.position;
            Assert.True(EngineHost.RunUntil(() => daddy.secondWeapon.id == 2, 2f));
            Assert.Equal(20, daddy.secondWeapon.bulletCnt);
        }

        [Fact]
        public void AnEmptyGunWithNoSpareStaysInHandAndFiresNoMore()
        {
            HLCharBigDaddy daddy = Night();
            // Test set-up: one round left.
            daddy.ItemDict[ItemID.AmmoSphere] = 1;
            Fire(true);
            EngineHost.Run(1f);
            Fire(false);
            EngineHost.Run(0.3f);

            Assert.Equal(0, Ammo(daddy));
            Assert.IsType<SubmachineGun>(daddy.curWeapon);
            Assert.Equal(0, daddy.secondWeapon.id);
            Assert.Equal("0", Label(AmmoLabel).text);
            Assert.Equal(Color.red, Label(AmmoLabel).color);
            Assert.Equal(0, PlayerPrefs.GetInt("AmmoCount"));
            // One shot left the pool; every later attack throws a copy of the empty gun away.
            Assert.Single(GameObject.Find("Pools/BulletPool").transform.Cast<Transform>(), t => t.name.StartsWith("Bullet_Carbine_New"));
            Assert.NotNull(GameObject.Find("Carbine(Clone)(Clone)"));
            // Each copy lands at the end of its flight and is gone: none is left behind.
            EngineHost.Run(1.5f);
            Assert.DoesNotContain(Object.FindObjectsOfType<SubmachineGun>(), g => g.name == "Carbine(Clone)(Clone)");
        }

        [Fact]
        public void ThePistolShootsWithoutSpendingAmmoAndShowsNoCount()
        {
            HLCharBigDaddy daddy = Night();
            DropGun(6, daddy.transform.position, 50);
            Assert.True(EngineHost.RunUntil(() => daddy.secondWeapon.id == 6, 2f));
            // Once the pickup's pulse is over, the swap to the pistol shows the panel's bar full.
            EngineHost.Run(0.5f);
            GameHost.Click(SwapButton);
            Assert.IsType<DefaultGun>(daddy.curWeapon);
            int rounds = Ammo(daddy);
            Assert.Null(GameObject.Find(AmmoLabel));
            Assert.Equal(1f, GameHost.Find(WeaponPanel + "/Progress").GetComponent<UISprite>().fillAmount);

            Fire(true);
            EngineHost.Run(1f);
            Fire(false);
            Assert.Equal(rounds, Ammo(daddy));
            Assert.Contains(GameObject.Find("Pools/BulletPool").transform.Cast<Transform>(), t => t.name.StartsWith("Bullet_Pistol_New"));
        }

        [Fact]
        public void HisLockRangeWithTheEquipmentBonusHoldsFromHisFirstNight()
        {
            SkillDataManager skills = Singleton<SkillDataManager>.Instance;
            try
            {
                HLGameController game = Foes.Level();
                // He wears the lock-range equipment (skill 36: 2 more than the gun's).
                skills.SetSkillById(36);
                HLCharBigDaddy daddy = Foes.Night(game);
                HLAutoAim aim = daddy.GetComponentInChildren<HLAutoAim>();
                Assert.Equal(10f, aim.Radius);
                Assert.Equal(10f, aim.GetComponent<SphereCollider>().radius);
            }
            finally
            {
                skills.SetSkillById(36, false);
            }
        }

        [Fact]
        public void AShotDuringTheAmmoPulseLetsTheNextBoxPulseTheCountsAndFillTheBar()
        {
            HLCharBigDaddy daddy = Night();
            // Test set-up: 10 rounds. A small box adds a quarter of the Carbine's 100 and pulses both counts.
            daddy.ItemDict[ItemID.AmmoSphere] = 10;
            HLItemController.GetItemSphereInstance(ItemID.ItemSmallAmmo).transform.position = daddy.transform.position;
            Assert.True(EngineHost.RunUntil(() => Ammo(daddy) == 35, 2f));
            EngineHost.Step();
            Assert.True(Label(AmmoLabel).transform.localScale.x > 1f);

            // He fires one shot while they pulse: the counts snap back.
            Fire(true);
            Assert.True(EngineHost.RunUntil(() => Ammo(daddy) == 34, 0.3f));
            Fire(false);
            Assert.Equal(Vector3.one, Label(AmmoLabel).transform.localScale);
            EngineHost.Run(1f);

            // The next box pulses them again, and the fire button's bar shows the new count.
            HLItemController.GetItemSphereInstance(ItemID.ItemSmallAmmo).transform.position = daddy.transform.position;
            Assert.True(EngineHost.RunUntil(() => Ammo(daddy) == 59, 2f));
            EngineHost.Run(0.1f);
            Assert.True(Label(AmmoLabel).transform.localScale.x > 1f);
            Assert.True(Label(WeaponPanel + "/Percent").transform.localScale.x > 1f);
            Assert.Equal(0.59f, GameHost.Find(FireButton + "/ItemDropTips/Slider").GetComponent<UISprite>().fillAmount, 3);
        }

        [Fact]
        public void AutoAimTurnsHimToTheNearestEnemyAheadInLockRange()
        {
            HLCharBigDaddy daddy = Night();
            Vector3 at = daddy.transform.position;

            // Beyond the Carbine's lock range (8): not aimed at.
            Foes.Spawn(1, at + new Vector3(0f, 0f, 9.5f));
            EngineHost.Run(0.2f);
            Assert.Null(HLAutoAim.nearestEnemy);

            // The nearest ahead is aimed at; a nearer one behind him is not.
            HLEnemy ahead = Foes.Spawn(1, at + new Vector3(3f, 0f, 3f));
            Foes.Spawn(1, at + new Vector3(-4f, 0f, 5f));
            Foes.Spawn(1, at + new Vector3(0f, 0f, -2f));
            EngineHost.Run(0.2f);
            Assert.Same(ahead.gameObject, HLAutoAim.nearestEnemy);
            Vector3 toward = ahead.transform.position - daddy.transform.position;
            toward.y = 0f;
            Assert.True(Vector3.Angle(daddy.transform.forward, toward) < 5f);
        }
    }
}
