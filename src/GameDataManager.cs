using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家存档数据：生命、耐力、金币、经验等级、关卡与新手引导进度、复活、最佳记录、道具和武器。
/// The player's saved state. Starting values come from GameData (TableDataManager must be
/// initialised first); every value is loaded from PlayerPrefs when the manager is made and written
/// to PlayerPrefs, each under its own key, when it is set. PlayerPrefs.Save is left to the callers.
/// InitData resets the data of a run and keeps progress, coins, records and shown item tips.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    /// <summary>
    /// 安卓支付的账单。The bill handed to the Android pay call (kept for the current payment only).
    /// </summary>
    public class BillInfo
    {
        public int id;
        public string name;
        public string des;
        public string price;

        public BillInfo(int id, string name, string des, string price)
        {
            this.id = id;
            this.name = name;
            this.des = des;
            this.price = price;
        }
    }

    /// <summary>
    /// 已经提示过的道具。Items whose first-gain tip has been shown; saved by ModifyGainItemInfo.
    /// </summary>
    public class GainItemInfo
    {
        public List<HLItemController.HLItemID> alreadyUseItem = new List<HLItemController.HLItemID>();
    }

    /// <summary>
    /// 道具栏数量，栏位从0开始。Number of item slots; itemSlotDict keys are 0..2.
    /// </summary>
    private const int ItemSlotCount = 3;

    /// <summary>
    /// 新手引导关卡数（RookieGuide_1..3）；进度为4时表示全部通过。
    /// Number of rookie guides; CurRookieGuideProgress 4 means all are passed.
    /// </summary>
    private const int RookieGuideCount = 3;

    private const string HpKey = "Hp";
    private const string MaxHpKey = "MaxHp";
    private const string FlyStaminaKey = "FlyStamina";
    private const string PlayerCoinKey = "PlayerCoin";
    private const string ExpKey = "Exp";
    private const string LvKey = "Lv";
    private const string LvupCountKey = "lvupCount";
    private const string CurPlayerProgressKey = "CurPlayerProgress";
    private const string LastStageKey = "LastStage";
    private const string MaxPlayerProgressKey = "MaxPlayerProgress";
    private const string CurRookieGuideProgressKey = "CurRookieGuideProgress";
    private const string PlayerRecoveryCountKey = "PlayerRecoveryCount";
    private const string BestStarKey = "BestStar";
    private const string BestGoldKey = "BestGold";
    private const string ItemDictKey = "itemDict";
    private const string ItemSlotDictKey = "itemSlotDict";
    private const string AmmoCountKey = "AmmoCount";
    private const string CurWeaponIdKey = "CurWeaponId";
    private const string InitWeaponBulletNumsKey = "InitWeaponBulletNums";
    private const string SecWeaponIdKey = "SecWeaponId";
    private const string SecWeaponBulletCntKey = "SecWeaponBulletCnt";
    private const string SecWeaponIconKey = "SecWeaponIcon";
    private const string AlreadyUseItemKey = "AlreadyUseItem";
    private const string ChargeIdKey = "ChargeId";

    /// <summary>
    /// 生命或生命上限改变时触发。Raised when Hp or MaxHp is set.
    /// </summary>
    public Action HPChangeDelegate;

    /// <summary>
    /// 金币改变时触发。Raised when PlayerCoin is set.
    /// </summary>
    public Action playerCoinDelegate;

    /// <summary>
    /// 升级时触发，每升一级一次。Raised once for every level gained in AddExp.
    /// </summary>
    public Action LvUpDelegate;

    /// <summary>
    /// 当前安卓账单，未支付时为null。The pending Android bill, or null.
    /// </summary>
    public BillInfo billInfo;

    private int hp;
    private int maxHp;
    private float flyStamina;
    private int playerCoin;
    private int exp;
    private int lv;
    private int lvup;
    private int curPlayerProgress;
    private int lastStage;
    private int maxPlayerProgress;
    private int curRookieGuideProgress;
    private int playerRecoveryCount;
    private int bestStar;
    private int bestGold;
    private Dictionary<HLItemController.HLItemID, int> items;
    private Dictionary<int, HLItemController.HLItemID> itemSlots;
    private int ammoCount;
    private int curWeaponId;
    private int initWeaponBulletNums;
    private HLCharBigDaddy.SecondWeaponData secWeapon;
    private GainItemInfo gainItemInfo = new GainItemInfo();
    private int chargeId;

    public GameDataManager()
    {
        GameData config = GetConfig();
        hp = PlayerPrefs.GetInt(HpKey, config != null ? config.hp : 0);
        maxHp = PlayerPrefs.GetInt(MaxHpKey, config != null ? config.maxHp : 0);
        flyStamina = PlayerPrefs.GetFloat(FlyStaminaKey, config != null ? config.flyStamina : 0f);
        playerCoin = PlayerPrefs.GetInt(PlayerCoinKey, 0);
        exp = PlayerPrefs.GetInt(ExpKey, config != null ? config.playerExp : 0);
        lv = PlayerPrefs.GetInt(LvKey, config != null ? config.playerLv : 1);
        lvup = PlayerPrefs.GetInt(LvupCountKey, 0);
        curPlayerProgress = PlayerPrefs.GetInt(CurPlayerProgressKey, 1);
        lastStage = PlayerPrefs.GetInt(LastStageKey, 0);
        maxPlayerProgress = PlayerPrefs.GetInt(MaxPlayerProgressKey, 1);
        curRookieGuideProgress = PlayerPrefs.GetInt(CurRookieGuideProgressKey, 1);
        playerRecoveryCount = PlayerPrefs.GetInt(PlayerRecoveryCountKey, 0);
        bestStar = PlayerPrefs.GetInt(BestStarKey, 0);
        bestGold = PlayerPrefs.GetInt(BestGoldKey, 0);
        ammoCount = PlayerPrefs.GetInt(AmmoCountKey, 0);
        curWeaponId = PlayerPrefs.GetInt(CurWeaponIdKey, 0);
        initWeaponBulletNums = PlayerPrefs.GetInt(InitWeaponBulletNumsKey, 0);
        secWeapon = new HLCharBigDaddy.SecondWeaponData(
            PlayerPrefs.GetInt(SecWeaponIdKey, 0),
            PlayerPrefs.GetInt(SecWeaponBulletCntKey, 0),
            PlayerPrefs.GetString(SecWeaponIconKey, string.Empty));
        chargeId = PlayerPrefs.GetInt(ChargeIdKey, 0);

        items = new Dictionary<HLItemController.HLItemID, int>();
        foreach (int[] pair in LoadPairs(ItemDictKey))
        {
            items[(HLItemController.HLItemID)pair[0]] = pair[1];
        }

        itemSlots = EmptyItemSlots();
        foreach (int[] pair in LoadPairs(ItemSlotDictKey))
        {
            itemSlots[pair[0]] = (HLItemController.HLItemID)pair[1];
        }

        foreach (string part in PlayerPrefs.GetString(AlreadyUseItemKey, string.Empty).Split(';'))
        {
            int id;
            if (int.TryParse(part, out id))
            {
                gainItemInfo.alreadyUseItem.Add((HLItemController.HLItemID)id);
            }
        }
    }

    #region 生命与耐力 Health and stamina

    public int Hp
    {
        get { return hp; }
        set
        {
            hp = value;
            PlayerPrefs.SetInt(HpKey, value);
            if (HPChangeDelegate != null)
            {
                HPChangeDelegate();
            }
        }
    }

    public int MaxHp
    {
        get { return maxHp; }
        set
        {
            maxHp = value;
            PlayerPrefs.SetInt(MaxHpKey, value);
            if (HPChangeDelegate != null)
            {
                HPChangeDelegate();
            }
        }
    }

    /// <summary>
    /// 飞行耐力上限。The girl's maximum flying stamina.
    /// </summary>
    public float FlyStamina
    {
        get { return flyStamina; }
        set
        {
            flyStamina = value;
            PlayerPrefs.SetFloat(FlyStaminaKey, value);
        }
    }

    #endregion

    #region 金币 Coins

    public int PlayerCoin
    {
        get { return playerCoin; }
        set
        {
            playerCoin = value;
            PlayerPrefs.SetInt(PlayerCoinKey, value);
            if (playerCoinDelegate != null)
            {
                playerCoinDelegate();
            }
        }
    }

    #endregion

    #region 经验与等级 Experience and level

    /// <summary>
    /// 当前等级已积累的经验。Experience gathered towards the next level.
    /// </summary>
    public int Exp
    {
        get { return exp; }
    }

    /// <summary>
    /// 等级，从1开始；LevelUpData.data[Lv-1].exp 是升到下一级所需经验。
    /// 1-based level; LevelUpData.data[Lv-1].exp is the experience that level needs to go up.
    /// </summary>
    public int Lv
    {
        get { return lv; }
    }

    /// <summary>
    /// 还没有选择技能的升级次数。Level-ups whose skill has not been chosen yet.
    /// </summary>
    public int lvupCount
    {
        get { return lvup; }
        set
        {
            lvup = value;
            PlayerPrefs.SetInt(LvupCountKey, value);
        }
    }

    /// <summary>
    /// 增加经验，够了就升级（可以连升几级）。最高等级是 LevelUpData 的行数。
    /// Adds experience and levels up, several times if it is enough; each level-up takes its
    /// experience off, counts in lvupCount and raises LvUpDelegate. The highest level is the
    /// number of LevelUpData rows.
    /// </summary>
    public void AddExp(int value)
    {
        exp += value;
        LevelUpData levelUp = Singleton<TableDataManager>.Instance.GetLevelUpData;
        int levels = 0;
        if (levelUp != null)
        {
            while (lv >= 1 && lv < levelUp.data.Count && exp >= levelUp.data[lv - 1].exp)
            {
                exp -= levelUp.data[lv - 1].exp;
                lv++;
                levels++;
            }
        }
        else
        {
            Debug.LogError("GameDataManager: LevelUpData is not loaded");
        }

        PlayerPrefs.SetInt(ExpKey, exp);
        PlayerPrefs.SetInt(LvKey, lv);
        lvupCount += levels;
        for (int i = 0; i < levels; i++)
        {
            if (LvUpDelegate != null)
            {
                LvUpDelegate();
            }
        }
    }

    #endregion

    #region 进度 Progress

    /// <summary>
    /// 当前地下城（关卡）id，从1开始。The current dungeon id, 1-based.
    /// </summary>
    public int CurPlayerProgress
    {
        get { return curPlayerProgress; }
        set
        {
            curPlayerProgress = value;
            PlayerPrefs.SetInt(CurPlayerProgressKey, value);
        }
    }

    /// <summary>
    /// 到达过的最远关卡（0表示还没有）。The furthest dungeon reached; 0 before any.
    /// </summary>
    public int LastStage
    {
        get { return lastStage; }
        set
        {
            lastStage = value;
            PlayerPrefs.SetInt(LastStageKey, value);
        }
    }

    public int MaxPlayerProgress
    {
        get { return maxPlayerProgress; }
        set
        {
            maxPlayerProgress = value;
            PlayerPrefs.SetInt(MaxPlayerProgressKey, value);
        }
    }

    /// <summary>
    /// 新手引导进度：1..3 为下一个要玩的引导关，4 表示全部通过。
    /// Rookie guide progress: 1..3 is the guide to play next, 4 means all are passed.
    /// </summary>
    public int CurRookieGuideProgress
    {
        get { return curRookieGuideProgress; }
        set
        {
            curRookieGuideProgress = value;
            PlayerPrefs.SetInt(CurRookieGuideProgressKey, value);
        }
    }

    public int AllRookieGuideProgress
    {
        get { return RookieGuideCount; }
    }

    public bool HasPassAllRookieGuides
    {
        get { return curRookieGuideProgress > RookieGuideCount; }
    }

    /// <summary>
    /// 重置一局的数据：生命、耐力、经验等级、道具、弹药、武器和复活次数。关卡进度、金币、最佳记录和
    /// 道具提示保持不变（进度由调用者自己设置）。
    /// Resets the data of a run (HP, stamina, experience and level, items, ammo, weapons, revivals)
    /// to the starting values; progress, coins, records and shown item tips stay as they are.
    /// </summary>
    public void InitData()
    {
        GameData config = GetConfig();
        MaxHp = config != null ? config.maxHp : 0;
        Hp = config != null ? config.hp : 0;
        FlyStamina = config != null ? config.flyStamina : 0f;

        exp = config != null ? config.playerExp : 0;
        lv = config != null ? config.playerLv : 1;
        PlayerPrefs.SetInt(ExpKey, exp);
        PlayerPrefs.SetInt(LvKey, lv);
        lvupCount = 0;

        // The starting ammo, as HLCharBigDaddy seeds it the first time: the first gun's bullet
        // limit times InitWeaponBulletFactor.
        int ammo = (int)(InitWeaponBulletNums * (config != null ? config.InitWeaponBulletFactor : 0f));
        Dictionary<HLItemController.HLItemID, int> startItems = new Dictionary<HLItemController.HLItemID, int>();
        startItems[HLItemController.HLItemID.AmmoSphere] = ammo;
        itemDict = startItems;
        itemSlotDict = EmptyItemSlots();
        AmmoCount = ammo;

        CurWeaponId = 0;
        SecWeapon = new HLCharBigDaddy.SecondWeaponData(0, 0, string.Empty);
        PlayerRecoveryCount = 0;
    }

    #endregion

    #region 复活 Revival

    /// <summary>
    /// 本局已复活的次数。Revivals used in this run.
    /// </summary>
    public int PlayerRecoveryCount
    {
        get { return playerRecoveryCount; }
        set
        {
            playerRecoveryCount = value;
            PlayerPrefs.SetInt(PlayerRecoveryCountKey, value);
        }
    }

    /// <summary>
    /// 还能复活：本局复活次数少于 GameData.recoveryCount。
    /// True while fewer revivals than GameData.recoveryCount were used in this run.
    /// </summary>
    public bool CanRecovery
    {
        get
        {
            GameData config = GetConfig();
            return config != null && playerRecoveryCount < config.recoveryCount;
        }
    }

    /// <summary>
    /// 复活消耗的金币（GameData.recoveryGold）。The coins a revival costs.
    /// </summary>
    public int PlayerRecoveryGold
    {
        get
        {
            GameData config = GetConfig();
            return config != null ? config.recoveryGold : 0;
        }
    }

    #endregion

    #region 记录 Records

    public int BestStar
    {
        get { return bestStar; }
        set
        {
            bestStar = value;
            PlayerPrefs.SetInt(BestStarKey, value);
        }
    }

    public int BestGold
    {
        get { return bestGold; }
        set
        {
            bestGold = value;
            PlayerPrefs.SetInt(BestGoldKey, value);
        }
    }

    /// <summary>
    /// 杀怪掉星星的概率（百分比，GameData.spawnStarProbability）。
    /// The chance in percent that a killed enemy drops an energy sphere.
    /// </summary>
    public float SpawnStarProbability
    {
        get
        {
            GameData config = GetConfig();
            return config != null ? config.spawnStarProbability : 0f;
        }
    }

    #endregion

    #region 道具与武器 Items and weapons

    /// <summary>
    /// 道具数量。Item counts; characters edit this dictionary in place and assign it back.
    /// </summary>
    public Dictionary<HLItemController.HLItemID, int> itemDict
    {
        get { return items; }
        set
        {
            items = value ?? new Dictionary<HLItemController.HLItemID, int>();
            List<int[]> pairs = new List<int[]>();
            foreach (KeyValuePair<HLItemController.HLItemID, int> pair in items)
            {
                pairs.Add(new int[] { (int)pair.Key, pair.Value });
            }
            SavePairs(ItemDictKey, pairs);
        }
    }

    /// <summary>
    /// 道具栏：栏位（从0开始）到道具，None 表示空栏。Slot (0-based) to item; None is an empty slot.
    /// </summary>
    public Dictionary<int, HLItemController.HLItemID> itemSlotDict
    {
        get { return itemSlots; }
        set
        {
            itemSlots = value ?? EmptyItemSlots();
            List<int[]> pairs = new List<int[]>();
            foreach (KeyValuePair<int, HLItemController.HLItemID> pair in itemSlots)
            {
                pairs.Add(new int[] { pair.Key, (int)pair.Value });
            }
            SavePairs(ItemSlotDictKey, pairs);
        }
    }

    public int AmmoCount
    {
        get { return ammoCount; }
        set
        {
            ammoCount = value;
            PlayerPrefs.SetInt(AmmoCountKey, value);
        }
    }

    /// <summary>
    /// 当前武器id，0表示没有保存（用 GameData.initWeaponID）。0 means none saved.
    /// </summary>
    public int CurWeaponId
    {
        get { return curWeaponId; }
        set
        {
            curWeaponId = value;
            PlayerPrefs.SetInt(CurWeaponIdKey, value);
        }
    }

    /// <summary>
    /// 初始武器的弹夹上限，起始弹药 = 它乘以 GameData.InitWeaponBulletFactor。
    /// The first gun's bullet limit; the starting ammo is it times GameData.InitWeaponBulletFactor.
    /// </summary>
    public int InitWeaponBulletNums
    {
        get { return initWeaponBulletNums; }
        set
        {
            initWeaponBulletNums = value;
            PlayerPrefs.SetInt(InitWeaponBulletNumsKey, value);
        }
    }

    /// <summary>
    /// 备用武器，id 为0表示没有。The spare gun; id 0 means none.
    /// </summary>
    public HLCharBigDaddy.SecondWeaponData SecWeapon
    {
        get { return secWeapon; }
        set
        {
            secWeapon = value;
            PlayerPrefs.SetInt(SecWeaponIdKey, value.id);
            PlayerPrefs.SetInt(SecWeaponBulletCntKey, value.bulletCnt);
            PlayerPrefs.SetString(SecWeaponIconKey, value.icon ?? string.Empty);
        }
    }

    public GainItemInfo GainItemInfoRead
    {
        get { return gainItemInfo; }
    }

    /// <summary>
    /// 保存已提示过的道具列表（调用者改完 GainItemInfoRead 后调用）。
    /// Saves GainItemInfoRead.alreadyUseItem after a caller changed it.
    /// </summary>
    public void ModifyGainItemInfo()
    {
        if (gainItemInfo.alreadyUseItem == null)
        {
            gainItemInfo.alreadyUseItem = new List<HLItemController.HLItemID>();
        }
        List<string> parts = new List<string>();
        foreach (HLItemController.HLItemID id in gainItemInfo.alreadyUseItem)
        {
            parts.Add(((int)id).ToString());
        }
        PlayerPrefs.SetString(AlreadyUseItemKey, string.Join(";", parts.ToArray()));
    }

    #endregion

    #region 安卓支付 Android billing

    /// <summary>
    /// 正在支付的金币包（1..4），0表示没有。The gold pack being paid for (1..4); 0 means none.
    /// </summary>
    public int ChargeId
    {
        get { return chargeId; }
        set
        {
            chargeId = value;
            PlayerPrefs.SetInt(ChargeIdKey, value);
        }
    }

    #endregion

    private static GameData GetConfig()
    {
        GameData config = Singleton<TableDataManager>.Instance.GetGameData;
        if (config == null)
        {
            Debug.LogError("GameDataManager: GameData is not loaded (TableDataManager.Init must run first)");
        }
        return config;
    }

    private static Dictionary<int, HLItemController.HLItemID> EmptyItemSlots()
    {
        Dictionary<int, HLItemController.HLItemID> slots = new Dictionary<int, HLItemController.HLItemID>();
        for (int i = 0; i < ItemSlotCount; i++)
        {
            slots[i] = HLItemController.HLItemID.None;
        }
        return slots;
    }

    /// <summary>
    /// 保存为 "a:b;c:d"。Saves int pairs as "a:b;c:d".
    /// </summary>
    private static void SavePairs(string key, List<int[]> pairs)
    {
        List<string> parts = new List<string>();
        foreach (int[] pair in pairs)
        {
            parts.Add(pair[0] + ":" + pair[1]);
        }
        PlayerPrefs.SetString(key, string.Join(";", parts.ToArray()));
    }

    private static List<int[]> LoadPairs(string key)
    {
        List<int[]> pairs = new List<int[]>();
        foreach (string part in PlayerPrefs.GetString(key, string.Empty).Split(';'))
        {
            string[] values = part.Split(':');
            int first;
            int second;
            if (values.Length == 2 && int.TryParse(values[0], out first) && int.TryParse(values[1], out second))
            {
                pairs.Add(new int[] { first, second });
            }
        }
        return pairs;
    }
}
