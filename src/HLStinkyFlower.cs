using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ground flower that makes any enemy staying in its trigger flee. It shows smiley 2, sets
/// isRunAway, and gives the enemy's AI the flower's position as the point to run from, together
/// with runAwayDistance. After duration seconds it plays its death animation and destroys itself
/// 0.5 seconds later. Start sizes the trigger, registers the flower with the scene controller and
/// turns it to face the camera.
/// </summary>
public class HLStinkyFlower : MonoBehaviour
{
    public float radius = 3;
    public float duration = 5;
    public float runAwayDistance = 6;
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
        Vector3 cameraPos = HLSingleton<HLCameraController>.Instance.transform.position;
        cameraPos.y = 0;
        transform.LookAt(cameraPos);
    }

    // Update is called once per frame
    void Update()
    {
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
            other.transform.GetComponent<HLEnemy>().ShowEnemySmilies(2);
            other.transform.GetComponent<HLEnemy>().isRunAway = true;
            HLBehaviourAIEnemy enemyAI = other.transform.GetComponent<HLBehaviourAIEnemy>();
            enemyAI.beganRunAway = true;
            // These values are written again on every stay callback while the enemy is inside.
            enemyAI.RunAwayTarget = gameObject.transform.position;
            enemyAI.RunAwayDistance = runAwayDistance;
        }
    }
}
