/*
 * Loads each ScriptableObject table through its own Load() after host set-up, checking row counts
 * and how the tables agree with one another. A second test points EngineHost.DataPath at a
 * temporary folder to check that a missing file and an unparsable cell are logged, not thrown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The data tables load from Tables/ through their own Load(), as the editor makes the assets.</summary>
    public class TableTests
    {
        private static T Load<T>(System.Action<T> load) where T : ScriptableObject
        {
            // Set-up runs before every load so that each table sees the host's data path. The
            // table is then created empty and filled by the given action.
            Host.GameHost.Setup();
            T table = ScriptableObject.CreateInstance<T>();
            load(table);
            return table;
        }

        [Fact]
        public void EveryTableLoadsItsRowsFromCsv()
        {
            Dungeon dungeon = Load<Dungeon>(t => t.Load());
            Assert.True(dungeon.data.Count >= 3);
            Assert.Equal(1, dungeon.data[0].id);
            Assert.True(dungeon.data[0].chestMinCount <= dungeon.data[0].chestMaxCount);
            // Enemy prefabs and day weights must have the same length, because they are paired by
            // index.
            Assert.Equal(dungeon.data[0].EnemyPrefabList.Count, dungeon.data[0].dayEnemyPrefabWeightList.Count);

            DungeonMapElementData map = Load<DungeonMapElementData>(t => t.Load());
            // The map element data has one entry for each dungeon row.
            Assert.Equal(dungeon.data.Count, map.mapElementData.Count);
            Assert.NotNull(map.mapElementData[0].StartPrefab);
            Assert.NotEmpty(map.mapElementData[0].GroundPrefabList);

            WeaponData weapon = Load<WeaponData>(t => t.Load());
            Assert.Equal(1, weapon.data[0].id);
            Assert.False(string.IsNullOrEmpty(weapon.data[0].prefabPath));

            Assert.NotEmpty(Load<LevelUpData>(t => t.Load()).data);
            Assert.NotEmpty(Load<EnemySourceData>(t => t.Load()).enemySourceList);
            Assert.NotEmpty(Load<EnemyAttributeData>(t => t.Load()).enemyList);
            Assert.True(Load<SkillData>(t => t.Load()).data.Count >= 51);
            Assert.NotEmpty(Load<ShopData>(t => t.Load()).data);

            Language language = Load<Language>(t => t.Load());
            Assert.Contains(language.data, row => row.id == 147 && row.english.Length > 0 && row.china.Length > 0);
        }

        [Fact]
        public void MissingFileAndBadCellAreLoggedNotThrown()
        {
            string data = Path.Combine(Path.GetTempPath(), "bigdaddy-tables-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "Tables"));
            // The temporary Tables folder holds only levelup.csv. Its first row has exp abc, which
            // cannot be parsed, and its second has exp 30.
            File.WriteAllText(Path.Combine(data, "Tables", "levelup.csv"), "lv,exp\n1,abc\n2,30\n");
            string old = EngineHost.DataPath;
            try
            {
                // DataPath points at Assets under the temporary folder, and Tables sits beside it.
                EngineHost.DataPath = Path.Combine(data, "Assets");
                int mark = TestSetup.Mark();

                Language missing = ScriptableObject.CreateInstance<Language>();
                missing.Load();
                // With no Language file, isExist is false, data is empty and a message is logged.
                Assert.False(missing.isExist);
                Assert.Empty(missing.data);

                LevelUpData levels = ScriptableObject.CreateInstance<LevelUpData>();
                levels.Load();
                // The bad cell becomes 0 and its row is kept, giving 0 and 30. No
                // levelup_duplicate.csv file is written.
                Assert.Equal(new[] { 0, 30 }, levels.data.Select(l => l.exp).ToArray());
                Assert.False(File.Exists(Path.Combine(data, "Tables", "levelup_duplicate.csv")));

                var log = TestSetup.Since(mark);
                Assert.Contains(log, l => l.Contains("don't have Language"));
                Assert.Contains(log, l => l.Contains("can not parse int field,name is exp"));
            }
            finally
            {
                // The real data path is restored for later tests.
                EngineHost.DataPath = old;
            }
        }
    }
}
