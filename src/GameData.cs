/*
 * Holds tuning values as a ScriptableObject asset edited in the Unity inspector, not read from a
 * CSV table. The fields cover player start stats, the flying stamina meter, the star drop chance
 * and stage clear bonuses. They also cover the default weapon, camera shake, revival cost, a debug
 * dungeon choice, dialogue id lists, the default language and purchase tiers for iOS and Android.
 * No logic runs here; the field initializers are only the defaults for a newly created asset.
 */
using UnityEngine;

public class GameData : ScriptableObject
{
    public int playerExp;   //经验值

    #region Debug
    public bool isOpenDebug;
    #endregion


    #region 初始属性
    [Header("初始属性")]
    public int maxHp = 10;      //生命上限
    /// <summary>
    /// hp and maxHp both start at 10, and nothing here keeps hp at or below maxHp.
    /// </summary>
    public int hp = 10;         //当前生命
    #endregion


    #region SpawnStar

    [Header("杀怪星星爆率")]
    public float spawnStarProbability = 30f;

    #endregion


    #region Stamina

    [Header("飞行耐力上限")]
    public float flyStamina = 10;     //飞行体力上限

    [Header("当前耐力")]
    public float curFlyStamina = 10;
    [Header("耐力消耗速度")] 
    public float staminaUsagePerSecond = 1;     //耐力消耗速度
    [Header("耐力恢复速度")] 
    public float staminaRecoveryPerSecond = 1;  //耐力恢复速度
    #endregion


    public int playerLv = 1;                //玩家默认等级

    #region 过关属性加成

    [Header("过关选择属性")]
    public int addHp = 1;                   //角色过关后给角色增加的生命值
    public float addStarProbability = 10;   //角色过关后角色增加的星星出现概率
    public float addStamina = 1.0f;         //角色过关后飞行上限增加的数量
    #endregion



    #region 默认枪的ID

    [Header("默认枪的ID")]
    public int initWeaponID = 1;                  //默认枪的ID

    [Header("默认枪的弹药量系数")]
    public float InitWeaponBulletFactor = 0.8f;

    #endregion



    #region CameraShake

    [Header("角色被怪物攻击时相机震动")]
    public Vector3 positionInfleunce = new Vector3(0.25f, 0.25f, 0.25f);
    public Vector3 rotationInfleunce = new Vector3(1f, 1f, 1f);
    public float magnitude = 1;
    public float roughness = 1;
    public float fadeIn = .1f;
    public float fadeOut = 2;

    #endregion


    #region ResumeGame

    [Header("复活消耗金币")] 
    public int recoveryGold = 50;//复活需要消耗的金币

    [Header("复活次数")] 
    public int recoveryCount = 1;//复活次数

    #endregion

    #region Debug

    [Header("调试关卡")]
    public int curDungeonID = 1;                             //当前地图ID

    #endregion

    #region rookie guide

    [Header("新手引导胜利时的对话内容的Language表的id")]
    public System.Collections.Generic.List<int> rookieGuideWinContents = new System.Collections.Generic.List<int>();

    #endregion

    #region 贺卡互动

    [Header("贺卡结束时的对话内容的Language表的id")]
    public System.Collections.Generic.List<int> greetingCardGuideLanguageIDs = new System.Collections.Generic.List<int>();

    #endregion

    #region 语言
    /// <summary>
    /// Chinese is the default for a new asset; the Language table holds a china and an english
    /// column.
    /// </summary>
    [Header("默认语言")] public SystemLanguage defaultLanguage = SystemLanguage.Chinese;
    #endregion

    #region 付费
    /// <summary>
    /// The iOS tiers are four separate fields paired by their number suffix. The Android tiers hold
    /// the same four values as two parallel arrays, where index 2 pairs 2500 gold with price 18.
    /// </summary>
    [Header("ios RMB充值兑换金币的个数")] 
    public int RMB_1 = 100;
    public int RMB_6 = 800;
    public int RMB_18 = 2500;
    public int RMB_30 = 5000;

    [Header("ios 金币价格")] 
    public int good_1 = 1;
    public int good_6 = 6;
    public int good_18 = 18;
    public int good_30 = 30;


    [Header("android RMB充值兑换金币的个数")] 
    public int[] RMB_Gold = new[] {100, 800, 2500, 5000};
   
    [Header("android 金币价格")] 
    public int[] goldPrice = new[] {1, 6, 18, 30};
    
    #endregion
}
