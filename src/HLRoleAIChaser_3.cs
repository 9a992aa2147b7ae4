/*
 * Chooses the enemy behaviour AI state every physics step. If the game is paused or the enemy's HP
 * is zero or less, the state is Idle. In the LittleGirlNormal stage, the enemy idles while the
 * girl is in grass and otherwise chases her; in any other stage it chases the object named
 * BigDaddy when one exists. Chase is set only when the AI is not already chasing, so a running
 * chase is not restarted.
 */
using UnityEngine;

public class HLRoleAIChaser_3 : MonoBehaviour 
{
	private HLBehaviourAIEnemy_3 behaviourAI;
	private GameObject target;
	public GameObject player;
	public CharLittleGirl_3 charLittle;

	public GameObject bigDaddy;

	public HLEnemy_3 enemy;

	void Awake()
	{
		// Found by name; if it is absent, charLittle stays null.
		player = GameObject.Find("LittleGirl");
		if (player)
		{
			charLittle = player.GetComponent<CharLittleGirl_3>();
		}
	}

	void Start () {
		behaviourAI = GetComponent<HLBehaviourAIEnemy_3>();
		behaviourAI.SetStat(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Idle, null);
		target = player;	
		enemy = GetComponent<HLEnemy_3>();
	}

	void FixedUpdate()
	{
		if (enemy == null)
		{
			enemy = GetComponent<HLEnemy_3>();
		}
		if (HLSingleton<GameController1>.Instance.isGamePause || enemy.HP <= 0)
		{
			behaviourAI.SetStat(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Idle, target);
			return ;
		}
		if(HLSingleton<GameController1>.Instance.Stage == GameController1.HLGameStage.LittleGirlNormal){
				if (target == null)
			{
				// When the target is null, it is refilled from charLittle.
				target = charLittle.gameObject;
			}
			//小女孩阶段
			if (charLittle.InGrass)
			{
				behaviourAI.SetStat(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Idle, target);
			} else
			{
				if ((HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3)behaviourAI.GetStat() != HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Chase)
				{
					behaviourAI.SetStat(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Chase, target);
				} 
			}

			
		} else {
			//BigDaddy阶段
			bigDaddy = GameObject.Find("BigDaddy");
			if (bigDaddy != null)
			{
				target = bigDaddy;
				if ((HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3)behaviourAI.GetStat() != HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Chase)
				{
					behaviourAI.SetStat(HLBehaviourAIEnemy_3.HLBehaviousAIEnemyStat_3.Chase, target);
				} 
			}
		}

	}
}
