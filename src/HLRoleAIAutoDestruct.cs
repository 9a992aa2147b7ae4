/*
 * Picks the state of an exploding enemy's HLBehaviourAIEnemy from the player's distance.
 * FixedUpdate works only while the game is started and unpaused, and switches to patrolling once
 * the player is dead or the game is won. Every searchCD seconds it raises nextState and, for the
 * BigDaddyNormal stage, chases beyond stopDestructDistance, begins exploding within
 * attackDistance, or patrols when the player is hidden. A started explosion becomes Explode after
 * accumulateCD seconds.
 */
using UnityEngine;

public class HLRoleAIAutoDestruct : MonoBehaviour {

	public float radius = 4f;
	public float attackDistance = 2f;
	public float stopDestructDistance = 3f;
	public float accumulateCD = 1f;

	private float accumulateTime;

	private float distance;

	private HLBehaviourAIEnemy behaviourAI;
	private GameObject target;
	private HLMainCharacter player;
	private HLEnemyHint enemyHint;
	private bool canShowMark;
	public float runAwayDistance = 5f;

    /// <summary>
    /// 0.1 s is about every fifth physics tick at Unity's default 0.02 s step.
    /// </summary>
    private float searchCD = 0.1f;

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
		player = HLSingleton<HLGameController> .Instance.MainCharacter.GetComponent<HLMainCharacter>();
		target = HLSingleton<HLGameController>.Instance.MainCharacter;
		if (player.IsDead || HLSingleton<HLGameController>.Instance.IsWin) {
			target = null;
			behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
			return;
		}

		// After the explosion fires, no further state decisions are made.
		if (behaviourAI.isExplode) {
			return;
		}

		// Checked before the searchCD throttle, so the fuse runs out on the first tick past
		// accumulateCD.
		if (behaviourAI.GetStat () == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.BeganExplode) {
			if (Time.time - accumulateTime > accumulateCD) {
				behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Explode, target);
			}
		}
		//update speed
		if(Time.time - updateTime < searchCD)
		{
			return;
		}

		updateTime = Time.time;
		behaviourAI.nextState = true;
		distance = Vector3.Distance (target.transform.position, transform.position);
		//逃跑行为
		if (behaviourAI.GetStat () == HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.RunAway) {
			if (distance > runAwayDistance) {
				behaviourAI.isRunAway = false;
				behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Idle);
			}
			return;
		}

		// A hidden player clears target but distance was already measured, so it still drives the
		// question mark.
		if (player.stat == HLMainCharacter.HLMainCharStatus.InBox 
            || player.stat == HLMainCharacter.HLMainCharStatus.Flying
            || player.InGrass
            || player.usedHidingItem) {
			target = null;
		}

		if (HLSingleton<HLGameController> .Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal) {
			InBigDaddyStageAI ();
		} else if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.LittleGirlNormal) {
			InLittleGirlStageAI ();
		}
	}
		
	private void InBigDaddyStageAI(){
		if (target != null) {
			// Between attackDistance and stopDestructDistance neither branch fires: at 2.5 with
			// defaults 2 and 3, the current state stays.
			if (distance > stopDestructDistance) {
				behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.Chase, target);
				behaviourAI.isAttack = false;
			} else if(distance < attackDistance && !behaviourAI.isAttack){
				behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.BeganExplode, target);
				accumulateTime = Time.time;
			}
		} else {
			//patroll
			behaviourAI.isAttack = false;
			behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
			if (distance < radius && player.stat != HLMainCharacter.HLMainCharStatus.InBox) {
				enemyHint.ShowQuestionMark ();
			}
		}
	}

	/// <summary>
	/// In this stage it always patrols.
	/// </summary>
	private void InLittleGirlStageAI(){
		behaviourAI.SetStat (HLBehaviourAIEnemy.HLBehaviousAIEnemyStat.pratolling, target);
	}
}
