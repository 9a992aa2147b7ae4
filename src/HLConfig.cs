/*
 * Holds game tuning for an inspector-edited singleton: shader effect presets, stage thresholds, a
 * chest drop list, sprint and ammo values and a set of skill flags. Update turns each set flag
 * into a call on SkillDataManager every frame, clearing some flags after one call so their skill
 * applies once. GetDropItem picks an item from parallel drop and weight lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class HLConfig : HLSingleton<HLConfig> {
    /// <summary>
    /// A plain value bundle of a color, transparency, intensity and two flags, built through the
    /// constructor in shaderInfo.
    /// </summary>
    public struct ShaderEffect {
        public Color32 color;
        public float transparency;
        public float intensity;
        public bool IsDifMat;
        public bool IsDifTexture;

        public ShaderEffect(Color32 c, float t, float i, bool difMat,bool difTexture) {
            this.color = c;
            this.transparency = t;
            this.intensity = i;
            this.IsDifMat = difMat;
            this.IsDifTexture = difTexture;
        }
    }

    /// <summary>
    /// The presets carry no names, so each is known only by its position in this array; all three
    /// colors have zero alpha.
    /// </summary>
    public ShaderEffect[] shaderInfo = {
                                     new ShaderEffect(new Color32(107, 181, 234, 0), 0.52f, 1.15f,false,false),
                                     new ShaderEffect(new Color32(107, 181, 234, 0), 0.2f, 1.78f,false,false),
                                     new ShaderEffect(new Color32(255, 255, 255, 0), 0.0f, 1.0f,true,false)
                                 };

    [Header("萝莉进阶需要的星星")]
    public int GirlState_1;     // 0-29          总共30个进阶经验
    public int GirlState_2;     // 30-69         总共40个进阶经验
    public int GirlState_3;     // 70-119        总共50个进阶经验
    public int GirlState_4;     // 120-179       总共60个进阶经验
    public int GirlState_5;     // 180-250       总共70个球进阶经验    220-250时需要体重70公斤,小女孩变胖

    [Header("萝莉能被攻击的阶段")]
    public int State;                           //从0开始计数  记住是多少

    [Header("宝箱掉落列表")]
    public List<HLItemController.HLItemID> chestDrop;

    [Header("生命上限")]
    public bool addBloodMax;

    [Header("免疫一次死亡")]
    public bool immuneDie;

    [Header("恢复血量翻倍")]
    public bool doubAddBlood;

    [Header("一个昼夜恢复生命")]
    public bool dayRoundAddBlood;

    [Header("增加飞行时间")]
    public bool addFlyTime;

    [Header("增加飞行速度")]
    public bool addFlySpeed;

    [Header("捡星星速度增加")]
    public bool addPickUpSpeed;

    [Header("萝莉看见罐子")]
    public bool canLookJar;

    [Header("夜晚灯光范围增加")]
    public bool addLightRange;

    [Header("每关生成一颗星星")]
    public bool initOneEnergy;

    [Header("双倍伤害")]
    public bool doubDamage;

    [Header("概率不受伤害")]
    public bool dontHurt;

    [Header("杀怪恢复子弹")]
    public bool recoverBullet;

    [Header("增加生命")]
    public bool addBlood;

    [Header("增加子弹")]
    public bool addBullet;

    [Header("怪物掉落金币")]
    public bool enemyDropGold;

    [Header("瓶子掉落金币")]
    public bool jarDropGold;

    [Header("杀怪回血")]
    public bool recoveryHp;

    [Header("秒杀怪物")]
    public bool seckill;

    [Header("初始弹药增加")]
    public bool addAllBullet;

    [Header("默认枪连发")]
    public bool gunBursts;


    [Header("快跑时的速度倍数")]
    public float                 _SprintModifier = 1.3f;

    [Header("大叔初始子弹数量")]
    public int                  _InitialAmmon = 200;

    /// <summary>
    /// The ID is not consulted: every item lets the player keep moving.
    /// </summary>
    public bool CanPlayerMoveWhileUsingItem(HLItemController.HLItemID ID) {

        return true;
    }

    /// <summary>
    /// Weighted random pick over the drop list, where zero or negative weights never win. Example:
    /// weights [2,0,3] give a total of 5, so a target of 1 picks item 0 and a target of 2 picks
    /// item 2. An empty or all-nonpositive weight list gives None. dropList must be at least as
    /// long as weightList.
    /// </summary>
    public HLItemController.HLItemID GetDropItem(List<HLItemController.HLItemID> dropList, List<int> weightList) {
        int total_weight = 0;
        foreach(int i in weightList) {
            // Nonpositive weights are skipped here and in the loop below alike, so they add no
            // width to the total and can never be chosen.
            if (i <= 0) continue;
            total_weight += i;
        }

        // The pick depends on the range of HLUtil.Random; a target equal to total_weight would
        // pass every band and fall through to None.
        int target_weight = HLUtil.Random(0, total_weight);
        for(int j = 0; j < weightList.Count; j++) {
            if (weightList[j] <= 0) continue;
            target_weight -= weightList[j];
            // Each item owns a band as wide as its weight: with weights [2,0,3], targets 0 and 1
            // land in item 0 and targets 2 to 4 in item 2.
            if (target_weight < 0) {
                // dropList is indexed by the weight position, so the two lists must stay aligned
                // entry for entry.
                return  dropList[j]; 
            }
        }
        return HLItemController.HLItemID.None;
    }

    /// <summary>
    /// Runs every frame, so each flag still set keeps calling its skill method with true each
    /// frame.
    /// </summary>
    private void Update() {
        if (addBloodMax) {
            Singleton<SkillDataManager>.Instance.Skill_1(true);
            // Clearing the flag right after the call makes this skill apply once each time it is
            // switched on, unlike immuneDie below, which stays set.
            addBloodMax = false; 
        }

        if (immuneDie) {
            // This flag is left set, so Skill_3 is called again on every frame while it stays on.
            Singleton<SkillDataManager>.Instance.Skill_3(true);
        }

        if (doubAddBlood) {
            Singleton<SkillDataManager>.Instance.Skill_5(true);
        }

        if (dayRoundAddBlood) {
            Singleton<SkillDataManager>.Instance.Skill_6(true);
        }

        if (addFlyTime) {
            Singleton<SkillDataManager>.Instance.Skill_7(true);
            // Cleared like addBloodMax, so Skill_7 runs once per switch-on.
            addFlyTime = false;
        }

        if (addFlySpeed) {
            Singleton<SkillDataManager>.Instance.Skill_8(true);
        }

        if (addPickUpSpeed) {
            Singleton<SkillDataManager>.Instance.Skill_9(true);
        }

        if (canLookJar) {
            Singleton<SkillDataManager>.Instance.Skill_10(true);
        }

        if (addLightRange) {
            Singleton<SkillDataManager>.Instance.Skill_11(true);
        }

        if (initOneEnergy) {
            Singleton<SkillDataManager>.Instance.Skill_12(true);
        }

        if (doubDamage) {
            Singleton<SkillDataManager>.Instance.Skill_13(true);
        }

        if (dontHurt) {
            Singleton<SkillDataManager>.Instance.Skill_18(true);
        }

        if (recoverBullet) {
            Singleton<SkillDataManager>.Instance.Skill_19(true);
        }

        if (addBlood) {
            Singleton<SkillDataManager>.Instance.Skill_20(true);
            // One-shot as well; addBullet and addAllBullet below follow the same pattern.
            addBlood = false;
        }

        if (addBullet) {
            Singleton<SkillDataManager>.Instance.Skill_22(true);
            addBullet = false;
        }

        // jarDropGold and enemyDropGold stay set and repeat each frame; they map to Skill_2 and
        // Skill_4, out of the field order.
        if (jarDropGold) {
            Singleton<SkillDataManager>.Instance.Skill_2(true);
        }

        if (enemyDropGold) {
            Singleton<SkillDataManager>.Instance.Skill_4(true);
        }

        if (addAllBullet) {
            Singleton<SkillDataManager>.Instance.Skill_14(true);
            addAllBullet = false;
        }

        if (seckill) {
            Singleton<SkillDataManager>.Instance.Skill_15(true);
        }

        if (recoveryHp) {
            Singleton<SkillDataManager>.Instance.Skill_16(true);            
        }

        if (gunBursts) {
            Singleton<SkillDataManager>.Instance.Skill_17(true);
        }
    }
}
