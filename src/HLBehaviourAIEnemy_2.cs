/*
 * Runs an enemy's behaviour as a state machine that is advanced once per frame. NextStep
 * dispatches on Stat, and the per-state data passed to SetStat must match that state: a GameObject
 * target for Chase or Attack, a Vector3 for Move. Chasing switches between Chase and Attack
 * depending on distance and cooldown. Low health can switch it to RunAway, and on reaching its
 * destination the enemy summons helpers. Marmot-type enemies burrow before moving and surface
 * before attacking, with startOutGround making sure each call is made only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLBehaviourAIEnemy_2 : HLBehaviourAI
{
	public enum HLBehaviousAIEnemyStat_2 {
		Idle,
		Chase,
		Attack,
		Charge,
		Move,
		pratolling,
		Jump,
		RunAway
	}
	public float AttackDistance = 1.0f;	
	public float AttackCD = 2.0f;
	
	public float MinPratrolCD = 2.0f;
	public float MaxPratrolCD = 5.0f;
	
	public float jumpSpeed;

	public GameObject Target;
	private HLEnemy_2 objController;

	private HLBehaviousAIEnemyStat_2 Stat;
	private object statData;

	private	float lastAttack;
	private float pratrolCD;
	private float nextPratrolTime;

	public int MinPratrolDisdance;
	public int MaxPratrolDisdance;

	private Vector3 destination;

	public List<HLPrefabController.HLPrefabType> SummonList;
	public List<int> SummonListWeigh;
	public int MinCount;
	public int MaxCount;

	public bool CanRunAway = false;
	public float RunAwayBloodPercent;
	public float RunAwayTime;

	public bool underGround = false;
	private bool startOutGround = false;

	public bool IsAttack = false;

	void Awake () {
		Stat = HLBehaviousAIEnemyStat_2.Idle;
		objController = gameObject.GetComponent<HLEnemy_2>();
		destination = Vector3.zero;
	}

	void Update () {
		NextStep();
	}
	
	public override void SetStat(object status, object data = null)
	{
		// The boxed status is unboxed to int and then cast, so callers may pass either this enum
		// or its underlying integer value.
		Stat = (HLBehaviousAIEnemyStat_2)(int)status;
		statData = data;
	}
	
	public override object GetStat()
	{
        return Stat;
	}

	public override void SetTarget(GameObject target)
	{
		Target = target;
		objController = gameObject.GetComponent<HLEnemy_2>();
	}

	public override void NextStep ()
	{
		if (Stat == HLBehaviousAIEnemyStat_2.Idle) {
			AIIdle();
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.Chase) {
			AIChase((GameObject)statData);
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.Move) {
			AIMove(statData);
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.Attack) {
			// In the Attack state the enemy keeps facing Target and then runs the chase logic
			// again, which resets Stat to Chase until the next attack fires.
			transform.LookAt(Target.transform.position);
			AIChase((GameObject)statData);
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.pratolling) {
			AIPratolling();
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.Jump) {
			AIJump();
		}
		else if (Stat == HLBehaviousAIEnemyStat_2.RunAway) {
			AIRunAway();
		}
	}
	void AIMove(object data)
	{
		objController.AutoMoveTo((Vector3)data);
	}
	
	void AIIdle()
	{
		objController.Idle();
	}
	
	void AIChase(GameObject target)
	{
		// Clearing the cooldown means that when the enemy returns to patrolling, it picks a new
		// destination on the first patrol frame.
		pratrolCD = 0;
		Stat = HLBehaviousAIEnemyStat_2.Chase;
		Target = target;
		float distance = Vector3.Distance (transform.position, Target.transform.position);
		// Attacks only when the target is within AttackDistance and more than AttackCD seconds
		// have passed since the last attack; otherwise it keeps closing in.
		if (distance < AttackDistance && (Time.time - lastAttack) > AttackCD) {
			AIAttack(target);
		}
		else {
			if (objController.IsMarmot && !underGround) {
				// startOutGround makes sure Burrow is called only once while waiting for
				// underGround to become true.
				if (!startOutGround) {
					objController.Burrow();
					startOutGround = true;
				}
			}
			else {
				objController.Chase(target);
			}
		}

		// This check runs after the attack or chase step, so an enemy at or below the threshold
		// switches to RunAway in the same frame.
		if (CanRunAway && objController.HPPercentage <= RunAwayBloodPercent) {
			SetRunAwayDestination();
			SetStat(HLBehaviousAIEnemyStat_2.RunAway);
		}
	}
	
	void AIAttack(GameObject target)
	{
		// An underground marmot surfaces first and does not attack on that frame; the attack
		// happens on a later frame, once underGround has been cleared.
		if (objController.IsMarmot && underGround) {
			if (startOutGround) {
				objController.OutGround();
				startOutGround = false;
			}
		}
		else {
			objController.Attack(target);
			lastAttack = Time.time;
			Stat = HLBehaviousAIEnemyStat_2.Attack;
		}
	}
	
	void AIPratolling()
	{
		gameObject.GetComponent<HLCreature>().SetChaseTarget(null);
		// Waits pratrolCD seconds after the last move before picking a new random ground block at
		// a random distance.
		if (Time.time - nextPratrolTime >= pratrolCD)
		{
			pratrolCD = HLUtil.Random (MinPratrolCD, MaxPratrolCD);
			int distance = HLUtil.Random (MinPratrolDisdance, MaxPratrolDisdance);
			List<HLBlock> pratolArea = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, distance, distance);
			if (pratolArea != null && pratolArea.Count > 0) {
				int index = HLUtil.Random (0, pratolArea.Count);
				destination = pratolArea [index].gameObject.transform.position;
				if (objController.IsMarmot && !underGround) {
					if (!startOutGround) {
						objController.Burrow();
						startOutGround = true;
					}

					// With nextPratrolTime negative, the wait check becomes Time.time + pratrolCD
					// >= pratrolCD, which is always true; for example, at time 10 with a cooldown
					// of 3, 13 >= 3. So a new destination is picked every frame until the marmot
					// is underground.
					nextPratrolTime = -pratrolCD;
				}
				else {
					objController.Move (destination);
					nextPratrolTime = Time.time;
				}
			}
		}

		// When within 0.1 units of the destination, an underground marmot surfaces; any other
		// enemy goes idle.
		if (Vector3.Distance(destination, transform.position) <= 0.1f) {
			if (objController.IsMarmot && underGround) {
				if (startOutGround) {
					objController.OutGround();
					startOutGround = false;
				}
			}
			else {
				AIIdle();
			}
		}
	}
	void AIJump()
	{
	}

	void AIRunAway()
	{
		if (Vector3.Distance(destination, transform.position) <= 0.1f) {
			objController.SummonEnemy();
		}
		else {
			objController.Move(destination);
		}
	}
	
	void SetRunAwayDestination()
	{
		List<HLBlock> runAwayDestination = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, 7, 6);
		// If no ground block is found, the previous destination is kept.
		if (runAwayDestination != null && runAwayDestination.Count > 0) {
			int index = HLUtil.Random (0, runAwayDestination.Count);
			destination = runAwayDestination [index].gameObject.transform.position;
		}
	}

	void SpawnEnemy(GameObject enemy)
	{
		List<HLBlock> spawnArea = HLSingleton<HLMapController>.Instance.GetBlocksInRange (transform.position, HLMapGenerator.HLMapElementType.Ground, 2, 2);
		// When there is no ground block nearby, the summoned instance is neither placed nor added
		// to the scene.
		if (spawnArea != null && spawnArea.Count > 0) {
			int index = HLUtil.Random (0, spawnArea.Count);
			enemy.transform.position = spawnArea [index].gameObject.transform.position;
			HLSingleton<HLSceneController>.Instance.AddObject(enemy, HLSceneController.LayerType.Enemy);
		}
	}

	int GetAllOverWeigh()
	{
		int AllOverWeigh = 0;
		for (int i = 0; i < SummonListWeigh.Count; i++) {
			AllOverWeigh += SummonListWeigh [i];
		}
		return AllOverWeigh;
	}

	public void AISummon()
	{
		// Cleared so the low-health check in AIChase cannot send the enemy into RunAway again.
		CanRunAway = false;
		int count = HLUtil.Random (MinCount, MaxCount);
		for (int i = 0; i < count; i++) {
			// Weighted pick: the roll is reduced by each weight in turn, and the first entry that
			// takes it below zero is chosen. For example, with weights [1, 3] and a roll of 2: 2 -
			// 1 = 1, then 1 - 3 = -2, so entry 1 is chosen.
			int weigh = HLUtil.Random (0, GetAllOverWeigh ());
			for (int j = 0; j < SummonList.Count; j++) {
				weigh -= SummonListWeigh[j];
				if (weigh < 0) {
					GameObject newEnemy = HLSingleton<HLPrefabController>.Instance.GetInstance (SummonList [j]);
					SpawnEnemy (newEnemy);
					break;
				}
			}
		}

		SetStat (HLBehaviousAIEnemyStat_2.Idle);
	}
}
