/*
 * Collects the energy that the little girl carries. Each time she enters the trigger, up to the
 * still-missing amount moves from her load into the block and the count tip updates. Reaching the
 * required total plays the win effects and tells her to win. Awake reads the required total from
 * the current dungeon data, and Start draws the first tip. A separate status tracks the portal and
 * escape stages, and StartEscape hands the defence countdown to the game controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HLBlockFinish : HLBlock 
{
	public enum Status
	{
		None,
		PortalOpened,
		EscapeStarted,
		EscapeFinished
	}
	public Status _Stat;
	
	public float _EscapeInterval;
	float _EscapeTimeLeft;
	
	int _SpawnedEnemyCnt;
	public int _EnemySpawnLimit;
	float _LastEnemySpawn;
	public float _EnemySpawnInterval;
	public int MinEnemySpawnDistance;
	public int MaxEnemySpawnDistance;
	
	Vector3 endPos;

    public int needEnergyCnt;//过关需要的能量数

    int curEnergyCnt;

    private GameObject energyTip;

    public AudioSource audioAddEnergy;

    public AudioSource audioMaxEnergy;

    //挑战成功特效
    private GameObject fxWin01;
    private GameObject fxWin02;

    private ParticleSystem putEffect;
    
    /// <summary>
    /// Hides the base Awake with new, so it calls base.Awake first to keep the obstacle setup; the
    /// lookups below expect UIRoot/Sprite, Win01, Win02 and PutEnergyEffect as children of this
    /// block.
    /// </summary>
    protected new void Awake()
    {
        base.Awake();
        needEnergyCnt = Singleton<CutSceneManager>.Instance.GetCurDungeonData.finishNeedEnergy;
        curEnergyCnt = 0;
        //得到能量提示
        Transform uiRoot = this.transform.Find("UIRoot");
        this.energyTip = uiRoot.Find("Sprite").gameObject;


        //Win01
        fxWin01 = this.transform.Find("Win01").gameObject;
        //Win02

        fxWin02 = this.transform.Find("Win02").gameObject;

        putEffect =this.transform.Find("PutEnergyEffect").GetComponent<ParticleSystem>();
    }

    void Start()
    {
		endPos = transform.Find("Trigger01").transform.position;
        // Draws the starting 0 of needEnergyCnt; the deposit effect is stopped so it only plays
        // after a partial deposit.
        energyTip.GetComponent<HLChestEnergyTip>().SetEnergyCount(needEnergyCnt,curEnergyCnt);

        putEffect.Stop();
    }


	public void OpenPortal()
	{
		_Stat = Status.PortalOpened;
	}
	
	public void StartEscape()
	{
		_Stat = Status.EscapeStarted;
		
		// Escape time is copied from the game controller's DefenceTime before defending starts,
		// then the runic aura child is switched off.
		_EscapeTimeLeft = HLSingleton<HLGameController>.Instance.DefenceTime;
        HLSingleton<HLGameController>.Instance.StartDefend();

        DisabledParticle();
	}
    
	public void EscapeSucceed()
	{
		_Stat = Status.EscapeFinished;
	}

	IEnumerator RoutineHideLittleGirl()
	{
		yield return new WaitForSeconds(3f);
		HLSingleton<HLGameController>.Instance.LittleGirl.SetActive(false);
		
		yield return null;
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.GetComponent<HLCharLittleGirl>() != null)
        {
            HLCharLittleGirl lil = other.transform.GetComponent<HLCharLittleGirl>();
            // Only a girl carrying at least one star deposits; other colliders and empty-handed
            // entries change nothing.
            if (lil.curCarryStarNums > 0)
            {

                int thisReplaceEnergy = 0;
                // Deposits at most what is still missing, e.g. carrying 5 with 3 missing deposits
                // 3.
                if (lil.curCarryStarNums < needEnergyCnt - curEnergyCnt)
                {
                    thisReplaceEnergy = lil.curCarryStarNums;
                }
                else
                {
                    thisReplaceEnergy = needEnergyCnt - curEnergyCnt;
                }
                curEnergyCnt += thisReplaceEnergy;
                energyTip.GetComponent<HLChestEnergyTip>().SetEnergyCount(needEnergyCnt,curEnergyCnt);
                CollectionStars.AddStar(thisReplaceEnergy);
                lil.OpenChest(thisReplaceEnergy);

                // Reaching the total takes the win path, and a partial deposit only plays the add
                // sound and the put effect. For example, with 10 needed, deposits of 4 and 4 are
                // partial and a later 2 calls MaxEnergy.
                if (curEnergyCnt >= needEnergyCnt)
                {
                    MaxEnergy();
                }
                else
                {
                    audioAddEnergy.Play();
                    putEffect.Play();
                }
            }
        }      
    }

    private void MaxEnergy()
    {
        energyTip.SetActive(false);
        audioMaxEnergy.Play();
        fxWin01.SetActive(true);
        fxWin02.SetActive(true);
        HLSingleton<HLGameController>.Instance.charLittleGirl.WinAction();
    }

    public void DisabledParticle()
    {
        GameObject par = this.transform.Find("FX_MagicAura_B_Runic").gameObject;
        par.SetActive(false);
    }
}
