/*
 * Runs an enemy as a state machine whose current state and payload are set from outside through
 * SetStat, typically by HLRoleAIAutoDestruct or HLRoleAICase. Those scripts raise nextState, and
 * FixedUpdate then calls NextStep once, which dispatches to the AI* handler for the state. Each
 * handler delegates movement and actions to the HLEnemy controller. FixedUpdate skips stepping
 * while the enemy is attracted, starting to run away, stiff, in its shell, marked idle or the game
 * is paused. Update adds per-frame work: facing a stupefy target, continuing a run-away, and
 * ending a rush on a trigger contact.
 */
using System.Collections.Generic;
using UnityEngine;

public class HLBehaviourAIEnemy : MonoBehaviour {

	/// <summary>
	/// NextStep has a branch for every value here.
	/// </summary>
	public enum HLBehaviousAIEnemyStat{
		Idle, Chase, Attack, RangeAttack, Charge, Move, pratolling, WolfJump, RunAway, BeganExplode, Explode, Stupefy, Walk, Rush, FindGrass, InGrass
	}

	//jump attack
	public float jumpSpeed;
	public float AttackDistance;
	/// <summary>
	/// The payload must match the cast NextStep makes for the state: a GameObject for Chase,
	/// Attack, RangeAttack, Charge and Stupefy, and a boxed Vector3 for Move, where a null payload
	/// cannot be unboxed.
	/// </summary>
	private HLBehaviousAIEnemyStat Stat;
	private object statData;

	/// <summary>
	/// AISummon reads SummonListWeigh at the same index as each SummonList entry, so every entry
	/// needs a weight at its index.
	/// </summary>
	public List<HLPrefabController.HLPrefabType> SummonList;
	public List<int> SummonListWeigh;
	public int MinCount;
	public int MaxCount;


	/// <summary>
	/// While set, FixedUpdate holds Stat at Idle and Update calls AIRunAway every frame; AIRunAway
	/// and AISummon clear it.
	/// </summary>
	public bool beganRunAway;

	public Vector3 RunAwayTarget;
	public float RunAwayDistance;

	public bool underGround;
	private bool startOutGround;

	public GameObject Target;
	public HLEnemy objController;

	public float AttackCD;
	private float lastAttack;

	public float MinPratrolCD;
	public float MaxPratrolCD;
	/// <summary>
	/// pratrolCD is the random wait after nextPratrolTime, the time of the last chosen patrol
	/// point; AIIdle and AIChase zero it, so the next patrol or walk step picks a point at once.
	/// </summary>
	private float pratrolCD;
	private float nextPratrolTime;

	public int MinPratrolDisdance;
	public int MaxPratrolDisdance;
	/// <summary>
	/// Shared target point for patrol, walk, run-away and grass moves.
	/// </summary>
	private Vector3 destination;

	public bool isAttack;
	public bool isIdle;
	public bool isJumping;
	public bool isExplode;
	public bool isRunAway;
	public bool isRush;
	public bool isRushEndIdle;
	public bool isInGrass;
	private float curJumpSpeed;

	/// <summary>
	/// Consumed by FixedUpdate to run one NextStep, so states advance at the role scripts' search
	/// rate rather than every tick; while stepping is skipped it stays set and fires on the first
	/// tick that resumes.
	/// </summary>
	public bool nextState;

	public bool pause;

	private Vector3 rushDestination;

	void Awake(){
		Stat = HLBehaviousAIEnemyStat.Idle;
		objController = gameObject.GetComponent<HLEnemy> ();
		destination = Vector3.zero;
	}

	void FixedUpdate(){

		// Stat is overwritten to Idle here without calling AIIdle, so any state a role script sets
		// is lost while these flags hold.
		if (objController.isAttracked  || beganRunAway) {
			Stat = HLBehaviousAIEnemyStat.Idle;
			pause = true;
			return;
		}

		// AIIdle runs every tick here but Stat is left alone, so stepping resumes in the same
		// state once the condition clears.
		if (isIdle || objController.isStiffness || objController.isInShell || HLSingleton<HLGameController>.Instance.isGamePause) {
			AIIdle ();
			pause = true;
			return;
		}

		pause = false;

		if(nextState == true)
		{
			NextStep ();
			nextState = false;
		}
	}

	private bool isFindGrass;

	void Update(){
		// Facing the stupefy target is done per frame here; AIStupefy itself only idles.
		if (Stat == HLBehaviousAIEnemyStat.Stupefy) {
			GameObject target = (GameObject)statData;
			objController.LookAtTarget (target.transform);
		}


		if (beganRunAway) {
			AIRunAway ();
		}
		// A trigger contact reported by the controller ends a rush: the state returns to Idle and
		// isRushEndIdle is raised.
		if (objController.triggerEnter) {
			Stat = HLBehaviousAIEnemyStat.Idle;
			isRush = false;
			objController.triggerEnter = false;
			isRushEndIdle = true;
		}

	}

	/// <summary>
	/// Only stores; the state acts at the next NextStep, and repeating the same state just replaces
	/// its payload.
	/// </summary>
	public void SetStat(HLBehaviousAIEnemyStat status, object data = null){
		Stat = status;
		statData = data;
	}

	public HLBehaviousAIEnemyStat GetStat(){
		return Stat;
	}

	public void SetTarget(GameObject target){ 
		Target = target;
	}

	public void NextStep(){
		if(Stat == HLBehaviousAIEnemyStat.Idle)
		{
			AIIdle ();
		}else if(Stat == HLBehaviousAIEnemyStat.Chase)
		{
			AIChase ((GameObject)statData);
		}else if(Stat == HLBehaviousAIEnemyStat.Move)
		{
			AIMove (statData);
		}else if(Stat == HLBehaviousAIEnemyStat.Attack)
		{
			AIAttack ((GameObject)statData);
		}else if(Stat == HLBehaviousAIEnemyStat.RangeAttack)
		{
			AIRangeAttack ((GameObject)statData);
		}else if(Stat == HLBehaviousAIEnemyStat.pratolling)
		{
			AIPratolling();
		}else if(Stat == HLBehaviousAIEnemyStat.RunAway)
		{
			AIRunAway();
		}else if(Stat == HLBehaviousAIEnemyStat.BeganExplode)
		{
			AIBeganExplode();
		}else if(Stat == HLBehaviousAIEnemyStat.Explode)
		{
			AIAutoExplode();
		}else if(Stat == HLBehaviousAIEnemyStat.Stupefy)
		{
			AIStupefy();
		}else if(Stat == HLBehaviousAIEnemyStat.Walk)
		{
			AIWalk();
		}else if(Stat == HLBehaviousAIEnemyStat.Charge)
		{
			AICharge((GameObject)statData);
		}else if(Stat == HLBehaviousAIEnemyStat.Rush)
		{
			AIRush();
		}else if(Stat == HLBehaviousAIEnemyStat.FindGrass)
		{
			AIMoveToGrass();
		}else if(Stat == HLBehaviousAIEnemyStat.InGrass)
		{
			AIInGrass();
		}else if(Stat == HLBehaviousAIEnemyStat.WolfJump)
		{
			AIWolfJump();
		}
	}

	private void AIMove(object data){
		objController.Move ((Vector3)data);
	}

	/// <summary>
	/// With pratrolCD at 0, Time.time - nextPratrolTime &gt;= 0 holds, so the first patrol step
	/// after idling chooses a destination.
	/// </summary>
	private void AIIdle()
	{
		pratrolCD = 0;
		GetComponent<HLCreature> ().SetChaseTarget (null);
		objController.Idle ();
	}

	/// <summary>
	/// Leaves the grass-hiding state, aims jumps at the target's position and cancels any jump rush
	/// before chasing.
	/// </summary>
	private void AIChase(GameObject target)
	{
		pratrolCD = 0;
		objController.ChangeInGrassState (objController.inGrassId, false); 
		Stat = HLBehaviousAIEnemyStat.Chase;
		if (target != null) {
			Target = target;
			jumpLookAtPos = target.transform.position;
		}
		objController.StopJumpRush ();
		objController.Chase (target);

	}

	/// <summary>
	/// Needs a non-null target because it reads target.transform.
	/// </summary>
	private void AIRangeAttack(GameObject target)
	{
		Target = target;
		transform.LookAt (target.transform.position);
		objController.RangeAttack (target);

	}

	private void AIAttack(GameObject target){
		Target = target;
		objController.Attack (target);
	}

	/// <summary>
	/// When the random wait has passed, picks a random ground block within a random distance, moves
	/// there and aims jumps at it. With no block found, nextPratrolTime stays as it was, so the
	/// next step tries again. Once the agent reports it has stopped, it idles until the next pick.
	/// </summary>
	private void AIPratolling(){
		GetComponent<HLCreature> ().SetChaseTarget (null);
		if (Time.time - nextPratrolTime >= pratrolCD) {
			pratrolCD = HLUtil.Random(MinPratrolCD, MaxPratrolCD);

			int distance = HLUtil.Random (MinPratrolDisdance, MaxPratrolDisdance);

			List<HLBlock> blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, distance,distance);
			if (blocks != null && blocks.Count > 0) {
				int index = HLUtil.Random (0, blocks.Count);
				destination = blocks [index].gameObject.transform.position;
				jumpLookAtPos = destination;
				objController.Move (destination);
				nextPratrolTime = Time.time;
			}
		}

		if(objController.AgentStop())
		{
			objController.Idle ();
		}
	}

	/// <summary>
	/// Same timing and block choice as AIPratolling and sharing its timer fields, but uses Walk and
	/// leaves jumpLookAtPos unchanged.
	/// </summary>
	private void AIWalk()
	{
		GetComponent<HLCreature> ().SetChaseTarget (null);
		if (Time.time - nextPratrolTime >= pratrolCD) {
			pratrolCD = HLUtil.Random(MinPratrolCD, MaxPratrolCD);

			int distance = HLUtil.Random (MinPratrolDisdance, MaxPratrolDisdance);

			List<HLBlock> blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, distance,distance);
			if (blocks != null && blocks.Count > 0) {
				int index = HLUtil.Random (0, blocks.Count);
				destination = blocks [index].gameObject.transform.position;
				objController.Walk (destination);
				nextPratrolTime = Time.time;
			}
		}

		if(objController.AgentStop())
		{
			objController.Idle ();
		}
	}



	private Vector3 jumpLookAtPos;

	/// <summary>
	/// Turns part of the way toward jumpLookAtPos per call; at deltaTime 0.02 the Slerp factor is
	/// 0.3. curJumpSpeed is reset so the next AIJumping ramps from zero.
	/// </summary>
	public void JumpLookAt(){
		Vector3 dir = jumpLookAtPos - transform.position;
		Quaternion lookAt = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.Slerp(transform.rotation,lookAt,Time.deltaTime * 15f);
		curJumpSpeed = 0;
	}

	/// <summary>
	/// Eases speed toward jumpSpeed; with jumpSpeed 10 and deltaTime 0.02 it goes 0 to 2 to 3.6.
	/// Lerp from below cannot pass jumpSpeed, so the ease toward zero applies only when
	/// curJumpSpeed is already above it. The whole velocity, vertical part included, is replaced by
	/// the forward vector.
	/// </summary>
	public void AIJumping(){
		isJumping = true;
		objController.jumping = true;
		if (curJumpSpeed <= jumpSpeed) {
			curJumpSpeed = Mathf.Lerp (curJumpSpeed, jumpSpeed, Time.deltaTime * 10f);
		} else {
			curJumpSpeed = Mathf.Lerp (curJumpSpeed, 0, Time.deltaTime * 10f);
		}
		objController.rig.velocity = transform.forward * curJumpSpeed;
			
	}

	/// <summary>
	/// Clears both jump flags and returns to Idle.
	/// </summary>
	public void JumpEnd(){
		isJumping = false;
		objController.jumping = false;
		Stat = HLBehaviousAIEnemyStat.Idle;
		objController.Idle();
	}

	public Vector3 JumpLookAtPos {
		set {
			if (jumpLookAtPos != value) {
				jumpLookAtPos = value;
			}

		}
	}

	/// <summary>
	/// isAttack latches so the explode start is sent once; HLRoleAIAutoDestruct clears it when the
	/// player is beyond stopDestructDistance or lost.
	/// </summary>
	private void AIBeganExplode(){
		if (!isAttack) {
			objController.BeganExplode ();
			isAttack = true;
		}
	}

	/// <summary>
	/// isExplode latches the explosion; once set, HLRoleAIAutoDestruct stops deciding states for
	/// this enemy.
	/// </summary>
	private void AIAutoExplode(){
		if (!isExplode) {
			objController.ExplodeAction ();
			isExplode = true;
		}
	}

	private void AIStupefy(){
		objController.Idle ();
	}

	/// <summary>
	/// Takes the first inner ground block, in list order, that is over 6 units away and whose
	/// direction lies in a cone pointing away from RunAwayTarget. It prefers 10-30 degrees, then
	/// 30-60, then 60-90, and blocks under 10 degrees are never taken. Example: enemy at origin and
	/// threat at (-5,0,0) give bestDir (5,0,0); a block at (8,0,3) is about 20.6 degrees off and
	/// 8.5 units away, so the first pass picks it. If no block fits, destination stays at the
	/// current position.
	/// </summary>
	private void SetRunAwayDestination(){
		List<Transform> blocks = HLSingleton<HLMapController>.Instance.innerGrounds;
		Vector3 bestDir = objController.transform.position - RunAwayTarget;
		destination = objController.transform.position;
		for (int i = 0; i < blocks.Count; i++) {
			Vector3 dir = blocks [i].position - objController.transform.position;
			float angle = Vector3.Angle (bestDir, dir);
			float distance = Vector3.Distance (transform.position, blocks [i].position);
			if (angle < 30 && angle >= 10 && distance > 6) {
				destination = blocks [i].position;
				return;
			}
		}
		for (int i = 0; i < blocks.Count; i++) {
			Vector3 dir = blocks [i].position - objController.transform.position;
			float angle = Vector3.Angle (bestDir, dir);
			float distance = Vector3.Distance (transform.position, blocks [i].position);
			if (angle < 60 && angle >= 30 && distance > 6) {
				destination = blocks [i].position;
				return;
			}
		}
		for (int i = 0; i < blocks.Count; i++) {
			Vector3 dir = blocks [i].position - objController.transform.position;
			float angle = Vector3.Angle (bestDir, dir);
			float distance = Vector3.Distance (transform.position, blocks [i].position);
			if (angle <= 90 && angle >= 60 && distance > 6) {
				destination = blocks [i].position;
				return;
			}
		}
	}

	/// <summary>
	/// Without a ground block within range 2, the instance is neither moved nor registered in the
	/// scene.
	/// </summary>
	private void SpawnEnemy(GameObject enemy){
		List<HLBlock> blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, 2,2);
		if (blocks != null && blocks.Count > 0) {
			int index = HLUtil.Random (0, blocks.Count);
			enemy.transform.position = blocks [index].gameObject.transform.position;
			HLSingleton<HLSceneController>.Instance.AddObject (enemy, HLSceneController.LayerType.Enemy);
		}
	}

	private int GetAllOverWeigh(){
		int result = 0;
		for (int i = 0; i < SummonListWeigh.Count; i++) {
			result += SummonListWeigh [i];
		}
		return result;
	}

	/// <summary>
	/// Each round draws weigh from HLUtil.Random(0, total) and subtracts weights in order until it
	/// drops below zero. Example with weights [3,1]: a draw of 2 gives -1 and picks entry 0; a draw
	/// of 3 gives 0, then -1, and picks entry 1. A draw that never goes negative spawns nothing
	/// that round.
	/// </summary>
	public void AISummon(){
		beganRunAway = false;
		int count = HLUtil.Random (MinCount, MaxCount);
		for (int j = 0; j < count; j++) {
			int weigh = HLUtil.Random (0, GetAllOverWeigh ());


			for (int i = 0; i < SummonList.Count; i++) {
				weigh -= SummonListWeigh [i];
				if (weigh < 0) {
					GameObject newEnemy = HLSingleton<HLPrefabController>.Instance.GetInstance (SummonList [i]);
					SpawnEnemy (newEnemy);
					break;
				}
			}
		}
		SetStat (HLBehaviousAIEnemyStat.Idle);
	}

	/// <summary>
	/// The destination is chosen once per flight through the isRunAway latch, while Move is
	/// reissued each call. The flight ends when the agent stops or RunAwayTarget is farther than
	/// RunAwayDistance; that resets both flags, returns to Idle and hides the smilies.
	/// </summary>
	public void AIRunAway(){
		if (!isRunAway) {
			SetRunAwayDestination ();
			isRunAway = true;
		}

		objController.Move (destination);
		float distanceToDestination = Vector3.Distance (destination, transform.position);
		float distanceToTarget = Vector3.Distance (RunAwayTarget, transform.position);
		if (objController.AgentStop () || distanceToTarget > RunAwayDistance) {
			isRunAway = false;
			beganRunAway = false;
			Stat = HLBehaviousAIEnemyStat.Idle;
            objController.HideEnemySmilies(2);
			objController.isRunAway = false;
		}
	}

	/// <summary>
	/// Needs a non-null target; turns toward it by a Slerp step and keeps charging.
	/// </summary>
	private void AICharge(GameObject target)
	{
		Vector3 dir = target.transform.position - transform.position;
		Quaternion lookAt = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.Slerp(transform.rotation,lookAt,Time.deltaTime * 10f);
		objController.Charge ();


	}

	/// <summary>
	/// Uses the point last given through RushDestination.
	/// </summary>
	private void AIRush()
	{
		objController.Rush (rushDestination);
	}

	public Vector3 RushDestination{
		set{
			if (rushDestination != value) {
				rushDestination = value;
			}
		}
	}

	//Find Grass
	private void AIMoveToGrass()
	{
		// Picks a grass spot once per search, then moves each step; arriving within 0.2 switches
		// to InGrass and clears the latch for the next search.
		if(!isFindGrass)
		{
			FindGrass();
            isFindGrass = true;
		}
        objController.StopJumpRush();
        objController.Move(destination);
		if(objController.AgentStop(0.2f))
		{
            isFindGrass = false;
			Stat = HLBehaviousAIEnemyStat.InGrass;
		}
	}

	private void AIInGrass(){
        objController.Idle();
        objController.ChangeShaderInGrass();
	}

	/// <summary>
	/// Tries random grass entries until one has no wolf, marks it occupied through
	/// ChangeInGrassState and moves there; after 101 failed tries it logs and leaves destination at
	/// the current position.
	/// </summary>
	public void FindGrass()
	{
		int count = 0;
		destination = transform.position;

        while(true)
		{
			int index = Random.Range(0,HLSingleton<HLSpawnEnemyController>.Instance.allGrass.Count);
			int id = HLSingleton<HLSpawnEnemyController>.Instance.allGrass[index].GetInstanceID();
			if(!HLSingleton<HLSpawnEnemyController>.Instance.grassHasWolfDic[id])
			{
				destination = HLSingleton<HLSpawnEnemyController>.Instance.allGrass[index].position;
				objController.ChangeInGrassState(id, true);
				return;
			}

			count++;
			if(count > 100)
			{
				Debug.LogError("get random grass block not found");
				break;
			}
		}
	}

	/// <summary>
	/// Leaves the grass-hiding state before starting the jump rush.
	/// </summary>
	private void AIWolfJump(){
		objController.ChangeInGrassState (objController.inGrassId, false); 
		objController.JumpRush ();
	}

}
