/*
 * Singleton holding the shared state of the tutorial 3 level and running its flow. Awake
 * additively loads the Scenario scene and listens for cartoon playback to finish; PlayFinish then
 * resumes the replay and unpauses, and for cartoon 1 it starts the timer and records the girl.
 * SwitchChar moves control between the girl and the big daddy through their hiding methods.
 * GameWin and GameOver freeze input and show the ending UI, and SpawnEnemy places a snail at a
 * registered spawn point after its spawn effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class GameController1 : HLSingleton<GameController1> {
   
    public int _SpawnType;
    public List<int> EnemyList;
    public List<int> EnemyWeighList;

    private int allWeigh;
    public int maxEnemyCount = 1;
	public BigDaddy_3 bigDaddy;
	public SmoothFollow smoothFollow;
	public CharLittleGirl_3 littleGirl;
	public Light MainLight;
	public Light MainLight_Night;

	public int AllEnemyNums = 3;
    /// <summary>
    /// Filled by each EnemySpawnPos1 in its Awake.
    /// </summary>
    public List<Vector3> spawnEnemyPos = new List<Vector3>();
    public int diedEnemyNums;
	public int curEnergy;
    /// <summary>
    /// Energy to deliver at the finish block before the win runs.
    /// </summary>
    public int ExitlNeedEnergy = 2;
    /// <summary>
    /// Each enemy hit costs 2, so 8 lasts four hits.
    /// </summary>
    public int HP=8;
    public int MaxHp = 8;

    public PeriodOfDayType periodOfDay = PeriodOfDayType.Day;

	/// <summary>
	/// Gates the girl's input together with isGamePause.
	/// </summary>
	public bool CanOperate;
	public Transform startBlock;

    public Transform GameStartBlock;


    public HLGameStage Stage = HLGameStage.LittleGirlNormal;
	public UIStamina_3 uiStamina;
    /// <summary>
    /// Starts paused; PlayFinish, the guide dialog hiding, StopHiding and Switch unpause it.
    /// </summary>
    public bool isGamePause = true;

    private AsyncOperation asyncOperation;

    public GameObject UILittleGirl;

    public bool startTime;
    public bool hasPlaySecondCartoon;
    public bool hasPlayThirdCartoon;
    public GameObject restartBtn;
    public GameObject uiRoot;

    public GameObject finishBlock;

    public Animation anim;
    public GameObject gameOver;

    public GameObject changeWeapon;

    public Camera mainCamera;
    public HLCharShadow_3 charShadow;

    public RookieGuideDialog rookieGuideDialog;
    public HLUIResultScene_RookieGuide resultScene;
    public GameObject StatusArea;
    public GameObject TimePanel;
    public enum PeriodOfDayType
    {
        None = 0,
        Day = 1,
        Night = 2
    }

	public enum HLGameStage
	{
		Min = 0,
		LittleGirlNormal = 1,
		BigDaddyNormal = 2,
		Max = 3
	}


    void Awake()
    {
        // Caps rendering at 30 frames per second, then loads the Scenario scene on top of this
        // one.
        Application.targetFrameRate = 30;
        StartCoroutine(LoadScene("Scenario"));
        // Cartoon playback reports its number to PlayFinish.
        ScenarioLogic.PlayFinishDelegate += new Action<int>(PlayFinish);
        mainCamera = Camera.main;
        rookieGuideDialog.HideDelegate = new Action(RookieGuideDialogHide);
    }

    void Start()
    {
        charShadow = HLSingleton<HLReplay_3>.Instance.LittleGirlShadow.GetComponent<HLCharShadow_3>();
    }

	/// <summary>
	/// Every cartoon end re-enables the camera, resumes the replay, unpauses, allows input and
	/// shows the girl's HUD. Cartoon 1 starts the timer and recording of the girl, and cartoons 2
	/// and 3 set the flags that let SwitchChar enable flying.
	/// </summary>
	void PlayFinish(int progress)
	{
        mainCamera.enabled = true;
		HLSingleton<HLReplay_3>.Instance.Resume();
        isGamePause = false;
        CanOperate = true;
		if (progress==1)
		{
            startTime = true;
            HLSingleton<HLReplay_3>.Instance.StartRecord(littleGirl.gameObject);
		}
        else if (progress == 2)
        {
            hasPlaySecondCartoon = true;
            isGamePause = false;
        }
        else if (progress == 3)
        {
            hasPlayThirdCartoon = true;
            isGamePause = false;
        }
        littleGirl.gameUI.SetActive(true);
	}
    private void RookieGuideDialogHide()
    {
        isGamePause = false;
    }
	void Update ()
	{}
    /// <summary>
    /// Waits for the end of the frame before starting the additive load, and keeps the operation in
    /// asyncOperation.
    /// </summary>
    IEnumerator LoadScene(string sceneName)
    {
        yield return new WaitForEndOfFrame();
        asyncOperation= SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        yield return asyncOperation;        
    }
	/// <summary>
	/// Toggles the stage and pauses. Going to the big daddy hides the girl, which starts the
	/// inverse replay and hand-off, and hides her interact button. Going back hides the shadow,
	/// restarts recording from the girl, hides the big daddy, brings the girl out and follows her
	/// with the camera.
	/// </summary>
	public void SwitchChar ()
	{
        if (Stage == HLGameStage.LittleGirlNormal)
        {
            Debug.Log("Switch bigDaddy");
            Stage = HLGameStage.BigDaddyNormal;
            isGamePause = true;
            bigDaddy.isInHiding = false;
            littleGirl.StartHiding();
            // The big daddy leaves hiding only if he entered it before.
            if (bigDaddy.hasEnterIn)
            {
                bigDaddy.StopHiding();
            }
        
            littleGirl.interactBtn.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Switch littleGirl");
            Stage = HLGameStage.LittleGirlNormal;
            isGamePause = true;
            HLSingleton<HLReplay_3>.Instance.LittleGirlShadow.gameObject.SetActive(false);
            HLSingleton<HLReplay_3>.Instance.StartRecord(littleGirl.gameObject);
            bigDaddy.StartHiding();
            littleGirl.StopHiding();
            smoothFollow.Target = littleGirl.gameObject;
            // Flying becomes available 1.5 s after the switch once the second or third cartoon has
            // played.
            if (hasPlaySecondCartoon||hasPlayThirdCartoon)
            {
                StartCoroutine(OpenFly());
            }        
        }
        // The shadow's spotlight goes off on every switch; the girl's FinishInverseReplay turns it
        // back on.
        charShadow.SpotLight.SetActive(false);
	}

    IEnumerator OpenFly()
    {
        yield return new WaitForSeconds(1.5f);
        littleGirl.canFly = true;
        littleGirl.interactBtn.gameObject.SetActive(true);
    }

    public void SpawnEnemy()
    {
        int enemyCount = 1;
        // Random.Range with ints excludes its maximum, so subtracting enemyCount keeps tempIndex +
        // i inside the list: with 3 positions and one enemy the index is 0 or 1.
        int tempIndex = UnityEngine.Random.Range(0, spawnEnemyPos.Count - enemyCount);
        for (int i = 0; i < enemyCount; i++)
        {
            GameObject spawnObj = Instantiate(Resources.Load("Particle/guaiwuchusheng", typeof(GameObject))) as GameObject;
            // The monster appears only after the spawn effect's duration.
            float t = spawnObj.GetComponent<ParticleSystem>().duration;

            Vector3 tempPos = spawnEnemyPos[tempIndex + i];
            spawnObj.transform.position = tempPos;
            StartCoroutine(InstanceEnemy(tempPos, t, "Snail01"));
        }
    }
    /// <summary>
    /// Instantiates the named monster and replaces its stock chase, enemy, behaviour and snail
    /// components with the _3 versions.
    /// </summary>
    private IEnumerator InstanceEnemy(Vector3 pos, float t, string monsterName)
    {
        yield return new WaitForSeconds(t);
        GameObject spawn = Resources.Load("Prefabs/Monster/" + monsterName) as GameObject;
        GameObject enemy = GameObject.Instantiate(spawn);
        enemy.transform.position = pos;
        Destroy(enemy.GetComponent<HLRoleAIChaser>());
        Destroy(enemy.GetComponent<HLEnemy>());
        Destroy(enemy.GetComponent<HLBehaviourAIEnemy>());
        Destroy(enemy.GetComponent<HLRoleAISnail>());
        Destroy(enemy.GetComponent<HLEnemySnail>());
        enemy.AddComponent<HLRoleAIChaser_3>();
        enemy.AddComponent<HLEnemy_3>();
        enemy.AddComponent<HLBehaviourAIEnemy_3>();
    }
    /// <summary>
    /// Stops the camera, input and HUD, shows both win effects on the finish block and opens the
    /// guide dialog.
    /// </summary>
    public void GameWin()
    {
        smoothFollow.gameWin = true;
        CanOperate = false;
        isGamePause = true;
        uiRoot.SetActive(false);
        finishBlock.transform.Find("Win01").gameObject.SetActive(true);
        finishBlock.transform.Find("Win02").gameObject.SetActive(true);
        StatusArea.SetActive(false);
        TimePanel.SetActive(false);
        littleGirl.gameUI.SetActive(false);
        rookieGuideDialog.Show(139, null);
    }
    /// <summary>
    /// Freezes play, starts the game-over animation and screen, hides weapon switching and shows
    /// the restart button and the result screen.
    /// </summary>
    public void GameOver()
    {
        smoothFollow.gameOver = true;
        anim.enabled = true;
        gameOver.SetActive(true);
        isGamePause = true;
        CanOperate = false;
        uiRoot.SetActive(true);
        changeWeapon.SetActive(false);
        restartBtn.SetActive(true);
        resultScene.gameObject.SetActive(true);
        resultScene.ShowResult();
    }
}
