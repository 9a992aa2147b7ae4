using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What Resources.Load finds in the project: the table assets, made as the editor makes them
    /// (the table's own Load() reads Tables/), the game config with its defaults, the prefabs, and
    /// a blank placeholder for art that isn't here.
    /// </summary>
    public static partial class Assets
    {
        public static void Register()
        {
            Table<Dungeon>("Dungeon", t => t.Load());
            Table<DungeonMapElementData>("DungeonMapElementData", t => t.Load());
            Table<WeaponData>("WeaponData", t => t.Load());
            Table<EnemyAttributeData>("EnemyAttributeData", t => t.Load());
            Table<LevelUpData>("LevelUpData", t => t.Load());
            Table<SkillData>("SkillData", t => t.Load());
            Table<ShopData>("ShopData", t => t.Load());
            Table<EnemySourceData>("EnemySourceData", t => t.Load());
            Table<Language>("Language", t => t.Load());
            EngineHost.RegisterResource("GameConfig/GameData", GameConfig);
            RegisterPrefabs();
            EngineHost.RegisterResourceFallback(Placeholder);
        }

        /// <summary>GameData with its defaults and what the inspector sets: the guide dialog texts.</summary>
        private static UnityEngine.Object GameConfig()
        {
            GameData config = ScriptableObject.CreateInstance<GameData>();
            config.name = "GameData";
            config.isOpenDebug = GameHost.DebugSettings;
            config.greetingCardGuideLanguageIDs = new List<int> { 186, 187, 188, 189, 190, 191 };
            return config;
        }

        private static void Table<T>(string name, Action<T> load) where T : ScriptableObject
        {
            EngineHost.RegisterResource("TableDatas/" + name, () =>
            {
                T table = ScriptableObject.CreateInstance<T>();
                table.name = name;
                load(table);
                return table;
            });
        }

        /// <summary>Blank art: a material, texture or sound named after its path, or an empty prefab.</summary>
        private static UnityEngine.Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            UnityEngine.Object asset;
            if (type == typeof(Material))
            {
                asset = new Material(Shader.Find("Standard"));
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D(1, 1);
            }
            else
            {
                asset = new GameObject(name);
            }
            asset.name = name;
            return asset;
        }

        static partial void RegisterPrefabs();
    }
}
