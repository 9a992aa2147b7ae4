using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using ItemID = HLItemController.HLItemID;

namespace Tests
{
    /// <summary>
    /// The rules the game's data manager holds: levelling by the table and a run's reset. Each
    /// test works on a save of its own (a fresh PlayerPrefs folder).
    /// </summary>
    public class ManagerTests
    {
        /// <summary>Runs the game's inits (LogIn's bootstrap), then the body on an empty save.</summary>
        private static void OnAFreshSave(Action body)
        {
            GameHost.Start("LogIn");
            string old = EngineHost.PlayerPrefsFolder;
            EngineHost.PlayerPrefsFolder = Path.Combine(Path.GetTempPath(), "bigdaddy-mgr-" + Guid.NewGuid().ToString("N"));
            try
            {
                body();
            }
            finally
            {
                EngineHost.PlayerPrefsFolder = old;
            }
        }

        [Fact]
        public void ExpLevelsUpByTheTableAndInitDataResetsOnlyTheRun()
        {
            OnAFreshSave(() =>
            {
                GameData config = Singleton<TableDataManager>.Instance.GetGameData;
                GameDataManager data = new GameDataManager();
                int levelUps = 0;
                data.LvUpDelegate += () => levelUps++;

                // levelup.csv: level 1 needs 5 exp, level 2 needs 10; 18 = 5 + 10 + 3 left over.
                data.AddExp(18);
                Assert.Equal(3, data.Lv);
                Assert.Equal(3, data.Exp);
                Assert.Equal(2, data.lvupCount);
                Assert.Equal(2, levelUps);

                // The top level is the number of levelup.csv rows (10), however much exp comes.
                data.AddExp(100000);
                Assert.Equal(10, data.Lv);
                Assert.Equal(2 + 7, data.lvupCount);

                // A run under way, and what lasts beyond it.
                data.MaxHp = 14;
                data.Hp = 7;
                data.FlyStamina = 12.5f;
                data.itemDict = new Dictionary<ItemID, int> { { ItemID.AmmoSphere, 40 }, { ItemID.ItemBomb, 2 } };
                data.itemSlotDict = new Dictionary<int, ItemID> { { 0, ItemID.ItemBomb }, { 1, ItemID.None }, { 2, ItemID.ItemGlue } };
                data.CurWeaponId = 2;
                data.SecWeapon = new HLCharBigDaddy.SecondWeaponData(3, 9, "Gun_Cannon");
                data.PlayerRecoveryCount = 1;
                Assert.False(data.CanRecovery);
                data.PlayerCoin = 260;
                data.CurPlayerProgress = 3;
                data.CurRookieGuideProgress = 4;
                data.BestStar = 5;
                data.BestGold = 77;
                data.InitWeaponBulletNums = 100;
                data.GainItemInfoRead.alreadyUseItem.Add(ItemID.ItemBomb);

                data.InitData();
                Assert.Equal(config.maxHp, data.MaxHp);
                Assert.Equal(config.hp, data.Hp);
                Assert.Equal(config.flyStamina, data.FlyStamina);
                Assert.Equal(config.playerLv, data.Lv);
                Assert.Equal(config.playerExp, data.Exp);
                Assert.Equal(0, data.lvupCount);
                int ammo = (int)(100 * config.InitWeaponBulletFactor); // 80
                Assert.Equal(new Dictionary<ItemID, int> { { ItemID.AmmoSphere, ammo } }, data.itemDict);
                Assert.Equal(ammo, data.AmmoCount);
                Assert.All(Enumerable.Range(0, 3), slot => Assert.Equal(ItemID.None, data.itemSlotDict[slot]));
                Assert.Equal(0, data.CurWeaponId);
                Assert.Equal(0, data.SecWeapon.id);
                Assert.True(data.CanRecovery);

                // Kept: progress, coins, records, the first gun's ammo limit and the shown tips.
                Assert.Equal(260, data.PlayerCoin);
                Assert.Equal(3, data.CurPlayerProgress);
                Assert.Equal(4, data.CurRookieGuideProgress);
                Assert.Equal(5, data.BestStar);
                Assert.Equal(77, data.BestGold);
                Assert.Equal(100, data.InitWeaponBulletNums);
                Assert.Equal(new[] { ItemID.ItemBomb }, data.GainItemInfoRead.alreadyUseItem);
            });
        }
    }
}
