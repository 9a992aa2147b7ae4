/*
 * Loads every data table asset from Resources once in Init and hands them out through read-only
 * properties. Other managers depend on Init having run first; for example, SkillDataManager.Init
 * reads the skill table. Each property returns null before Init, and also when Resources.Load
 * finds no asset of that type at the path.
 */
using UnityEngine;

/// <summary>
/// 数据读取数据管理
/// </summary>
public class TableDataManager : Singleton<TableDataManager>
{
    /// <summary>
    /// 各个数据表
    /// </summary>
    private Dungeon dungeon;
    private DungeonMapElementData dungeonMapElementData;
    private WeaponData weapon;
    private GameData gameData;
    private EnemyAttributeData enemyAttribute;
    private LevelUpData levelUp;
    private SkillData skillData;
    private ShopData shopData;
    private EnemySourceData enemySourceData;
    private Language language;
    /// <summary>
    /// Folder prefix under a Resources directory, used for every table except the game config.
    /// </summary>
    private string path = "TableDatas/";

    //初始化数据到各个数据对象
    public void Init()
    {
        // No table depends on another here, so each load call stands on its own.
        dungeon = Resources.Load<Dungeon>(path + "Dungeon");
        dungeonMapElementData = Resources.Load<DungeonMapElementData>(path + "DungeonMapElementData");
        weapon = Resources.Load<WeaponData>(path + "WeaponData");
        // The game config lives under GameConfig/ instead of the shared prefix.
        gameData = Resources.Load<GameData>("GameConfig/GameData");
        enemyAttribute = Resources.Load<EnemyAttributeData>(path + "EnemyAttributeData");
        levelUp = Resources.Load<LevelUpData>(path + "LevelUpData");
        skillData = Resources.Load<SkillData>(path + "SkillData");
        shopData = Resources.Load<ShopData>(path + "ShopData");
        enemySourceData = Resources.Load<EnemySourceData>(path + "EnemySourceData");
        language = Resources.Load<Language>(path + "Language");
    }

    /// <summary>
    /// 获取地下城数据
    /// </summary>
    public Dungeon GetDungeon
    {
        // Nothing reloads the tables after Init, so every caller gets the same loaded objects.
        get { return dungeon; }
    }

    public DungeonMapElementData GetDungeonMapElementData
    {
        get { return dungeonMapElementData; }
    }

    /// <summary>
    /// 获取武器数据
    /// </summary>
    public WeaponData GetWeaponData
    {
        get { return weapon; }
    }
    /// <summary>
    /// 获取游戏数据
    /// </summary>
    public GameData GetGameData
    {
        get { return gameData; }
    }

    /// <summary>
    /// 获取敌人属性
    /// </summary>
    public EnemyAttributeData GetEnemyAttribute
    {
        get { return enemyAttribute; }
    }

    public LevelUpData GetLevelUpData
    {
        get { return levelUp; }
    }

    public SkillData GetSkillData
    {
        get { return skillData; }
    }

    public ShopData GetShopData
    {
        get { return shopData; }
    }

    public EnemySourceData GetEnemySourceData 
    { 
        get { return enemySourceData; }
    }

    public Language GetLanguageData
    {
        get { return language; }
    }
}
