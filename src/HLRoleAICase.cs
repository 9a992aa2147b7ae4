/*
 * Steers a timid enemy's HLBehaviourAIEnemy from the player's distance and the game stage,
 * re-deciding every searchCD seconds and raising nextState each time. A visible player within
 * range while it patrols stupefies it, and isStupefy blocks a new reaction for stupefyCD seconds.
 * After that window, a still-close player makes it run away in BigDaddyNormal, or makes it chase
 * with an exclamation mark in LittleGirlNormal. Out of range, or with the player hidden, it
 * patrols.
 */
using UnityEngine;

public class HLRoleAICase : MonoBehaviour {

	public float girlRadius = 4f;
	public float manRadius = 4f;
	public float runAwayDistance = 6f;

	private float stupefyTime;
	public float stupefyCD = 0.3f;

	private float distance;

	private HLBehaviourAIEnemy behaviourAI;
	private GameObject target;
	private HLMainCharacter player;
	private bool isStupefy;
	private HLEnemyHint enemyHint;
	private bool canShowMark;

    private float searchCD = 0.25f;
    private float updateTime;

	void Awake(){
		
		behaviourAI = GetComponent<HLBehaviourAIEnemy> ();
		Transform hint = transform.Find ("Hint");
		if (hint) {
			enemyHint = hint.GetComponent<HLEnemyHint> ();
		}
	}

	void Start(){
		behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle);
	}

	void FixedUpdate(){
		if (HLSingleton<HLGameController>.Instance.GameStart == false || HLSingleton<HLGameController>.Instance.isGamePause) {
			return;
		}
		player = HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>();
		target = HLSingleton<HLGameController>.Instance.MainCharacter;
		if (player.IsDead || HLSingleton<HLGameController>.Instance.IsWin) {

			target = null;
			behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
			return;
		}

		// Expiry is checked every tick, ahead of the search throttle.
		if (isStupefy && Time.time - stupefyTime > stupefyCD) {
			isStupefy = false;
		}

		//update speed
		if(Time.time - updateTime < searchCD)
		{
			return;
		}

		// Measured before the hiding check, so a hidden player's distance still decides the
		// question mark.
		distance = Vector3.Distance (target.transform.position, transform.position);
		updateTime = Time.time;
		behaviourAI.nextState = true;

		if (player.stat == HLMainCharacter.HLMainCharStatus.InBox || player.stat == HLMainCharacter.HLMainCharStatus.Flying
            || player.InGrass || player.usedHidingItem) {
			target = null;
		}

		if (HLSingleton<HLGameController> .Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal) {
			InBigDaddyStageAI ();
		} else if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal) {
			InLittleGirlStageAI ();
		}
	}
		
	private void InBigDaddyStageAI(){

		//逃跑行为
		if (behaviourAI.GetStat () == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RunAway) {
			return;
		}

		// Example: patrolling at distance 3 with manRadius 4 stupefies; 0.3 s later the state is
		// Stupefy, not patrolling, so it runs away.
		if (target != null && distance < manRadius) {
			if(!isStupefy)
			{
				//patroll中眩晕
				if (behaviourAI.GetStat () == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling) {
					isStupefy = true;
					stupefyTime = Time.time;
					behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Stupefy, target);
				} else {
					//追击中逃跑
					behaviourAI.RunAwayTarget = target.transform.position;
					behaviourAI.RunAwayDistance = runAwayDistance;
					behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RunAway, target);
				}
			}
		} else {
			behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
		}
	}

	private void InLittleGirlStageAI(){

		// Only a visible player counts, since target is null when hidden.
		if (target != null && distance  < girlRadius) {
			//patroll中眩晕
			if (!isStupefy) {
				if (behaviourAI.GetStat () == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling) {
					isStupefy = true;
					stupefyTime = Time.time;
					behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Stupefy, target);
				} else {
					behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
				}
			}

			// Lets the question mark show on the first check after contact is lost.
			canShowMark = true;
			enemyHint.ShowExclamatoryMark ();
		} else {
			behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
			// canShowMark is cleared right after, so the mark shows once per lost contact and only
			// while the hidden player is still within girlRadius.
			if (distance < girlRadius && player.stat != HLMainCharacter.HLMainCharStatus.InBox && canShowMark) {
				enemyHint.ShowQuestionMark ();
			}
			canShowMark = false;
		}
	}
}
