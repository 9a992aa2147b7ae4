using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The attract range on the "Attrack" child of an HLMushroomBomb: enemies that enter it are
/// lured to the bomb, as an HLLightStone lures them, so that they wear the bomb down by touching
/// it. Once the bomb has exploded it sets isDestroy; the range then lets its enemies go and
/// removes the spent bomb.
/// </summary>
public class HLAttrackRange : MonoBehaviour
{
    public bool isDestroy = false;

    private GameObject bomb;
    private List<HLEnemy> enemies = new List<HLEnemy>();

    void Awake()
    {
        bomb = transform.parent.gameObject;
    }

    void Update()
    {
        if (isDestroy)
        {
            Release();
            Destroy(bomb);
            enabled = false;
            return;
        }

        for (int i = enemies.Count - 1; i >= 0; i--)
        {
            HLEnemy enemy = enemies[i];
            // Dead or removed enemies are dropped so that their flag does not stay set.
            if (enemy == null || enemy.IsDead || !enemy.gameObject.activeSelf)
            {
                if (enemy != null)
                {
                    enemy.isAttracked = false;
                }
                enemies.RemoveAt(i);
            }
            // As with the light stone, Chase is only reissued while the enemy is farther than 0.6.
            else if (Vector3.Distance(enemy.transform.position, bomb.transform.position) > 0.6f)
            {
                enemy.Chase(bomb);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (isDestroy || other.transform.tag != "Enemy")
        {
            return;
        }
        HLEnemy enemy = other.transform.GetComponent<HLEnemy>();
        // isAttracked is shared by every lure, so an enemy already held by another one is left
        // alone.
        if (enemy == null || enemy.IsDead || enemy.isAttracked)
        {
            return;
        }
        enemy.isAttracked = true;
        enemies.Add(enemy);
        enemy.Chase(bomb);
        enemy.ShowEnemySmilies(1);
    }

    /// <summary>
    /// Frees every held enemy so the AI takes it over again.
    /// </summary>
    void Release()
    {
        foreach (HLEnemy enemy in enemies)
        {
            if (enemy != null)
            {
                enemy.isAttracked = false;
                enemy.HideEnemySmilies(1);
            }
        }
        enemies.Clear();
    }
}
