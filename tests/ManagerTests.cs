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
    /// The rules the game's own managers hold: saving and reloading, a run's reset, levelling,
    /// language lookup, the equipment shop and the seeded random sequence. Each test works on a
    /// save of its own (a fresh PlayerPrefs folder) and puts back the shared singletons it touches.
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
        public void GameDataIsSavedAndReloadedLevelsUpAndInitDataResetsOnlyTheRun()
        {
            OnAFreshSave(() =>
            {
                GameData config = Singleton<TableDataManager>.Instance.GetGameData;
                GameDataManager data = new GameDataManager();
                Assert.Equal(config.hp, data.Hp);
                Assert.Equal(0, data.PlayerCoin);
                Assert.Equal(1, data.CurRookieGuideProgress);
                Assert.False(data.HasPassAllRookieGuides);

                int hpChanges = 0, coinChanges = 0, levelUps = 0;
                data.HPChangeDelegate += () => hpChanges++;
                data.playerCoinDelegate += () => coinChanges++;
                data.LvUpDelegate += () => levelUps++;
                data.MaxHp = 14;
                data.Hp = 7;
                data.PlayerCoin = 260;
                Assert.Equal(2, hpChanges);
                Assert.Equal(1, coinChanges);
                data.FlyStamina = 12.5f;
                data.CurPlayerProgress = 3;
                data.MaxPlayerProgress = 3;
                data.CurRookieGuideProgress = 4;
                data.BestStar = 5;
                data.BestGold = 77;
                data.ChargeId = 2;
                data.InitWeaponBulletNums = 100;
                data.CurWeaponId = 2;
                data.PlayerRecoveryCount = 1;
                data.itemDict = new Dictionary<ItemID, int> { { ItemID.AmmoSphere, 40 }, { ItemID.ItemBomb, 2 } };
                data.itemSlotDict = new Dictionary<int, ItemID> { { 0, ItemID.ItemBomb }, { 1, ItemID.None }, { 2, ItemID.ItemGlue } };
                data.SecWeapon = new HLCharBigDaddy.SecondWeaponData(3, 9, "Gun_Cannon");
                data.GainItemInfoRead.alreadyUseItem.Add(ItemID.ItemBomb);
                data.ModifyGainItemInfo();
                Assert.True(data.HasPassAllRookieGuides);
                Assert.False(data.CanRecovery);

                // levelup.csv: level 1 needs 5 exp, level 2 needs 10; 18 = 5 + 10 + 3 left over.
                data.AddExp(18);
                Assert.Equal(3, data.Lv);
                Assert.Equal(3, data.Exp);
                Assert.Equal(2, data.lvupCount);
                Assert.Equal(2, levelUps);

                GameDataManager reloaded = new GameDataManager();
                Assert.Equal(14, reloaded.MaxHp);
                Assert.Equal(7, reloaded.Hp);
                Assert.Equal(260, reloaded.PlayerCoin);
                Assert.Equal(12.5f, reloaded.FlyStamina);
                Assert.Equal(3, reloaded.CurPlayerProgress);
                Assert.Equal(3, reloaded.Lv);
                Assert.Equal(3, reloaded.Exp);
                Assert.Equal(2, reloaded.lvupCount);
                Assert.Equal(2, reloaded.CurWeaponId);
                Assert.Equal(new Dictionary<ItemID, int> { { ItemID.AmmoSphere, 40 }, { ItemID.ItemBomb, 2 } }, reloaded.itemDict);
                Assert.Equal(new Dictionary<int, ItemID> { { 0, ItemID.ItemBomb }, { 1, ItemID.None }, { 2, ItemID.ItemGlue } }, reloaded.itemSlotDict);
                Assert.Equal(3, reloaded.SecWeapon.id);
                Assert.Equal(9, reloaded.SecWeapon.bulletCnt);
                Assert.Equal("Gun_Cannon", reloaded.SecWeapon.icon);
                Assert.Equal(new[] { ItemID.ItemBomb }, reloaded.GainItemInfoRead.alreadyUseItem);

                // The top level is the number of levelup.csv rows (10), however much exp comes.
                reloaded.AddExp(100000);
                Assert.Equal(10, reloaded.Lv);
                Assert.Equal(2 + 7, reloaded.lvupCount);

                reloaded.InitData();
                Assert.Equal(config.maxHp, reloaded.MaxHp);
                Assert.Equal(config.hp, reloaded.Hp);
                Assert.Equal(config.flyStamina, reloaded.FlyStamina);
                Assert.Equal(config.playerLv, reloaded.Lv);
                Assert.Equal(config.playerExp, reloaded.Exp);
                Assert.Equal(0, reloaded.lvupCount);
                int ammo = (int)(100 * config.InitWeaponBulletFactor); // 80
                Assert.Equal(new Dictionary<ItemID, int> { { ItemID.AmmoSphere, ammo } }, reloaded.itemDict);
                Assert.Equal(ammo, reloaded.AmmoCount);
                Assert.All(Enumerable.Range(0, 3), slot => Assert.Equal(ItemID.None, reloaded.itemSlotDict[slot]));
                Assert.Equal(0, reloaded.CurWeaponId);
                Assert.Equal(0, reloaded.SecWeapon.id);
                Assert.True(reloaded.CanRecovery);

                // Kept, and saved as such: progress, coins, records, the charge and the shown tips.
                GameDataManager afterInit = new GameDataManager();
                Assert.Equal(260, afterInit.PlayerCoin);
                Assert.Equal(3, afterInit.CurPlayerProgress);
                Assert.Equal(4, afterInit.CurRookieGuideProgress);
                Assert.Equal(5, afterInit.BestStar);
                Assert.Equal(77, afterInit.BestGold);
                Assert.Equal(100, afterInit.InitWeaponBulletNums);
                Assert.Equal(new[] { ItemID.ItemBomb }, afterInit.GainItemInfoRead.alreadyUseItem);
                Assert.Equal(ammo, afterInit.itemDict[ItemID.AmmoSphere]);
            });
        }

        [Fact]
        public void LanguagePicksChinaOrEnglishIsSavedOnChangeAndShowsUnknownIdsAsTheId()
        {
            OnAFreshSave(() =>
            {
                LanguageManager language = new LanguageManager();
                Assert.Equal(Singleton<TableDataManager>.Instance.GetGameData.defaultLanguage, language.CurLanguage);
                int changes = 0;
                language.LanguageChangeDelegate += () => changes++;

                // Language.csv row 147: 新手教程 / Tutorial.
                language.CurLanguage = SystemLanguage.English;
                Assert.Equal("Tutorial", language.GetLanguageString(147));
                language.CurLanguage = SystemLanguage.Chinese;
                Assert.Equal("新手教程", language.GetLanguageString(147));
                language.CurLanguage = SystemLanguage.ChineseSimplified;
                Assert.Equal("新手教程", language.GetLanguageString(147));
                language.CurLanguage = SystemLanguage.French;
                Assert.Equal("Not enough gold!", language.GetLanguageString(146));
                Assert.Equal(4, changes);
                Assert.Equal(SystemLanguage.French, new LanguageManager().CurLanguage);

                int mark = TestSetup.Mark();
                Assert.Equal("99999", language.GetLanguageString(99999));
                Assert.Equal("99999", language.GetLanguageString(99999));
                Assert.Single(TestSetup.Since(mark), line => line.StartsWith("Error:") && line.Contains("99999"));
            });
        }

        [Fact]
        public void EquipmentShopBuysEquipsTakesOffAndReloads()
        {
            OnAFreshSave(() =>
            {
                GameDataManager data = Singleton<GameDataManager>.Instance;
                SkillDataManager skills = Singleton<SkillDataManager>.Instance;
                int coins = data.PlayerCoin;
                bool speed = skills.equipAddSpeed;
                ShopDataManager shop = new ShopDataManager();
                ShopDataManager reloaded = null;
                try
                {
                    // shop.csv: ids 1..12 are in-game items (type 1), 13..25 equipment (type 2).
                    Assert.Equal(12, shop.usedItems.Count);
                    Assert.Equal(Enumerable.Range(13, 13), shop.equipItems.Keys.OrderBy(id => id));

                    // Equip 13 costs 150 (skill 24, equipAddSpeed), 14 costs 100, 18 and 19 cost 120.
                    data.PlayerCoin = 149;
                    Assert.False(shop.BuyEquipItem(13));
                    Assert.Equal(149, data.PlayerCoin);
                    data.PlayerCoin = 490;
                    Assert.True(shop.BuyEquipItem(13));
                    Assert.Equal(340, data.PlayerCoin);
                    Assert.False(shop.BuyEquipItem(13));
                    Assert.False(shop.BuyEquipItem(1));
                    Assert.Equal(340, data.PlayerCoin);
                    Assert.True(shop.BuyEquipItem(14));
                    Assert.True(shop.BuyEquipItem(18));
                    Assert.True(shop.BuyEquipItem(19)); // exactly the 120 left
                    Assert.Equal(0, data.PlayerCoin);

                    Assert.False(shop.PutEquipItem(15));
                    skills.equipAddSpeed = false;
                    Assert.True(shop.PutEquipItem(13));
                    Assert.True(skills.equipAddSpeed);
                    Assert.False(shop.PutEquipItem(13));
                    Assert.True(shop.PutEquipItem(14));
                    Assert.True(shop.PutEquipItem(18));
                    Assert.False(shop.PutEquipItem(19));
                    Assert.Equal(new[] { 13, 14, 18 }, shop.ItemInfoRead.alreadyEquipped.Select(item => item.id));

                    shop.TakeOffEquip(0);
                    Assert.False(skills.equipAddSpeed);
                    Assert.False(shop.ContainsAlreadyEquipped(13));
                    Assert.True(shop.PutEquipItem(19));
                    Assert.Equal(new[] { 19, 14, 18 }, shop.ItemInfoRead.alreadyEquipped.Select(item => item.id));

                    reloaded = new ShopDataManager();
                    Assert.Equal(new[] { 13, 14, 18, 19 }, reloaded.ItemInfoRead.boughtEquips.Keys.OrderBy(id => id));
                    Assert.Equal(new[] { 19, 14, 18 }, reloaded.ItemInfoRead.alreadyEquipped.Select(item => item.id));
                }
                finally
                {
                    for (int slot = 0; slot < 3; slot++)
                    {
                        shop.TakeOffEquip(slot);
                        reloaded?.TakeOffEquip(slot);
                    }
                    skills.equipAddSpeed = speed;
                    data.PlayerCoin = coins;
                }
            });
        }

        [Fact]
        public void SeededRandomRepeatsItsSequenceAndExcludesTheIntMax()
        {
            try
            {
                Func<int, List<float>> draw = seed =>
                {
                    HLUtil.RenewSeed(seed);
                    List<float> values = new List<float>();
                    for (int i = 0; i < 200; i++)
                        values.AddRange(new[] { HLUtil.Random(0, 3), HLUtil.Random(2f, 5f) });
                    return values;
                };
                List<float> first = draw(1234);
                Assert.Equal(first, draw(1234));
                Assert.NotEqual(first, draw(4321));

                List<float> ints = first.Where((value, i) => i % 2 == 0).ToList();
                Assert.Equal(new float[] { 0, 1, 2 }, ints.Distinct().OrderBy(v => v));
                Assert.All(first.Where((value, i) => i % 2 == 1), value => Assert.InRange(value, 2f, 5f));
                Assert.Equal(7, HLUtil.Random(7, 7));
                Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(-2, HLUtil.Random(-2, -1)));
            }
            finally
            {
                HLUtil.RenewSeed();
            }
        }
    }
}
