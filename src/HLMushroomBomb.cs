/*
 * A ground bomb that enemies wear down by touching it. Each contact takes hurtHp from HP and
 * pushes the enemy back, and once HP reaches zero Trigger starts a one-time explosion. After 0.6
 * seconds the explosion plays its sound and effect, pushes and hurts every HLEnemy within radius,
 * and flags the attract-range child. Start registers the bomb with the scene controller, caches
 * its children and turns it to face the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HLMushroomBomb : MonoBehaviour
{
    public GameObject Model;
    public GameObject ExplodeEffectPrefab;
    public float radius = 3;
    public float power = 500;
    public int damage = 1;
    /// <summary>
    /// With the defaults of 5 HP and 1 per hit, the fifth enemy contact sets it off.
    /// </summary>
    public int HP = 5;
    public int hurtHp = 1;
    public bool triggered = false;
    public bool exploded = false;
    private HLAttrackRange atr;
    private Animator animator;

    private AudioSource AudioExplode;

    // Use this for initialization
    void Start()
    {
        AudioExplode = GetComponent<AudioSource>();
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
        atr = transform.Find("Attrack").GetComponent<HLAttrackRange>();
        Vector3 targetDir = HLSingleton<HLCameraController>.Instance.transform.position;
        animator = transform.Find("Model").GetComponent<Animator>();
        // The target's height is set to 0, so the bomb turns toward the camera's ground position.
        targetDir.y = 0;
        transform.LookAt(targetDir);
    }

    public void Trigger()
    {
        // Hurt keeps calling Trigger while HP is at or below zero; this guard makes the explosion
        // happen once.
        if (triggered)
        {
            return;
        }
        triggered = true;
        StartCoroutine(PostExplode());
    }


    IEnumerator PostExplode()
    {
        yield return new WaitForSeconds(0.6f);
        if (ExplodeEffectPrefab != null)
        {
            AudioExplode.Play();
            GameObject effect = Instantiate(ExplodeEffectPrefab);
            Vector3 newPos = transform.position;
            // The effect is placed at a fixed height of 0.3, and only its yaw is kept below.
            newPos.y = 0.3f;
            effect.transform.position = newPos;
            Vector3 tempRotation = transform.rotation.eulerAngles;
            tempRotation.x = 0;
            tempRotation.z = 0;
            effect.transform.eulerAngles = tempRotation;
            HLSingleton<HLSceneController>.Instance.AddObject(effect, HLSceneController.LayerType.GroundEffect);
        }
        Vector3 pos = transform.position;

        Collider[] colliders = Physics.OverlapSphere(pos, radius);
        foreach (Collider hit in colliders)
        {

            HLEnemy enemy = hit.transform.GetComponent<HLEnemy>();
            if (enemy != null)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // The upward modifier is 0, and only colliders with a Rigidbody are pushed;
                    // every enemy found is still hurt.
                    rb.AddExplosionForce(power, pos, radius, 0);
                }
                enemy.Hurt(damage);
            }
        }

        // The bomb object itself is not destroyed here; only the attract-range child's flag is
        // set.
        atr.isDestroy = true;
    }

    public void Hurt()
    {
        HP -= hurtHp;
        animator.SetTrigger("HurtTrigger");
        if (HP <= 0)
        {
            Trigger();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            Hurt();
            HLEnemy enemy = other.transform.GetComponent<HLEnemy>();
            // Pushes the enemy away from the bomb by its own enemyRepulse value.
            enemy.SetHurtDirection(transform.position, enemy.enemyRepulse, 1f);
            enemy.Model.GetComponent<Animator>().SetTrigger("HurtTrigger");
        }
    }
}
