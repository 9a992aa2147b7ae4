/*
 * Runs a guard post loop of Guard, Chase and Return on top of the HLBehaviourAIEnemy on the same
 * object. Update reacts to the player only while guarding, chases for a fixed time, then walks
 * back to the post and idles. This component takes no account of game start, pause or hiding.
 */
using UnityEngine;

public class HLRoleAISentinel : MonoBehaviour
{
    public enum HLRoleAISentinelStatus
    {
        Guard,
        Chase,
        Return,

    }

    public float AlertRadius;
    public float ChaseTime;
    private float StartChaseTime;
    private Vector3 GuardPosition;
    private GameObject target;
    private HLBehaviourAIEnemy behaviourAI;
    private HLRoleAISentinelStatus Stat;
	// Use this for initialization
    void Awake()
    {
        Stat = HLRoleAISentinelStatus.Guard;
        behaviourAI = GetComponent<HLBehaviourAIEnemy>();
    }

	void Start ()
    {
        // The post is wherever the sentinel stands when Start runs.
        GuardPosition = transform.position;
        // The target is read once here and is not refreshed later.
        target = HLGameController.Instance.MainCharacter;
	}
	
	// Update is called once per frame
	void Update () {
	    if(Stat == HLRoleAISentinelStatus.Guard)
        {
            // The alert is measured from the post, not from the sentinel.
            if (Vector3.Distance(target.transform.position, GuardPosition) < AlertRadius)
            {
                Stat = HLRoleAISentinelStatus.Chase;
                StartChaseTime = Time.time;
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
                behaviourAI.nextState = true;

            }
        }
        else if(Stat == HLRoleAISentinelStatus.Chase)
        {
            // The chase ends after ChaseTime seconds, however close the player is.
            if (Time.time - StartChaseTime > ChaseTime)
            {

                Stat = HLRoleAISentinelStatus.Return;
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Move, GuardPosition);
                behaviourAI.nextState = true;
            }
        }
        else if (Stat == HLRoleAISentinelStatus.Return)
        {
            // Guarding resumes once the sentinel is within 1 unit of the post.
            if (Vector3.Distance(transform.position, GuardPosition)<1f)
            {

                Stat = HLRoleAISentinelStatus.Guard;
                behaviourAI.SetStat(HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle);
                behaviourAI.nextState = true;
            }
        }
	}
}
