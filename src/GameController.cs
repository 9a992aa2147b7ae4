/*
 * Central singleton of the second tutorial, holding the shared state the characters read: control
 * and pause flags, HP, the energy target and count, the cartoon flags and the current stage. Awake
 * pauses the day-night cycle and finds the start blocks; Start loads the Scenario scene additively
 * and finds both characters. SwitchChar toggles between the girl and the big character. SpawnEnemy
 * places a snail after a particle effect at one of the positions EnemySpawnPos collects. GameWin
 * and GameOver take away control and swap the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class GameController : HLSingleton<GameController>
{
    public enum HLGameStage
    {
        Min,
        LittleGirlNormal,
        BigDaddyNormal,
        Max,
    }

    public int _SpawnType;
    public List<int> EnemyList; // contain all of the enemies randomly appear in the game
    public List<int> EnemyWeighList; // the weigh of appearance
    private int allWeigh = 0; // the total weigh

    public List<Vector3> spawnEnemyPos = new List<Vector3>();
    public int maxEnemyCount = 1;		// the maxmum count of the enemy created while game remain
    public BigDaddy_2 bigDaddy;
    public SmoothFollow smoothFollow;
    public CharLittleGirl_2 littleGirl;
    public int AllEnemyNums = 3;// the count of enemy-created should appear
    public int diedEnemyNums;   // the count of enemy died in game
    public int ExitlNeedEnergy = 3;
    public int curEnergy=0;
    public int HP = 8;
    public HLGameStage Stage = HLGameStage.LittleGirlNormal;
    public bool CanOperate = false;   // detect whethe the player can control the character
    public Transform startBlock;
    public Transform GameStartBlock;
    public UIStamina_2 uiStamina;
    private AsyncOperation asyncOperation;
    public GameObject UILittleGirl;
    public float curRealTime = 0;
    public bool startTime = false;
    // describe the game is pause
    // 1.green smoke canvers the whole screen 
    // 2.show the rookie guide ui
    public bool isGamePause;
    public bool hasPlayFirstCartoon;
    public bool hasPlaySecondCartoon;
    public GameObject restartBtn;
    public GameObject uiRoot;

    public GameObject finishBlock;

    // Use this for initialization
    private void Awake()
    {
        // The frame rate is fixed at 30, and the day-night cycle stays paused until the girl
        // reaches the start block.
        Application.targetFrameRate = 30;
        HLSingleton<HLDayNightController_2>.Instance.Pause();

        mainCamera = Camera.main;
        // Closing the guide dialog unpauses the game.
        rookieGuideDialog.HideDelegate = new Action(RookieGuideDialogHide);

        startBlock = GameObject.FindGameObjectWithTag("StartBlock").transform;
        GameStartBlock = GameObject.FindGameObjectWithTag("GameStartBlock").transform;
    }

    void Start() {
        if (littleGirl == null)
        {
            littleGirl = GameObject.Find("LittleGirl").GetComponent<CharLittleGirl_2>();
        }
        if (bigDaddy == null) {
            bigDaddy = GameObject.Find("BigDaddy").GetComponent<BigDaddy_2>();
        }

        // Loaded additively at the end of the frame, so this scene stays loaded.
        StartCoroutine(LoadScene("Scenario"));
        charShadow = HLSingleton<HLReplay_2>.Instance.LittleGirlShadow.GetComponent<HLCharShadow_2>();
    }

    void Update() {
        // Play time counts only after the walk-in sets startTime.
        if (startTime) {
            curRealTime += Time.deltaTime;
        }
    }

    private void RookieGuideDialogHide()
    {
        isGamePause = false;
    }

    IEnumerator LoadScene(string sceneName)
    {
        yield return new WaitForEndOfFrame();
        asyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        yield return asyncOperation;
    }

    /// <summary>
    /// 变动角色
    /// </summary>
    public void SwitchToLittleGirl()
    {
        // Control stays off until the delayed StartHiding hides the big character after 0.8 s and
        // gives control back.
        CanOperate = false;
        bigDaddy.uiNormalActionBtn.gameObject.SetActive(false);

        Invoke("StartHiding", 0.8f);

        SwitchGirl();
    }

    public void SwitchChar()
    {
        if (smoothFollow.gameWin || smoothFollow.gameOver)
        {
            return;
        }
        // From the girl's stage, either branch makes her hide, and her callbacks later hand
        // control to the big character. The other direction restarts recording for the girl.
        if (Stage == HLGameStage.LittleGirlNormal)
        {
            Debug.Log("Switch bigDaddy");
            Stage = HLGameStage.BigDaddyNormal;
            isGamePause = true;

            bigDaddy.isInHiding = false;
            if (hasPlayFirstCartoon)
            {
                littleGirl.StartHiding();
            }
            else
            {
                littleGirl.StartHiding();
            }
        }
        else
        {
            Debug.Log("Switch littleGirl");
            Stage = HLGameStage.LittleGirlNormal;
            isGamePause = true;
            HLSingleton<HLReplay_2>.Instance.StartRecord(littleGirl.gameObject);
            SwitchToLittleGirl();
        }
        charShadow.spotLight.SetActive(false);
    }

    private void StartHiding()
    {
        bigDaddy.StartHiding();
        CanOperate = true;
        isGamePause = false;
        bigDaddy.enabled = false;
    }

    private void SwitchGirl()
    {
        // Brings the girl back from the box with flight enabled and the camera, interact button
        // and stamina UI on her.
        littleGirl.canFly = true;
        HLSingleton<HLReplay_2>.Instance.LittleGirlShadow.gameObject.SetActive(false);
        smoothFollow.Target = littleGirl.gameObject;
        littleGirl.interactBtn.gameObject.SetActive(true);
        uiStamina.gameObject.SetActive(true);
        littleGirl.gameObject.SetActive(true);
        littleGirl.StopHiding();
    }
    public GameObject StatusArea;
    public GameObject TimePanel;
    public void SpawnEnemy() {
		littleGirl.statusArea.SetActive (true);
        int EnemyNum = 1;
        // Range's upper bound is exclusive. With 4 positions the start index is 0..2, so randomPos
        // + i stays inside the list for each of the EnemyNum enemies.
        int randomPos = UnityEngine.Random.Range (0, spawnEnemyPos.Count - EnemyNum);
        for(int i = 0; i < EnemyNum; i++) {
            GameObject spawnEffect = Instantiate (Resources.Load ("Particle/guaiwuchusheng", typeof(GameObject))) as GameObject;
            // The enemy appears once the spawn effect's duration has passed.
            float wait = spawnEffect.GetComponent<ParticleSystem> ().duration;
            Vector3 targetPos = spawnEnemyPos[randomPos + i];
            spawnEffect.transform.position =  targetPos;
            StartCoroutine (InstanceEnemy (targetPos, wait, "Snail01"));
        }
    }

    IEnumerator InstanceEnemy(Vector3 pos,float t, string monsterName) {
        yield return new WaitForSeconds (t);
        GameObject spawn = Resources.Load ("Prefabs/Monster/" + monsterName) as GameObject;
        GameObject enemy = Instantiate(spawn);
        enemy.transform.position = pos;
		// Swaps the prefab's AI and enemy scripts for their tutorial variants.
		Destroy (enemy.GetComponent<HLRoleAIChaser>());
		Destroy (enemy.GetComponent<HLEnemy>());
		Destroy (enemy.GetComponent<HLBehaviourAIEnemy>());
		Destroy (enemy.GetComponent<HLRoleAISnail> ());
		enemy.AddComponent<HLRoleAIChaser_2> ();
		enemy.AddComponent<HLEnemy_2> ();
		enemy.AddComponent<HLBehaviourAIEnemy_2> ();
    }

    public Animation anim;
    public GameObject gameOver;
    public Camera mainCamera;
    public RookieGuideDialog rookieGuideDialog;
    public HLUIResultScene_RookieGuide resultScene;
    /// <summary>
    /// Takes away control, shows the win effects on finishBlock and opens the closing guide dialog.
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
        rookieGuideDialog.Show(138, null);
    }

    /// <summary>
    /// Takes away control and shows the result screen and restart button; the girl's death check
    /// calls it once.
    /// </summary>
    public void GameOver() {
		smoothFollow.gameOver = true;
        anim.enabled = true;
        gameOver.SetActive(true);
        isGamePause = true;
        CanOperate = false;
        uiRoot.SetActive(true);
        restartBtn.SetActive(true);
        resultScene.gameObject.SetActive(true);
        resultScene.ShowResult();
        littleGirl.gameUI.SetActive(false);
    }

    public HLCharShadow_2 charShadow;

}
