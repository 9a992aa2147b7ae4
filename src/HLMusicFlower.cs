/*
 * A ground flower that, while an enemy stays in its sphere trigger, reapplies the Music effect to
 * it for enemyIdleDuration seconds on each stay callback. After duration seconds it plays its
 * death animation and destroys itself 0.5 seconds later. Start sizes the trigger, registers the
 * flower with the scene controller and turns it to face the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HLMusicFlower : MonoBehaviour
{
    public float radius = 2;
    public float duration = 5;
    public float enemyIdleDuration = 3;
    private float startTime;
    private SphereCollider sphere;
    private AudioSource AudioExplode;
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = transform.Find("Model").GetComponent<Animator>();
        sphere = GetComponent<SphereCollider>();
        sphere.radius = radius;
        AudioExplode = GetComponent<AudioSource>();
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
        startTime = Time.time;
        Vector3 targetDir = HLSingleton<HLCameraController>.Instance.transform.position;
        targetDir.y = 0;
        transform.LookAt(targetDir);
    }

    // Update is called once per frame
    void Update()
    {
        // The time is measured from Start.
        if (Time.time - startTime > duration)
        {
            TimeOut();
        }
    }

    private void TimeOut()
    {
        animator.SetTrigger("DeathTrigger");
        StartCoroutine(Destroy());
    }

    /// <summary>
    /// Inside this coroutine, Destroy(gameObject) resolves to Object.Destroy because it is given an
    /// argument.
    /// </summary>
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            HLEnemy enemy = other.transform.GetComponent<HLEnemy>();
            // Each stay callback sets the effect again, so it lasts enemyIdleDuration seconds
            // after the enemy leaves.
            enemy.AddEffect(HLCreature.HLEffect.Music, enemyIdleDuration, 0);
        }
    }
}
