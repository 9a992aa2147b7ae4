/*
 * Applies item effects with tunable durations, ranges and strengths. The hiding fruit and the
 * pimiento buff the user. The shrink flower and the freeze item act on the nearest enemies around
 * the user. The thunder fruit attaches a thunder object to the user that runs with these settings.
 */
using UnityEngine;
using System.Collections.Generic;


public class HLUsedItemController : HLSingleton<HLUsedItemController>
{
    
    public GameObject thunderFriut;



    public GameObject sfEffect;

    public GameObject freezeEffect;

    [Header("隐身果持续时间")]
    public float hidingDuration = 3.0f;
    [Header("缩小花持续时间,作用范围,缩小比例,减速百分比")]
    public int sfEffectCount = 1;
    public float sfDuration = 3.0f;
    public float sfRange = 3.0f;
    public float sfScale = 0.5f;
    public int sfSlow = 50;

    [Header("红辣椒持续时间,伤害,加速百分比")]
    public float pimientoDuration = 3.0f;
    public int pimientoDamage = 1;
    public int ptSpeedUpPercent = 25;

    [Header("雷电果持续时间,伤害,硬直时间,作用范围")]
    public float thunderDuration = 10.0f;
    public int thunderDamage = 1;
    public float stiffnessDuration = 3.0f;
    public float thunderRange = 3.0f;
    public float thunderInterval = 0.3f;

    [Header("冰冻光环伤害,作用范围,硬直时间")]
    public int freezeDamage = 1;
    public float freezeRange = 3.0f;
    public float freezeStiffness = 5.0f;


    public void UsedHidingFriut(GameObject go)
    {
        HLMainCharacter role = go.GetComponent<HLMainCharacter>();
        role.AddEffect(HLCreature.HLEffect.Hiding, hidingDuration);
    }

    public void UsedShrinkFlower(GameObject go)
    {
        // At most sfEffectCount enemies within sfRange are affected; each gets matching slow and
        // scale effects for sfDuration and a marker parented 1.8 above it.
        List<GameObject> enemyList = HLSingleton<HLSceneController>.Instance.GetNearestEnemies(go,sfRange,sfEffectCount);
        for (int i = 0; i < enemyList.Count; i++)
        {
            HLCreature role = enemyList[i].GetComponent<HLCreature>();
           
            role.AddEffect(HLCreature.HLEffect.Slow, sfDuration, sfSlow);
			role.AddEffect(HLCreature.HLEffect.Scale,sfDuration,sfScale);
            
            GameObject effect = Instantiate(sfEffect) as GameObject;
            
            effect.transform.parent = role.transform;
            
            effect.transform.localPosition = new Vector3(0, 1.8f, 0);
        }

    }

    public void UsedPimiento(GameObject go)
    {
        HLMainCharacter role = go.GetComponent<HLMainCharacter>();
        role.AddEffect(HLCreature.HLEffect.Pimiento, pimientoDuration);
        
		// Speed-up, pimiento effect and invulnerability all last pimientoDuration.
		role.AddEffect(HLCreature.HLEffect.SpeedUp, pimientoDuration, ptSpeedUpPercent);
        
        role.Invunerable(pimientoDuration);
    }

    public void UsedThunderFriut(GameObject go)
    {
        GameObject thunder = Instantiate(thunderFriut) as GameObject;
        thunder.transform.parent = go.transform;
        thunder.transform.localPosition = Vector3.zero;
        // Init receives duration, damage, stiffness, range and interval in that order.
        thunder.GetComponent<HLItemThunderFriut>().Init(thunderDuration, thunderDamage, stiffnessDuration,thunderRange,thunderInterval);
    }

    public void UsedFreezeItem(GameObject go)
    {
        GameObject effect = Instantiate(freezeEffect) as GameObject;
        effect.transform.parent = go.transform;
        // The aura is parented to the user slightly above ground and also registered on the
        // ground-effect layer.
        effect.transform.localPosition = new Vector3(0,0.1f,0);
        HLSingleton<HLSceneController>.Instance.AddObject(effect, HLSceneController.LayerType.GroundEffect);
        
        // Up to 10 nearest enemies within freezeRange are frozen for freezeStiffness and damaged.
        // The freeze reuses sfSlow as its value, so tuning the shrink flower also changes it.
        List<GameObject> enemyList = HLSingleton<HLSceneController>.Instance.GetNearestEnemies(go, freezeRange, 10);
        for (int i = 0; i < enemyList.Count; i++)
        {
            HLEnemy role = enemyList[i].GetComponent<HLEnemy>();
            
			role.AddEffect(HLCreature.HLEffect.Freeze, freezeStiffness,sfSlow);
            role.Hurt(freezeDamage);
        }
    }
}
