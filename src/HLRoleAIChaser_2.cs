/*
 * Chooses each physics step what this enemy's behaviour AI should pursue. While the game is paused
 * or the enemy's HP is zero or less, it sets Idle. In the LittleGirlNormal stage it chases the
 * little girl, but idles while she is in grass. In other stages it looks up BigDaddy by name each
 * step and chases it when found; Chase is only issued when the AI is not already chasing, so an
 * ongoing chase is not restarted.
 */
using UnityEngine;

public class HLRoleAIChaser_2 : MonoBehaviour {
    HLBehaviourAIEnemy_2 behaviourAI;
    GameObject target;
    public GameObject player;
    public CharLittleGirl_2 charLittle;
    public GameObject bigDaddy;
    HLEnemy_2 enemy;

    void Awake()
    {
        // The little girl is found by object name; without it charLittle stays null.
        player = GameObject.Find("LittleGirl");
        if (player) {
            charLittle = player.GetComponent<CharLittleGirl_2>();
    	}
    }

    // Use this for initialization
    void Start () {
        behaviourAI = GetComponent<HLBehaviourAIEnemy_2>();
        behaviourAI.SetStat(HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Idle);
        target = player;
        enemy = GetComponent<HLEnemy_2>();
    }
	
	void FixedUpdate () {
        
        if (enemy == null) {
        	// Fetched again here in case FixedUpdate runs before Start has cached it.
        	enemy = GetComponent<HLEnemy_2>();
    	}
        if (HLSingleton<GameController>.Instance.isGamePause || enemy.HP <= 0)
        {
            behaviourAI.SetStat(HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Idle, target);
            return;
        }
        

        if (HLSingleton<GameController>.Instance.Stage == GameController.HLGameStage.LittleGirlNormal)
        {
            if (target == null)
            {
                // Falls back to the girl when no target is set, for example after a BigDaddy
                // target was destroyed.
                target = charLittle.gameObject;
            }
            if (charLittle.InGrass)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Idle, target);
            }
            else if ((HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2)behaviourAI.GetStat() != HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Chase)
            {
                behaviourAI.SetStat(HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Chase, target);
            }
        }
        else
        {
            bigDaddy = GameObject.Find("BigDaddy");
            // If no BigDaddy is found this step, the AI state and target are left as they were.
            if (bigDaddy != null)
            {
                target = bigDaddy;


                if ((HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2)behaviourAI.GetStat() != HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Chase)
                {
                    behaviourAI.SetStat(HLBehaviourAIEnemy_2.HLBehaviousAIEnemyStat_2.Chase, target);
                }
            }
        }
        
        
    }
}
