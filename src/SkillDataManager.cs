/*
 * Holds the skill table and applies its effects. Init sorts the rows into common, girl, man and
 * equipment pools and binds each of the first 51 rows to a matching Skill_n method, so skill id n
 * reaches row n-1. SetSkillById runs that method, which either changes stats in GameDataManager at
 * once or sets a flag. Gameplay code then asks the Trigger and Equip methods, which read the flags
 * and the row's param_1 and param_2 to return chances, multipliers or amounts. GetCommSkill,
 * GetGirlSkill and GetManSkill draw random offers from the pools, and the Remove methods shrink
 * the pools until only the final skill is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDataManager : Singleton<SkillDataManager>
{
    /// <summary>
    /// All rows of the skill table in table order; every Skill_n method and trigger indexes it by
    /// position, so row order must match the skill ids.
    /// </summary>
    private List<SkillData.Skill> list;

    /// <summary>
    /// Draw pools for GetCommSkill, GetGirlSkill and GetManSkill; final skills are kept out of them
    /// and only offered once a pool is empty.
    /// </summary>
    public List<SkillData.Skill> commSkills = new List<SkillData.Skill>();
    public List<SkillData.Skill> girlSkills = new List<SkillData.Skill>();
    public List<SkillData.Skill> manSkills = new List<SkillData.Skill>();

    /// <summary>
    /// The row with a nonzero final_skill for each of types 1 to 3; if the table has several, the
    /// last one read wins, and it stays null if there is none.
    /// </summary>
    private SkillData.Skill finalSkill_Comm;
    private SkillData.Skill finalSkill_Girl;
    private SkillData.Skill finalSkill_Man;

    //////////////////////////////////////////////////////////////////////////
    //被动技能
    public bool dropGold = false;                           //敌人一定概率死亡掉落金币
    public bool immuneDie = false;                          //主角死亡自动触发
    public bool enemyDropGold = false;                      //敌人死亡金币袋数增加
    public bool doubAddBlood = false;                       //加血翻倍
    public bool dayRoundAddBlood = false;                   //白天回圆加血
    public bool addPickUpSpeed = false;                     //缩短拾取冷却时间
    public bool canLookJar = false;                         //可以看到宝箱
    public bool addLightRange = false;                      //主角开始时获得亮度
    public bool initOneEnergy = false;                      //开局获得一个随机道具
    public bool doubDamage = false;                         //枪械最终伤害翻倍
    public bool dontHurt = false;                           //一定概率不受伤害
    public bool recoverBullet = false;                      //拾取时一定概率回复弹药
    public bool addCarBullet = false;
    public bool addSnipBullet = false;
    public bool addShotBullet = false;
    public bool addCannonBullet = false;
    public bool addFlySpeed = false;                        //飞行速度增加
    public bool equipAddSpeed = false;                      //装备增加速度
    public bool equipLightRange = false;                    //装备增加亮度
    public bool addAllGunBullet = false;                    //增加枪械子弹上限
    public bool seckillEnemy = false;                       //小几率秒杀敌人
    public bool killEnemyRecovery = false;                  //杀死一定数量敌人回复弹药
    public bool defGunBursts = false;                       //默认枪械一定概率击杀远处敌人 

    /// <summary>
    /// Kills counted toward KillEnemyRecoveryTrigger; it advances only while killEnemyRecovery is
    /// set and goes back to 0 on each payout.
    /// </summary>
    private int killEnemyCnt;
    //装备技能
    private bool equipAddBlood1 = false;
    private bool equipAddBlood2 = false;
    private bool equipAddBlood3 = false;

    /// <summary>
    /// Equipment flags come in numbered tiers tied to consecutive rows; some triggers add up every
    /// active tier, while others stop at the first active one, as noted at each trigger.
    /// </summary>
    private bool equipAmulet1 = false;
    private bool equipAmulet2 = false;
    private bool equipAmulet3 = false;

    private bool equipRecover1 = false;
    private bool equipRecover2 = false;

    private bool equipReplenishment = false;

    private bool equipLightRange1 = false;
    private bool equipLightRange2 = false;

    private bool equipLockRange = false;

    private bool equipGunHurt1 = false;
    private bool equipGunHurt2 = false;
    private bool equipGunHurt3 = false;

    private bool equipDropGold1 = false;
    private bool equipDropGold2 = false;
    private bool equipDropGold3 = false;

    private bool equipImmune1 = false;
    private bool equipImmune2 = false;
    private bool equipImmune3 = false;

    private bool equipAddBullet1 = false;
    private bool equipAddBullet2 = false;
    private bool equipAddBullet3 = false;

    private bool equipCarryManyStar = false;

    private bool equipShootRecover = false;

    private bool equipAttractStar = false;

    //技能冷却时间记录变量
    private float lastImmuneTime1 = -9999f;
    private float lastImmuneTime2 = -9999f;
    private float lastImmuneTime3 = -9999f;
    /// <summary>
    /// Equipment rows (type 4) collected by Init; nothing in this class reads them afterwards.
    /// </summary>
    public List<SkillData.Skill> equipSkills = new List<SkillData.Skill>();

    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 加载技能数据
    /// </summary>
    public void Init()
    {
        // Reads the loaded table, so TableDataManager.Init must already have run; otherwise
        // GetSkillData is null and this line throws a NullReferenceException.
        list = Singleton<TableDataManager>.Instance.GetSkillData.data;
        for (int i = 0; i < list.Count; i++)
        {
            // Rows of types 1 to 3 go to a draw pool unless marked final, type 4 goes to
            // equipSkills, and any other type stays only in list. The pools are not cleared first,
            // so calling Init again appends every row a second time.
            if (list[i].type == 1)
            {
                if (list[i].final_skill == 0)
                    commSkills.Add(list[i]);
                else finalSkill_Comm = list[i];
            }
            else if (list[i].type == 2)
            {
                if (list[i].final_skill == 0)
                    girlSkills.Add(list[i]);
                else finalSkill_Girl = list[i];
            }
            else if (list[i].type == 3)
            {
                if (list[i].final_skill == 0)
                    manSkills.Add(list[i]);
                else finalSkill_Man = list[i];
            }
            else if (list[i].type == 4)
            {
                equipSkills.Add(list[i]);
            }
        }

        //关联技能ID与具体技能功能
        list[0].delg = Skill_1;
        // Binding is by position, not by any id field: the table needs at least 51 rows, and rows
        // past the 51st get no method here.
        list[1].delg = Skill_2;
        list[2].delg = Skill_3;
        list[3].delg = Skill_4;
        list[4].delg = Skill_5;
        list[5].delg = Skill_6;
        list[6].delg = Skill_7;
        list[7].delg = Skill_8;
        list[8].delg = Skill_9;
        list[9].delg = Skill_10;
        list[10].delg = Skill_11;
        list[11].delg = Skill_12;
        list[12].delg = Skill_13;
        list[13].delg = Skill_14;
        list[14].delg = Skill_15;
        list[15].delg = Skill_16;
        list[16].delg = Skill_17;
        list[17].delg = Skill_18;
        list[18].delg = Skill_19;
        list[19].delg = Skill_20;
        list[20].delg = Skill_21;
        list[21].delg = Skill_22;
        list[22].delg = Skill_23;
        list[23].delg = Skill_24;
        list[24].delg = Skill_25;
        list[25].delg = Skill_26;
        list[26].delg = Skill_27;
        list[27].delg = Skill_28;
        list[28].delg = Skill_29;
        list[29].delg = Skill_30;
        list[30].delg = Skill_31;
        list[31].delg = Skill_32;
        list[32].delg = Skill_33;
        list[33].delg = Skill_34;
        list[34].delg = Skill_35;
        list[35].delg = Skill_36;
        list[36].delg = Skill_37;
        list[37].delg = Skill_38;
        list[38].delg = Skill_39;
        list[39].delg = Skill_40;
        list[40].delg = Skill_41;
        list[41].delg = Skill_42;
        list[42].delg = Skill_43;
        list[43].delg = Skill_44;
        list[44].delg = Skill_45;
        list[45].delg = Skill_46;
        list[46].delg = Skill_47;
        list[47].delg = Skill_48;
        list[48].delg = Skill_49;
        list[49].delg = Skill_50;
        list[50].delg = Skill_51;
    }
    /// <summary>
    /// 初始化技能列表
    /// </summary>
    public void InitPlayerSkill()
    {
        // Clears only the public flags. The private equipment flags, killEnemyCnt and the immunity
        // timestamps keep their values, and stat changes already made by Skill_1, Skill_7 or
        // Skill_20 to Skill_22 are not reverted.
        dropGold = false;
        immuneDie = false;
        enemyDropGold = false;
        doubAddBlood = false;
        dayRoundAddBlood = false;
        addPickUpSpeed = false;
        canLookJar = false;
        addLightRange = false;
        initOneEnergy = false;
        doubDamage = false;
        dontHurt = false;
        recoverBullet = false;
        addCarBullet = false;
        addSnipBullet = false;
        addShotBullet = false;
        addCannonBullet = false;
        addFlySpeed = false;
        equipAddSpeed = false;
        equipLightRange = false;
        addAllGunBullet = false;
        seckillEnemy = false;
        killEnemyRecovery = false;
        defGunBursts = false;
    }

    /// <summary>
    /// 根据技能ID设置相关技能
    /// </summary>
    /// <param name="id"></param>
    public void SetSkillById(int id,bool active = true)
    {
        // Ids are 1-based, so id 1 runs Skill_1 on row 0. An id of 0, a negative id or one beyond
        // the row count is ignored; for example, 52 on a 51-row table does nothing.
        int index = id - 1;
        if (list.Count <= index || index < 0)
            return;
        list[index].delg(active);
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 针对具体技能进行处理   设置为public的技能才为可以调用到的技能
    /// </summary>
    public void Skill_1(bool active = true)
    {
        if (!active)
            return;
        // Passing false does nothing and cannot take back an earlier call. Each true call raises
        // MaxHp by param_1 and Hp by param_2 again, and Hp is not clamped to MaxHp.
        GameDataManager.Instance.MaxHp += list[0].param_1;
        GameDataManager.Instance.Hp += list[0].param_2;
    }
    public void Skill_2(bool active = true)
    {
        // From here on, a Skill_n method that has a flag only stores active, so passing false
        // turns the effect off. Skill_7 and Skill_20 to Skill_22 ignore active and apply their
        // change on every call.
        dropGold = active;
    }
    public void Skill_3(bool active = true)
    {
        immuneDie = active;
    }
    public void Skill_4(bool active = true)
    {
        enemyDropGold = active;
    }
    public void Skill_5(bool active = true) 
    {
        doubAddBlood = active;
    }
    public void Skill_6(bool active = true)
    {
        dayRoundAddBlood = active;
    }
    public void Skill_7(bool active = true)
    {
        // Adds param_1 to FlyStamina on each call, even when active is false.
        GameDataManager.Instance.FlyStamina += list[6].param_1;
    }
    public void Skill_8(bool active = true)
    {
        addFlySpeed = active;
    }
    public void Skill_9(bool active = true)
    {
        addPickUpSpeed = active;
    }
    public void Skill_10(bool active = true)
    {
        canLookJar = active;
    }
    public void Skill_11(bool active = true)
    {
        addLightRange = active;
    }
    public void Skill_12(bool active = true)
    {
        initOneEnergy = active;
    }
    public void Skill_13(bool active = true)
    {
        doubDamage = active;
    }
    public void Skill_14(bool active = true)
    {
        addAllGunBullet = active;
    }
    public void Skill_15(bool active = true)
    {
        seckillEnemy = active;
    }
    public void Skill_16(bool active = true)
    {
        killEnemyRecovery = active;
    }
    public void Skill_17(bool active = true)
    {
        defGunBursts = active;
    }
    public void Skill_18(bool active = true)
    {
        dontHurt = active;
    }
    public void Skill_19(bool active = true)
    {
        recoverBullet = active;
    }
    public void Skill_20(bool active = true)
    {
        // Heals param_1 and then clamps to MaxHp; for example, Hp 90, MaxHp 100 and param_1 25
        // give 115, which is cut to 100.
        GameDataManager.Instance.Hp += list[19].param_1;
        if (GameDataManager.Instance.MaxHp < GameDataManager.Instance.Hp)
        {
            GameDataManager.Instance.Hp = GameDataManager.Instance.MaxHp;
        }
    }
    public void Skill_21(bool active = true)
    {
        // Same as Skill_20, but with row 20's amount.
        GameDataManager.Instance.Hp += list[20].param_1;
        if (GameDataManager.Instance.MaxHp < GameDataManager.Instance.Hp)
        {
            GameDataManager.Instance.Hp = GameDataManager.Instance.MaxHp;
        }
    }
    public void Skill_22(bool active = true)
    {
        // Scales current ammo by param_1 percent, then caps it at the current weapon's
        // maxBulletCount. For example, 30 ammo with param_1 50 gives round(45) = 45, which is cut
        // to 40 if the weapon holds 40.
        GameDataManager.Instance.AmmoCount = (int)Mathf.Round(GameDataManager.Instance.AmmoCount * (1 + list[21].param_1 / 100f));
        // The id is 1-based, so id 1 reads data[0].
        int count = Singleton<TableDataManager>.Instance.GetWeaponData.data[GameDataManager.Instance.CurWeaponId - 1].maxBulletCount;
        if (GameDataManager.Instance.AmmoCount > count)
        {
            GameDataManager.Instance.AmmoCount = count;
        }
    }
    public void Skill_23(bool active = true)
    {
        equipLightRange = active;
    }
    public void Skill_24(bool active = true)
    {
        equipAddSpeed = active;
    }
    public void Skill_25(bool active = true)
    {
        equipAddBlood1 = active;
    }
    public void Skill_26(bool active = true)
    {
        equipAddBlood2 = active;
    }
    public void Skill_27(bool active = true)
    {
        equipAddBlood3 = active;
    }
    public void Skill_28(bool active = true)
    {
        equipAmulet1 = active;
    }
    public void Skill_29(bool active = true)
    {
        equipAmulet2 = active;
    }
    public void Skill_30(bool active = true)
    {
        equipAmulet3 = active;
    }
    public void Skill_31(bool active = true)
    {
        equipRecover1 = active;
    }
    public void Skill_32(bool active = true)
    {
        equipRecover2 = active;
    }
    public void Skill_33(bool active = true)
    {
        equipReplenishment = active;
    }
    public void Skill_34(bool active = true)
    {
        equipLightRange1 = active;
    }
    public void Skill_35(bool active = true)
    {
        equipLightRange2 = active;
    }
    public void Skill_36(bool active = true)
    {
        equipLockRange = active;
    }
    public void Skill_37(bool isActive = true)
    {
        equipGunHurt1 = isActive;
    }
    public void Skill_38(bool isActive = true)
    {
        equipGunHurt2 = isActive;
    }
    public void Skill_39(bool isActive = true)
    {
        equipGunHurt3 = isActive;
    }
    public void Skill_40(bool isActive = true)
    {
        equipDropGold1 = isActive;
    }
    public void Skill_41(bool isActive = true)
    {
        equipDropGold2 = isActive;
    }
    public void Skill_42(bool isActive = true)
    {
        equipDropGold3 = isActive;
    }
    public void Skill_43(bool isActive = true)
    {
        equipImmune1 = isActive;
    }
    public void Skill_44(bool isActive = true)
    {
        equipImmune2 = isActive;
    }
    public void Skill_45(bool isActive = true)
    {
        equipImmune3 = isActive;
    }
    public void Skill_46(bool active = true)
    {
        equipAddBullet1 = active;
    }
    public void Skill_47(bool active = true)
    {
        equipAddBullet2 = active;
    }
    public void Skill_48(bool active = true)
    {
        equipAddBullet3 = active;
    }
    public void Skill_49(bool isActive = true)
    {
        equipCarryManyStar = isActive;
    }
    public void Skill_50(bool isActive = true)
    {
        equipShootRecover = isActive;
    }
    public void Skill_51(bool isActive = true)
    {
        equipAttractStar = isActive;
    }
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 掉落金币技能触发
    /// </summary>
    public int DropGoldTrigger()
    {
        if (dropGold)
        {
            // Random.Range with int arguments returns 0 to 99, and the test is <=. So param_1 of
            // 10 matches 0 to 10, which is 11 of 100 values, and param_1 of 99 or more always pays
            // param_2.
            int rand = Random.Range(0, 100);
            if (rand <= list[1].param_1)
            {
                return list[1].param_2;
            }
        }
        return 0;
    }

    /// <summary>
    /// 免死技能触发
    /// </summary>
    public void ImmuneDieTrigger()
    {
        // Clears the flag first, so the revive works once until the skill is granted again. Hp is
        // then set to param_1 percent of MaxHp (for example, MaxHp 120 and param_1 30 give 36),
        // and an AmmoSphere item is granted with param_2 passed as its second argument.
        immuneDie = false;
        GameDataManager.Instance.Hp = (int)Mathf.Round((float)GameDataManager.Instance.MaxHp * (float)list[2].param_1 / 100f);
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().GainItem(HLItemController.HLItemID.AmmoSphere, list[2].param_2, 1, 1);
    }

    /// <summary>
    /// 敌人死亡掉落金币技能触发
    /// </summary>
    /// <returns></returns>
    public int EnemyDropGoldTrigger()
    {
        if (enemyDropGold)
        {
            // Same roll as DropGoldTrigger: 0 to 99 against <= param_1, so the chance is param_1 +
            // 1 percent.
            int rand = Random.Range(0, 100);
            Debug.Log("rand is " + rand + " percent is " + list[3].param_1);
            if (rand <= list[3].param_1)
            {
                return list[3].param_2;
            }
        }
        return 0;
    }

    /// <summary>
    /// 加血翻倍技能
    /// </summary>
    /// <param name="blood"></param>
    public void DoubleAddBloodTrigger(int blood)
    {
        if (!doubAddBlood)
            return;
        // Only the extra part is healed: blood times (param_1 - 1). For example, blood 10 with
        // param_1 2 heals 10 more, so the total matches param_1 times blood when the base heal is
        // applied too. A param_1 of 1 adds nothing.
        int realBlood = blood * (list[4].param_1 - 1);
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().Heal(realBlood);
    }

    /// <summary>
    /// 白天回圆加血
    /// </summary>
    public void DayRoundAddBloodTrigger()
    {
        if (!dayRoundAddBlood)
            return;
        // Heals a fixed param_1 amount, whatever the current Hp is.
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().Heal(list[5].param_1);
    }

    /// <summary>
    /// 飞行速度按比例增加技能
    /// </summary>
    public float AddFlySpeedTrigger()
    {
        // Returns the controller's FlySpeed unchanged when off, or raised by param_1 percent when
        // on; for example, 5 with param_1 20 gives 6. The stored FlySpeed itself is not changed.
        if (!addFlySpeed)
            return HLSingleton<HLGameController>.Instance.FlySpeed;
        return HLSingleton<HLGameController>.Instance.FlySpeed * (1 + list[7].param_1 / 100f);
    }

    /// <summary>
    /// 增加拾取速度技能
    /// </summary>
    public int AddPickUpSpeedTrigger()
    {
        // The addPickUpSpeed flag is not checked here; the table value is returned negated, so
        // param_1 of 3 gives -3.
        return -list[8].param_1;
    }

    /// <summary>
    /// 增加主角亮度
    /// </summary>
    public void AddLightRangeTrigger(GameObject girlShadow)
    {
        if (!addLightRange)
            return;
        HLCharShadow charShadow = girlShadow.GetComponent<HLCharShadow>();
        // Both angle bounds rise by the same param_1, and every call adds again, so running this
        // twice on one shadow doubles the increase.
        charShadow.minLightAngle += list[10].param_1;
        charShadow.maxLightAngle += list[10].param_1;
    }

    /// <summary>
    /// 增加主角亮度(装备)
    /// </summary>
    public void EquipLightRangeTrigger(GameObject girlShadow)
    {
        if (!equipLightRange)
            return;
        // Same as AddLightRangeTrigger, but with row 22 and the equipLightRange flag; the two can
        // stack on one shadow.
        HLCharShadow charShadow = girlShadow.GetComponent<HLCharShadow>();
        charShadow.minLightAngle += list[22].param_1;
        charShadow.maxLightAngle += list[22].param_1;
    }

    /// <summary>
    /// 初始道具一个技能
    /// </summary>
    public void InitOneItemTrigger()
    {
        if (!initOneEnergy)
            return;
        // Random.Range with ints excludes the upper bound, so index runs from 0 to Count - 1 over
        // useableItems; the new item is placed at GameStartBlock's position.
        int index = Random.Range(0, HLSingleton<HLPrefabController>.Instance.useableItems.Count);
        GameObject go = GameObject.Instantiate(HLSingleton<HLPrefabController>.Instance.useableItems[index]);
        go.transform.position = HLSingleton<HLMapController>.Instance.GameStartBlock.transform.position;
    }

    /// <summary>
    /// 枪械伤害翻倍
    /// </summary>
    public float DoubleDamageTrigger()
    {
        if (!doubDamage)
            return 1f;
        // Returns a multiplier rather than a bonus: 1 when off, otherwise 1 + param_1/100, so
        // param_1 100 gives 2 for doubled damage.
        return (1 + list[12].param_1 / 100f);
    }

    /// <summary>
    /// 一定概率不受伤害
    /// </summary>
    public bool DontHurtTrigger()
    {
        if (!dontHurt)
            return false;
        // Returns true when the roll is at or below param_1, and returns false at once when the
        // skill is off.
        int rand = HLUtil.Random(0, 100);
        if (rand <= list[17].param_1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    ///  拾取时一定概率回复弹药
    /// </summary>
    public void RecoverBulletTrigger()
    {
        if (!recoverBullet)
            return;
        int rand = HLUtil.Random(0, 100);
        if (rand <= list[18].param_1)
        {
            // The refill uses the same AmmoSphere grant as ImmuneDieTrigger, with param_2 taken
            // from row 18.
            HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().GainItem(HLItemController.HLItemID.AmmoSphere, list[18].param_2, 1, 1);
        }
    }

    /// <summary>
    /// 装备增加速度触发
    /// </summary>
    public void EquipAddSpeedTrigger(ref float speed)
    {
        if (!equipAddSpeed)
            return;
        // Changes the caller's variable in place through ref: speed 10 with param_1 15 becomes
        // 11.5, and it is left as is when off.
        speed = speed + speed * list[23].param_1 / 100f;
    }

    /// <summary>
    /// 默认枪秒杀敌人触发
    /// </summary>
    /// <returns></returns>
    public bool SeckillEnemyTrigger()
    {
        if (!seckillEnemy)
            return false;
        int rand = Random.Range(0, 100);
        // Uses < instead of <=, so rolls of 0 to 99 give exactly param_1 percent; for example, 5
        // means rolls 0 to 4.
        if (rand < list[14].param_1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 增加枪械子弹上限
    /// </summary>
    public void AddAllBulletLimit(ref int limit)
    {
        if (!addAllGunBullet)
            return;
        // Rounds to the nearest integer after scaling; for example, limit 30 with param_1 50 gives
        // 45, and param_1 0 leaves it unchanged.
        limit = (int)Mathf.Round(limit * (1 + list[13].param_1 * 0.01f));
    }

    /// <summary>
    /// 杀死一定敌人回复弹药触发
    /// </summary>
    /// <returns></returns>
    public int KillEnemyRecoveryTrigger()
    {
        if (!killEnemyRecovery)
            return 0;
        killEnemyCnt++;
        // Each call counts a kill. On reaching param_1 (for example, the 5th kill when param_1 is
        // 5) it resets to 0 and returns param_2; otherwise it returns 0.
        if (killEnemyCnt >= list[15].param_1)
        {
            killEnemyCnt = 0;
            return list[15].param_2;
        }
        return 0;
    }
	
	/// <summary>
	/// 默认枪械点击远程造成伤害触发
	/// </summary>
	public bool DefGunBurstsTrigger(){
		if(!defGunBursts)
			return false;
		int rand = Random.Range(0, 100);
        // Exactly param_1 percent, as in SeckillEnemyTrigger.
        if (rand < list[16].param_1)
        {
            return true;
        }
        return false;
	}
	
    /// <summary>
    /// 装备属性加成
    /// </summary>
    public void EquipAddBlood()
    {
        // Tiers stack: each active tier adds its param_1 to both MaxHp and Hp. Every call adds
        // again, so calling it twice doubles the bonus.
        if(equipAddBlood1)
        {
            GameDataManager.Instance.MaxHp += list[24].param_1;
            GameDataManager.Instance.Hp += list[24].param_1;
        }
        if(equipAddBlood2)
        {
            GameDataManager.Instance.MaxHp += list[25].param_1;
            GameDataManager.Instance.Hp += list[25].param_1;
        }
        if(equipAddBlood3)
        {
            GameDataManager.Instance.MaxHp += list[26].param_1;
            GameDataManager.Instance.Hp += list[26].param_1;
        }
    }

    /// <summary>
    /// 装备减少弹药消耗判断
    /// </summary>
    /// <returns></returns>
    public bool EquipAmulet()
    {
        // Only the first active tier is rolled, checked in the order 1, 2, 3; if tiers 1 and 3 are
        // both set, tier 3's chance is never used. The chance is exactly param_1 percent.
        if(equipAmulet1)
        {
            int rand = Random.Range(0, 100);
            return (rand < list[27].param_1);
        }
        else if(equipAmulet2)
        {
            int rand = Random.Range(0, 100);
            return (rand < list[28].param_1);
        }
        else if(equipAmulet3)
        {
            int rand = Random.Range(0, 100);
            return (rand < list[29].param_1);
        }
        return false;
    }

    /// <summary>
    /// 装备击杀回血
    /// </summary>
    /// <returns></returns>
    public int EquipRecover()
    {
        // Active tiers add up; for example, param_1 values of 5 and 10 give 15 with both on, and
        // the result is 0 when neither is on.
        int blood = 0;
        if(equipRecover1)
        {
            blood += list[30].param_1;
        }
        if(equipRecover2)
        {
            blood += list[31].param_1;
        }
        return blood;
    }

    /// <summary>
    /// 装备补缺状态判断
    /// </summary>
    /// <returns></returns>
    public bool EquipReplenishment()
    {
        if(equipReplenishment)
        {
            // Exactly param_1 percent when on, and false otherwise.
            int rand = Random.Range(0, 100);
            return (rand < list[32].param_1);
        }
        return false;
    }

    /// <summary>
    /// 装备增加玩家视野
    /// </summary>
    /// <returns></returns>
    public int EquipLightRange()
    {
        // Sums the active tiers the same way as EquipRecover.
        int range = 0;
        if(equipLightRange1)
        {
            range += list[33].param_1;
        }
        if(equipLightRange2)
        {
            range += list[34].param_1;
        }
        return range;
    }

    /// <summary>
    /// 装备增加锁定范围
    /// </summary>
    /// <returns></returns>
    public int EquipLockRange()
    {
        if(equipLockRange)
        {
            return list[35].param_1;
        }
        return 0;
    }

    /// <summary>
    /// 装备增加枪械伤害
    /// </summary>
    /// <returns></returns>
    public int EquipGunHurt()
    {
        // Sums the param_1 values of up to three active tiers.
        int hurt = 0;
        if(equipGunHurt1)
        {
            hurt += list[36].param_1;
        }
        if(equipGunHurt2)
        {
            hurt += list[37].param_1;
        }
        if(equipGunHurt3)
        {
            hurt += list[38].param_1;
        }
        return hurt;
    }

    /// <summary>
    /// 装备增加金币拾取
    /// </summary>
    /// <returns></returns>
    public int EquipDropGold()
    {
        // One roll is shared by all tiers, so they are not independent. With tier chances of 20
        // and 40, a roll of 10 pays both param_2 amounts, while a roll of 30 pays only the second.
        int rand = Random.Range(0, 100);
        int gold = 0;
        if(equipDropGold1)
        {
            if(rand < list[39].param_1)
                gold += list[39].param_2;
        }
        if (equipDropGold2)
        {
            if (rand < list[40].param_1)
                gold += list[40].param_2;
        }
        if (equipDropGold3)
        {
            if (rand < list[41].param_1)
                gold += list[41].param_2;
        }
        return gold;
    }

    /// <summary>
    /// 装备免死技能
    /// </summary>
    /// <returns></returns>
    public bool EquipImmune()
    {
        // Each tier has its own cooldown of param_2 seconds of real time since startup, which
        // Time.timeScale does not affect, and the -9999 start values let the first check pass at
        // once. Tiers are tried in the order 1, 2, 3, so an active tier 2 can still fire while
        // tier 1 cools down. For example, with param_2 60 and a hit at 100 s, tier 1 is next ready
        // after 160 s.
        if(equipImmune1 && Time.realtimeSinceStartup - this.lastImmuneTime1 > list[42].param_2)
        {
            this.lastImmuneTime1 = Time.realtimeSinceStartup;
            return true;
        }
        else if(equipImmune2 && Time.realtimeSinceStartup - this.lastImmuneTime2 > list[43].param_2)
        {
            this.lastImmuneTime2 = Time.realtimeSinceStartup;
            return true;
        }
        else if(equipImmune3 && Time.realtimeSinceStartup - this.lastImmuneTime3 > list[44].param_2)
        {
            this.lastImmuneTime3 = Time.realtimeSinceStartup;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 角色的装备提升子弹
    /// </summary>
    /// <returns></returns>
    public int EquipAddBullet(int bullet)
    {
        int bullets = 0;
        if(equipAddBullet1)
        {
            // Each tier adds its percentage of bullet, cast to int, which truncates; for example,
            // bullet 30 with 15 gives 4.5, cut to 4. The result is the bonus only, not bullet plus
            // bonus.
            bullets += (int)(bullet * list[45].param_1 * 0.01);
        }
        if (equipAddBullet2)
        {
            bullets += (int)(bullet * list[46].param_1 * 0.01);
        }
        if (equipAddBullet3)
        {
            bullets += (int)(bullet * list[47].param_1 * 0.01);
        }
        return bullets;
    }

    /// <summary>
    /// 携带多个星星
    /// </summary>
    /// <returns></returns>
    public bool EquipCarryTwoStar()
    {
        if(equipCarryManyStar)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 射击角色获得弹药的加成
    /// </summary>
    /// <returns></returns>
    public int EquipShootRecover()
    {
        if(equipShootRecover)
        {
            // Returns row 49's param_2 with exactly param_1 percent chance, otherwise 0.
            int rand = Random.Range(0, 100);
            if(rand < list[49].param_1)
            {
                return list[49].param_2;
            }
        }
        return 0;
    }

    /// <summary>
    /// 屏幕闪烁时吸引星星
    /// </summary>
    /// <returns></returns>
    public bool EquipAttractStar()
    {
        if(equipAttractStar)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 随机获取普通技能
    /// </summary>
    /// <returns></returns>
    public SkillData.Skill GetCommSkill()
    {
        if (commSkills.Count > 0)
        {
            // Returns an entry picked by HLUtil.Random(0, Count) without removing it, so the same
            // skill can come back until RemoveCommSkill is called. With the pool empty, the final
            // skill is returned, which is null if the table had none.
            int index = HLUtil.Random(0, commSkills.Count);
            return commSkills[index];
        }
        else
            return finalSkill_Comm;
    }

    /// <summary>
    /// 获取指定角色技能
    /// </summary>
    /// <returns></returns>
    public SkillData.Skill GetGirlSkill()
    {
        if (girlSkills.Count > 0)
        {
            // Same draw rule as GetCommSkill, over the girl pool.
            int index = HLUtil.Random(0, girlSkills.Count);
            return girlSkills[index];
        }
        else
            return finalSkill_Girl;
    }
    public SkillData.Skill GetManSkill()
    {
        if (manSkills.Count > 0)
        {
            int index = HLUtil.Random(0, manSkills.Count);
            return manSkills[index];
        }
        else
            return finalSkill_Man;
    }

    //移除指定技能
    public void RemoveCommSkill(SkillData.Skill skill)
    {
        // Removing an offered skill keeps it from being drawn again, and once every entry is gone
        // the getter returns the final skill each time. Only the first matching entry is removed.
        if (commSkills.Contains(skill))
        {
            commSkills.Remove(skill);
        }
    }
    public void RemoveGirlSkill(SkillData.Skill skill)
    {
        if (girlSkills.Contains(skill))
        {
            girlSkills.Remove(skill);
        }
    }
    public void RemoveManSkill(SkillData.Skill skill)
    {
        if (manSkills.Contains(skill))
        {
            manSkills.Remove(skill);
        }
    }
    public int KillEnemyCount 
    {
        get { return killEnemyCnt; }
        set
        {
            // Lets callers read or reset the kill counter; for example, setting 0 restarts the
            // count toward the next KillEnemyRecoveryTrigger payout.
            if (killEnemyCnt != value)
                killEnemyCnt = value;
        }
    }   
}
