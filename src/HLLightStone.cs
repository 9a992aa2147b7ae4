/*
 * A lure that holds one enemy at a time for duration seconds. The first enemy in its trigger that
 * is not already attracted gets isAttracked, smiley 1 and a Chase toward the stone. Update keeps
 * it chasing while it is more than 0.6 units away, and frees it when the duration ends or it
 * leaves the trigger. The isAttracked flag on the enemy is what stops two stones from claiming the
 * same enemy.
 */
using UnityEngine;

public class HLLightStone : MonoBehaviour
{
    public float radius = 3;
    public float duration = 5;
    private float startTime;
    /// <summary>
    /// True while a live enemy is held; while it is false, OnTriggerStay may claim a new enemy.
    /// </summary>
    private bool hasEnemyEnter;
    private HLEnemy enemy;
    private SphereCollider sphere;
    private AudioSource AudioExplode;

    // Use this for initialization
    void Start()
    {
        sphere = GetComponent<SphereCollider>();
        sphere.radius = radius;
        AudioExplode = GetComponent<AudioSource>();
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime > duration)
        {
            if (enemy != null)
            {
                enemy.isAttracked = false;
                enemy.HideEnemySmilies(1);
            }
            Destroy(gameObject);
        }
        else if(enemy != null&&enemy.gameObject.activeSelf && !enemy.IsDead)
        {
            hasEnemyEnter = true;
            float distance = Vector3.Distance(enemy.transform.position, transform.position);
            // Chase is reissued only beyond 0.6 units, so a close enemy is not pushed further in.
            if (distance > 0.6f)
            {
                enemy.Chase(gameObject);
            }
        }else
        {
            // The held enemy is null, inactive or dead, so the stone is open for the next enemy.
            hasEnemyEnter = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            if (!hasEnemyEnter)
            {
                // The field is set before the check; the else branch clears it again when the
                // enemy belongs to another stone.
                enemy = other.transform.GetComponent<HLEnemy>();
                #region no enemies are attracted, only one enemy is attracted
                /***
                   Condition 1 : No enemies are attracted, this enemy enter the range and become enemy of the stone
                   **/
                if (!enemy.isAttracked)
                {
                    hasEnemyEnter = true;
                    enemy.isAttracked = true;
                    enemy.Chase(gameObject);
                    enemy.ShowEnemySmilies(1);
                }
                /***
                    Condition 2 : This enemy has been attracted by other stone, do nothing.
                **/
                else
                {
                    enemy = null;
                }
                #endregion

            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.transform.tag == "Enemy")
        {
            // Only the enemy this stone holds is released.
            if(enemy!=null && other.transform.GetComponent<HLEnemy>() == enemy)
            {
                enemy.HideEnemySmilies(1);
                hasEnemyEnter = false;
                enemy.isAttracked = false;
                enemy = null;
            }
        }
    }
}
