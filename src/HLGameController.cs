/*
 * Runs one level in which two characters take turns. Awake reads level settings from the current
 * dungeon data and player data and subscribes to loading and replay callbacks. Start builds the
 * first map, and a coroutine then walks the little girl to the start block before input, the game
 * UI and the day-night cycle are switched on. A character switch goes through SwitchChar and then
 * DoSwitchChar: leaving the girl runs the replay's inverse playback, which ends in SwitchBigDaddy,
 * while leaving the big daddy calls SwitchLittleGirl. MainCharacter is the shared reference that
 * most calls act on, and isGamePause holds back input and the girl's entrance walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Dungeon;

public class HLGameController : HLSingleton<HLGameController>
{

    public float EnemySpeed;
    public float GirlSpeed;
    public float FlySpeed;
    public float DaddySpeed;

    public int HP;
    public int MaxHP;

    private int curPedalID;


    public int EnemyLimit;
    public int EnemyCount;
    /// <summary>
    /// Holds the seeds that CreateNewMapSeed appends, one for each generated map;
    /// RemoveEarliestMapSeed drops the oldest.
    /// </summary>
    public List<int> MapSeedList;
    public int MapSeed;

    [HideInInspector]
    public bool SkipMovie;

    /// <summary>
    /// Energy target for the level, filled in Awake from the dungeon's GirlState_1.
    /// </summary>
    public int EnergyAmountInLevel;

    private HLObjectIndicator _NextTargetIndicator;

    public int FirstAidAmountInLevel;
    public float _SpawnStarProbability;

    /// <summary>
    /// SpawnEnemyCountIsMax compares this cap with CurSpawnEnemyCount, and EnemyDied lowers that
    /// count by one for each death.
    /// </summary>
    public int SpawnEnemyCountMax;
    public int CurSpawnEnemyCount;

    public int StartEnemyLimit;
    public int CurStartEnemyCount;

    public bool IsWin;
    public bool IsGameOver;
    public bool GameStart;
    public bool DefendBegan;

    public float DefenceTime;

    public bool CharSwitching;

    float lastEnemySpawnInBigDaddyStage;
    public float EnemySpawnIntervalInBigDaddyStage = 10;

    public float enemyStayTime = 1f;
    public float enemyMarkCD = 5f;
    public float CharacterSwitchCD = 60f;
    /// <summary>
    /// A value of -1 or below zero means no cooldown is running. SwitchChar sets it to
    /// CharacterSwitchCD and Update counts it down, and it only blocks switching away from the
    /// little girl.
    /// </summary>
    public float CharacterSwitchCDLeft = -1f;
    /// <summary>
    /// Distance covered per frame by the entrance-walk coroutines; no deltaTime is applied, so at
    /// 30 fps it comes to 0.02 × 30 = 0.6 units per second.
    /// </summary>
    private float moveSpeed = 0.02f;
    /// <summary>
    /// Starts true, so input and the girl's walk stay frozen until LoadingProgressFinish clears it.
    /// </summary>
    public bool isGamePause = true;

    public int LittleGirlState;
    bool isCuttingScene;
    
    public enum HLGameStage 
    { 
        Min = 0,
        LittleGirlNormal,
        BigDaddyNormal,
        Max
    };

	public UnityEngine.GameObject MainCharacter;
    public UnityEngine.GameObject LittleGirl;
    public UnityEngine.GameObject BigDaddy;

    public HLGameStage Stage = HLGameStage.LittleGirlNormal;

    public HLCharLittleGirl charLittleGirl;
    public System.Action littleGirlEnterFinishDelegate;
    public HLCharBigDaddy charBigDaddy;
    public System.Action bigDaddyEnterFinishDelegate;
    /// <summary>
    /// Ensures the big daddy's activation and walk-in in BigDaddyEnter happen only on the first
    /// switch to him.
    /// </summary>
    private bool isBigDaddyHasEnter = false;

    private AudioSource curBGM;
    public AudioSource winAudio;
    public AudioSource overAudio;

    public GameObject gameUI;
    public GameObject InteractIndicator;


    private string season;

    bool uiStartRotation = false;

    public bool UIStartRoration
    {
        get { return uiStartRotation; }
        set { uiStartRotation = value; }
    }

    public System.Action<HLItemController.HLItemID> gainItemDelegate;
    public System.Action playerHurtDelegate;
    private bool _EscapeStageStarted;
    public int CurEnergy;
    public int _EnergyGainAmountThisRound;
    /// <summary>
    /// Set by SwitchChar; DoSwitchChar returns early until the first SwitchChar has run.
    /// </summary>
    private bool canBeSwithChar;

	// Use this for initialization
    public static bool hasInit = false;
	void Awake () 
    {

        // The entrance walks step a fixed amount per frame, so their speed follows this frame
        // rate.
        Application.targetFrameRate = 30;
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        HLUISelectSkill.isInRookieGuide = false;

        DungeonData data = CutSceneManager.Instance.GetCurDungeonData;
        season = data.season;

        // Dungeon values override the inspector defaults only when positive; zero or a negative
        // value keeps the serialized setting.
        if(data.SpawnEnemyCountMax > 0)
        {
            SpawnEnemyCountMax = data.SpawnEnemyCountMax;
        }
        if(data.StartEnemyLimit > 0)
        {
            StartEnemyLimit = data.StartEnemyLimit;
        }


        // HP and enemys refresh interval
        MaxHP = GameDataManager.Instance.MaxHp;
        HP = GameDataManager.Instance.Hp;
        _SpawnStarProbability = GameDataManager.Instance.SpawnStarProbability;

        EnergyAmountInLevel = CutSceneManager.Instance.GetCurDungeonData.GirlState_1;
		MainCharacter = LittleGirl;
        MapSeedList = new List<int>();

        charLittleGirl = LittleGirl.GetComponent<HLCharLittleGirl>();
        charBigDaddy = BigDaddy.GetComponent<HLCharBigDaddy>();

        // Subscribes to static or singleton events; OnDestroy removes these handlers again, so a
        // reloaded scene runs only its own.
        HLSingleton<HLReplay>.Instance.StartInverseReplayCallBack += StartInverseReplay;
        HLSingleton<HLReplay>.Instance.FinishInverseReplayCallback += FinishInverseReplay;
        UILoadingProgress.LoadingProgressFinishCallBack += LoadingProgressFinish;

        // Needs season, which is read from the dungeon data above, so this call must come after
        // it.
        SetSceneFlakeEffect();

        // The code above runs on every scene load; the lines below run only once per process.
        if(hasInit)
        {
            return;
        }

        hasInit = true;
        SkillDataManager.Instance.EquipAddBlood();
        gameUI.SetActive(false);
    }

    void OnDestroy()
    {
        HLSingleton<HLReplay>.Instance.StartInverseReplayCallBack -= StartInverseReplay;
        HLSingleton<HLReplay>.Instance.FinishInverseReplayCallback -= FinishInverseReplay;
        UILoadingProgress.LoadingProgressFinishCallBack -= LoadingProgressFinish;
    }

    /// <summary>
    /// Called when the loading screen finishes. Clearing the pause lets MoveLitteGirl start
    /// stepping, and recording the girl's path here is what DoSwitchChar later plays back in
    /// reverse.
    /// </summary>
    void LoadingProgressFinish()
    {
        isGamePause = false;
        HLSingleton<HLReplay>.Instance.StartRecord(MainCharacter);
        TDGAMission.OnBegin(UILoadingProgress.sectionID + "-" + UILoadingProgress.progressID);
    }
    
    void CreateNewMapSeed()
    {
        // reset seed according to Unity Engine state.
        HLUtil.RenewSeed();
        // The draw happens after the parameterless reseed; reseeding with the drawn value then
        // makes the GenerateMap draws that follow depend on the seed kept in MapSeedList.
        int newSeed = HLUtil.Random(-100, 100);
        Debug.Log("New map seed: " + newSeed);
        MapSeedList.Add(newSeed);
        HLUtil.RenewSeed(newSeed);
    }

    void RemoveEarliestMapSeed()
    {
        if (MapSeedList.Count > 0)
        {
            // Remove(value) deletes the first matching element, which is index 0 itself, so
            // duplicate seeds later in the list are not affected.
            MapSeedList.Remove(MapSeedList[0]);
        }
    }

    // Use this for initialization
	void Start () 
    {
        // The stamina UI may be missing, in which case binding it to the girl is skipped.
        GameObject ui = HLSingleton<HLGameUI>.Instance.GetUI("UIStamina");
        if (ui != null)
        {
            ui.GetComponent<HLUIStamina>()._TrackTarget = LittleGirl.GetComponent<HLCharLittleGirl>();
        }

        // Init map script
        StartStage(HLGameStage.LittleGirlNormal);

        Vector3 bigDaddyPos = HLSingleton<HLMapController>.Instance.StartBlock.gameObject.transform.position;
        BigDaddy.transform.position = bigDaddyPos;
        // The big daddy waits, hidden, on the start block until BigDaddyEnter activates him on the
        // first switch.
        BigDaddy.gameObject.SetActive(false);
        HLSingleton<HLGameUI>.Instance.SwitchUI(MainCharacter.GetComponent<HLMainCharacter>().Type);
        _NextTargetIndicator = HLSingleton<HLGameUI>.Instance.TargetIndicator;
        _NextTargetIndicator.SetTarget(MainCharacter);
        // The day-night cycle stays paused until MoveLitteGirl reaches the game start block and
        // resumes it.
        HLSingleton<HLDayNightController>.Instance.Pause();
        curBGM = HLSingleton<HLDayNightController>.Instance.dayBGM;

        EnterGameAction();

        HLSingleton<HLSpawnEnemyController>.Instance.InitAllGrassList();
    }

    void EnterGameAction()
    {
        SkillDataManager.Instance.InitOneItemTrigger();
        // Input stays off while the girl walks in; MoveLitteGirl turns it back on when she
        // arrives.
        HLSingleton<HLInputController>.Instance.InputEnabled = false;
        Vector3 dir = HLSingleton<HLMapController>.Instance.GameStartBlock.transform.position -
                        charLittleGirl.transform.position;
        // Flattening the direction keeps the character upright when she faces the block.
        dir.y = 0;
        charLittleGirl.transform.forward = dir;
        StartCoroutine(MoveLitteGirl(dir));
    }

    /// <summary>
    /// The direction is fixed when the walk starts. Each frame the loop steps moveSpeed along it
    /// and measures the flat distance left, finishing within 0.2 units; for example, 3 units takes
    /// about 150 frames, or 5 seconds at 30 fps. While paused, it only yields.
    /// </summary>
    System.Collections.IEnumerator MoveLitteGirl(Vector3 dir)
    {
        bool isWalking = true;
        while (isWalking)
        {
            if(!isGamePause)
            {
                charLittleGirl.MoveTo(dir.normalized * moveSpeed, true);
                Vector3 temp = HLSingleton<HLMapController>.Instance.GameStartBlock.transform.position -
                                charLittleGirl.transform.position;
                temp.y = 0;
                if(temp.magnitude <0.2f)
                {
                    // Clearing isWalking is what ends the loop after this frame's yield.
                    isWalking = false;
                    StopCoroutine("MoveLitteGirl");
                    HLSingleton<HLInputController>.Instance.InputEnabled = true;
                    GameStart = true;
                    gameUI.SetActive(true);
                    HLSingleton<HLDayNightController>.Instance.Resume();
                    if(littleGirlEnterFinishDelegate != null)
                    {
                        littleGirlEnterFinishDelegate();
                    }
                }    
            }
			yield return null;
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if (GameStart)
        {
            // If fall to center, died; IsGameOver keeps it to once until a revival clears it.
            if (MainCharacter.transform.position.y < -1 && !IsGameOver)
            {
                IsGameOver = true;
                PlayerDied( MainCharacter.GetComponent<HLMainCharacter>().Type);
            }
        }

        // The value may go slightly below zero; every check only tests whether it is above zero.
        if(CharacterSwitchCDLeft > 0)
        {
            CharacterSwitchCDLeft -= Time.deltaTime;
        }
        
        if(!_EscapeStageStarted && CurEnergy >= EnergyAmountInLevel)
        {
        }

        // DefenceTime counts down only once StartDefend has set DefendBegan, and stops when it
        // reaches zero or less.
        if(DefendBegan)
        {
            if(DefenceTime > 0)
            {
                DefenceTime -= Time.deltaTime;
            }
        }
        
	}

    /// <summary>
    /// Negative amounts are ignored. Once CurEnergy reaches the dungeon's GirlState_2, every later
    /// gain re-points the indicator: with the girl in play it points at the big daddy and marks her
    /// IsEntity. For example, with a threshold of 10, a total of 8 and a gain of 3, the total
    /// becomes 11 and the retarget happens.
    /// </summary>
    public void GainEnergy(int amount)
    {
        if(amount < 0)
        {
            return;
        }
        _EnergyGainAmountThisRound += amount;
        CurEnergy += amount;
        if(CurEnergy >=CutSceneManager.Instance.GetCurDungeonData.GirlState_2)
        {
            if(MainCharacter.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl)
            {
                _NextTargetIndicator.SetTarget(BigDaddy);
                MainCharacter.GetComponent<HLMainCharacter>().IsEntity = true;
            }
            else
            {
                _NextTargetIndicator.SetTarget(MainCharacter);
            }
        }
    }

    /// <summary>
    /// Negative amounts are ignored, so this method can never add energy.
    /// </summary>
    public void LoseEnergy(int amount)
    {
        if(amount < 0)
        {
            return;
        }
        CurEnergy -= amount;
    }
    
    /// <summary>
    /// The order matters: the seed is set first so that the map is generated from it, and enemies
    /// spawn only once the map exists.
    /// </summary>
    public void CreateNewStage()
    {
        CreateNewMapSeed();
        HLSingleton<HLMapController>.Instance.GenerateMap();
        HLSingleton<HLSpawnEnemyController>.Instance.GameStartSpawnEnemy();
    }

    public void ItemSphereSpawned(GameObject itemSphere)
    {
        if(itemSphere == null)
        {
            return;
        }
        HLSingleton<HLSceneController>.Instance.AddObject(itemSphere, HLSceneController.LayerType.Items);
    }

    /// <summary>
    /// isCuttingScene makes every call after the first return at once. Progress bookkeeping: with
    /// Cur 3 and Last 2, Last becomes 3, Cur becomes 4 and Max is set to 4, so Max always follows
    /// Cur.
    /// </summary>
    public void Win()
    {
        if(isCuttingScene)
        {
            return;
        }
        isCuttingScene = true;
		IsWin = true;
        isGamePause = true;
        if(GameDataManager.Instance.LastStage < GameDataManager.Instance.CurPlayerProgress)
        {
            GameDataManager.Instance.LastStage = GameDataManager.Instance.CurPlayerProgress;
        }
        GameDataManager.Instance.CurPlayerProgress++;
        GameDataManager.Instance.MaxPlayerProgress = GameDataManager.Instance.CurPlayerProgress;
        HLSingleton<HLGameUI>.Instance.SetUIActive(false, true);
        HLSingleton<HLGameUI>.Instance.UIExp.SetActive(true);
        HLSingleton<HLGameUI>.Instance.UIHeart.SetActive(true);
        curBGM.Stop();
        winAudio.Play();
        TDGAMission.OnCompleted(UILoadingProgress.sectionID + "-" + UILoadingProgress.progressID);
    }

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(0f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Win");
    }

	/// <summary>
	/// Lowers both enemy counters, so the spawn cap frees a slot. The roll is compared with
	/// _SpawnStarProbability as a percentage: at 25, rolls below 25 drop an energy sphere, which is
	/// placed at a fixed height of 0.45 and given the day or night material for the current period.
	/// </summary>
	public void EnemyDied(GameObject enemy)
	{
		EnemyCount -= 1;
        CurSpawnEnemyCount -= 1;
        float roll = HLUtil.Random(0, 100);
        if(roll < _SpawnStarProbability)
        {
            Vector3 pos = enemy.transform.position;
            pos.y = 0.45f;
            GameObject star = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            star.transform.position = pos;
            if (HLSingleton<HLDayNightController>.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Day)
            {
                star.GetComponent<HLEnergySphere>().SetMaterial(HLSingleton<HLSceneController>.Instance.energyDayMaterial);
            }
            else
            {
                star.GetComponent<HLEnergySphere>().SetMaterial(HLSingleton<HLSceneController>.Instance.energyNightMaterial);

            }
        }

        SkillDataManager.Instance.RecoverBulletTrigger();
        int goldCount = SkillDataManager.Instance.EnemyDropGoldTrigger();
        EnemyDiedSpawnGold(goldCount, enemy.transform.position);
    }

    /// <summary>
    /// Scatters the coins in a 3 × 3 square centred on the position, on the ground plane, and
    /// copies the prefab's scale onto each one. A count of zero or less spawns none.
    /// </summary>
    public void EnemyDiedSpawnGold(int count, Vector3 position)
    {
        for (int i = 0; i < count; i++)
        {
            // random pos base
            float x = UnityEngine.Random.Range(-1.5f, 1.5f);
            float z = UnityEngine.Random.Range(-1.5f, 1.5f);
            Vector3 goldPosition = new Vector3(position.x + x, 0f, position.z + z);
            GameObject gold = GameObject.Instantiate(HLItemController.Instance.ItemGold);
            gold.transform.position = goldPosition;
            gold.transform.localScale = HLItemController.Instance.ItemGold.transform.localScale;
        }
    }

    /// <summary>
    /// Hides the game UI and hands off to RecoveryOption, which either offers a revival or ends the
    /// run.
    /// </summary>
    public void PlayerDied(HLMainCharacter.HLCharType type)
    {
        string gameOverDescription = "GameOver_";
        if (type == HLMainCharacter.HLCharType.BigDaddy)
        {
            gameOverDescription += "Man";
        }
        else
        {
            gameOverDescription += "Girl";
        }
        gameUI.SetActive(false);
        RecoveryOption();

    }
    
    /// <summary>
    /// Records the reached stage, resets progress to stage 1 and reinitialises the player data,
    /// then PlayerPrefs.Save writes it all to storage.
    /// </summary>
    public void GameOver()
    {
        HLSingleton<HLGameUI>.Instance.ShowResultUI();
        GameDataManager.Instance.LastStage = GameDataManager.Instance.CurPlayerProgress;
        GameDataManager.Instance.CurPlayerProgress = 1;
        GameDataManager.Instance.InitData();
        PlayerPrefs.Save();
        TDGAMission.OnFailed(UILoadingProgress.sectionID + "-" + UILoadingProgress.progressID, "角色死亡");
    }

    public void PlayerRecovery()
    {
        // Clearing IsGameOver lets Update's fall check trigger again after the revival.
        IsGameOver = false;
        isGamePause = false;
        GameDataManager.Instance.PlayerRecoveryCount += 1;
        HLSingleton<HLGameUI>.Instance.SetUIActive(true, false);
        HLSingleton<HLCameraController>.Instance.PlayerRecovery();
        gameUI.SetActive(true);
    }

    /// <summary>
    /// When revival is allowed, shows a message box with the price and routes the player's answer
    /// to MessageResult; otherwise the run ends at once.
    /// </summary>
    public void RecoveryOption()
    {
        if (GameDataManager.Instance.CanRecovery)
        {
            string message = LanguageManager.Instance.GetLanguageString(154);
            int price = GameDataManager.Instance.PlayerRecoveryGold;
            HLSingleton<HLGameUI>.Instance.playerRecoveryUI.GetComponent<SpriteMessageBox>().Show(message, price, MessageResult);
        }
        else
        {
            GameOver();
        }
    }

    /// <summary>
    /// b is whether the player accepted. A free revival skips payment. If coins are short, for
    /// example 50 against a price of 100, only a tip is shown and the box stays open. A paid
    /// revival deducts the price and refreshes the gold label. Declining ends the run.
    /// </summary>
    void MessageResult(bool b, GameObject go, bool isFree)
    {
        if (b)
        {
            if (isFree)
            {
                MainCharacter.GetComponent<HLMainCharacter>().Recovery();
                go.SetActive(false);
            }
            else if (GameDataManager.Instance.PlayerCoin < GameDataManager.Instance.PlayerRecoveryGold)
            {
                HLSingleton<ScreenUITip>.Instance.Show("[b]"+LanguageManager.Instance.GetLanguageString(146)+"[-]");
            }
            else
            {
                MainCharacter.GetComponent<HLMainCharacter>().Recovery();
                go.SetActive(false);
                GameDataManager.Instance.PlayerCoin -= GameDataManager.Instance.PlayerRecoveryGold;
                HLSingleton<HLGameUI>.Instance.UpdateGoldLabel();
            }
        }
        else
        {
            GameOver();
        }
    }

    /// <summary>
    /// Setting isGamePause also makes HLInputController ignore all input.
    /// </summary>
    public void PlayGameOverAudio()
    {
        IsGameOver = true;
        isGamePause = true;
        curBGM.Stop();
        overAudio.Play();
        HLSingleton<HLGameUI>.Instance.SetUIActive(false, true);
    }

    /// <summary>
    /// Besides pointing the indicator at the finish, _EscapeStageStarted makes the switch methods
    /// skip the dawn, the recording, the shadow target and the camera zoom.
    /// </summary>
    public void PrepareForEscape()
    {
        _EscapeStageStarted = true;
        HLSingleton<HLDayNightController>.Instance.Pause();
        _NextTargetIndicator.SetTarget(HLSingleton<HLMapController>.Instance.FinishBlock);
    }

    public void StartDefend()
    {
        // This flag starts the DefenceTime countdown in Update.
        DefendBegan = true;
        LittleGrilOutBoxForPrey();
    }

    public void LittleGrilOutBoxForPrey()
    {
        LittleGirl.GetComponent<HLMainCharacter>().stat = HLMainCharacter.HLMainCharStatus.StartPrey;
        LittleGirl.GetComponent<HLMainCharacter>().StopHiding();
        LittleGirl.GetComponent<HLMainCharacter>().CharacterDisabled();
    }

    /// <summary>
    /// Ends the level: input is frozen, the girl plays her exit, the big daddy is disabled and
    /// every enemy is cleared from the scene.
    /// </summary>
    public void EscapeSucceed()
    {
        IsWin = true;
		HLSingleton<HLInputController>.Instance.SetEnable(false);
        LittleGirl.GetComponent<HLCharLittleGirl>().OutLevelAction();
        BigDaddy.GetComponent<HLMainCharacter>().CharacterDisabled();
        HLSingleton<HLSceneController>.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Enemy);
    }
    
    // character management
    public void SwitchChar(bool forceSwitch = false)
    {
        // CharSwitching guards against re-entry; it is cleared either by MoveBigDaddy on the first
        // arrival or by SwitchCharFinished.
        if(CharSwitching)
        {
            return;
        }
        // The cooldown only applies when leaving the little girl, and forceSwitch ignores it.
        if(!forceSwitch &&
            MainCharacter.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl &&
            CharacterSwitchCDLeft > 0.0f)
        {

            return;
        }

        CharSwitching = true;
        canBeSwithChar = true;
        HLSingleton<HLInputController>.Instance.SetEnable(false);
        CharacterSwitchCDLeft = CharacterSwitchCD;
        MainCharacter.GetComponent<HLCreature>().DisableAutoMove();
        MainCharacter.GetComponent<HLCreature>().InputMove = false;
        // The character is made invulnerable with a duration of 10000 and starts hiding, so it
        // cannot be hurt while the switch plays out; the Switch methods call Invunerable(-1) on
        // the incoming character.
        MainCharacter.GetComponent<HLMainCharacter>().Invunerable(10000f);
        MainCharacter.GetComponent<HLMainCharacter>().StartHiding();
    }

    void StartInverseReplay()
    {
        // During reverse playback the camera follows the girl's shadow, and both colliders are off
        // so that neither character collides while it runs.
        HLSingleton<HLCameraController>.Instance.Target = HLSingleton<HLReplay>.Instance.LittleGirlShadow;
        HLSingleton<HLInputController>.Instance.InputEnabled = false;
        LittleGirl.GetComponent<BoxCollider>().enabled = false;
        BigDaddy.GetComponent<BoxCollider>().enabled = false;
    }

    void FinishInverseReplay()
    {
        LittleGirl.GetComponent<BoxCollider>().enabled = true;
        BigDaddy.GetComponent<BoxCollider>().enabled = true;
        // Colliders come back before SwitchBigDaddy, which then hands control to the big daddy.
        SwitchBigDaddy();
    }

    public void DoSwitchChar()
    {
        if(!canBeSwithChar)
        {
            return;
        }

        // Leaving the girl stops her recording and plays it backwards; the shadow's collider stays
        // off until SwitchBigDaddy turns it back on.
        if(MainCharacter == LittleGirl)
        {
            HLSingleton<HLReplay>.Instance.StopRecord();
            HLSingleton<HLReplay>.Instance.InverseReplay();
            HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            SwitchLittleGirl();
        }
        // Runs on whichever object is MainCharacter once the branch above has finished.
        MainCharacter.GetComponent<HLMainCharacter>().InitItemDict();
    }

    void SwitchLittleGirl()
    {
        MainCharacter = LittleGirl;
        Stage = HLGameStage.LittleGirlNormal;
        MainCharacter.GetComponent<HLMainCharacter>().Invunerable(-1);
        HLSingleton<HLSceneController>.Instance.ShowLayer(HLSceneController.LayerType.Energies);
        HLSingleton<HLSceneController>.Instance.ReplaceEnergyMaterial(HLSingleton<HLSceneController>.Instance.energyDayMaterial);

        // Dawn and a fresh recording start only before the escape stage.
        if(!_EscapeStageStarted)
        {
            HLSingleton<HLDayNightController>.Instance.DawnBegin();
            HLSingleton<HLReplay>.Instance.StartRecord(MainCharacter);
        }
        MainCharacter.GetComponent<HLMainCharacter>().StopHiding();
        HLSingleton<HLCameraController>.Instance.Target = MainCharacter;
        HLSingleton<HLGameUI>.Instance.SwitchUI(MainCharacter.GetComponent<HLMainCharacter>().Type);
        HLSingleton<HLSceneController>.Instance.ResetScene();
    }

    void SwitchBigDaddy()
    {
        
        if(!_EscapeStageStarted)
        {
            _NextTargetIndicator.SetTarget(HLSingleton<HLReplay>.Instance.LittleGirlShadow);
        }
        
        MainCharacter = BigDaddy;
        Stage = HLGameStage.BigDaddyNormal;
        MainCharacter.GetComponent<HLMainCharacter>().Invunerable(-1);
        BigDaddyEnter();
        HLSingleton<HLSceneController>.Instance.ReplaceEnergyMaterial(HLSingleton<HLSceneController>.Instance.energyNightMaterial);
        MainCharacter.GetComponent<HLMainCharacter>().StopHiding();
        HLSingleton<HLCameraController>.Instance.Target = MainCharacter;
        HLSingleton<HLGameUI>.Instance.SwitchUI(MainCharacter.GetComponent<HLMainCharacter>().Type);

        HLSingleton<HLSceneController>.Instance.ResetScene();
        HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<HLCharShadow>().spotLight.SetActive(true);
        HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Runs the walk-in only the first time. Clearing GameStart stops Update's fall check while he
    /// walks, and the night music starts together with his arrival.
    /// </summary>
    void BigDaddyEnter()
    {
        if(!isBigDaddyHasEnter)
        {
            isBigDaddyHasEnter = true;
            BigDaddy.SetActive(true);
            GameStart = false;
            Vector3 dir = HLSingleton<HLMapController>.Instance.GameStartBlock.transform.position -
                        charBigDaddy.transform.position;
            dir.y = 0;
            charBigDaddy.transform.forward = dir;
            StartCoroutine(MoveBigDaddy(dir));
            HLSingleton<HLDayNightController>.Instance.PlayNightBGM();
            curBGM = HLSingleton<HLDayNightController>.Instance.nightBGM;
            charBigDaddy.SetWeapon(charBigDaddy.curWeapon.id);
        }
    }

    /// <summary>
    /// Unlike the girl's walk, this one does not wait on isGamePause. On arrival it also clears
    /// CharSwitching, which ends the first switch.
    /// </summary>
    System.Collections.IEnumerator MoveBigDaddy(Vector3 dir)
    {
        bool isWalking = true;
        while (isWalking)
        {
            charBigDaddy.MoveTo(dir.normalized * moveSpeed, true);
            Vector3 temp = HLSingleton<HLMapController>.Instance.GameStartBlock.transform.position -
                            charBigDaddy.transform.position;
            temp.y = 0;
            if(temp.magnitude <0.2f)
            {
                isWalking = false;
                StopCoroutine("MoveBigDaddy");
                HLSingleton<HLInputController>.Instance.InputEnabled = true;
                GameStart = true;
                CharSwitching = false;
                HLSingleton<HLDayNightController>.Instance.Resume();
                if(bigDaddyEnterFinishDelegate != null)
                {
                    bigDaddyEnterFinishDelegate();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ends a switch that needs no walk-in, and picks the day or night music from the stage that
    /// has just been set.
    /// </summary>
    public void SwitchCharFinished()
    {
        CharSwitching = false;
        if(!_EscapeStageStarted)
        {
            HLSingleton<HLCameraController>.Instance.ZoomOut(HLSingleton<HLCameraController>.Instance.OriginalDistance, Time.deltaTime * 20);
        }
        if(Stage == HLGameStage.BigDaddyNormal)
        {
            HLSingleton<HLDayNightController>.Instance.PlayNightBGM();
            curBGM = HLSingleton<HLDayNightController>.Instance.nightBGM;
        }
        else if(Stage == HLGameStage.LittleGirlNormal)
        {
            HLSingleton<HLDayNightController>.Instance.PlayDayBGM();
            curBGM = HLSingleton<HLDayNightController>.Instance.dayBGM;
        }
    }

    public void EnableCharMovement()
    {
        HLSingleton<HLInputController>.Instance.SetEnable(true);
        HLSingleton<HLDayNightController>.Instance.Resume();
        // If the girl was flying when movement is handed back, her flight is stopped.
        if(charLittleGirl.stat == HLMainCharacter.HLMainCharStatus.Flying)
        {
            charLittleGirl.StopNormalAction();
        }
    }

    // start another stage: usually when you lose charactor
    public void StartStage(HLGameStage stage)
    {
        // With debugging on, no map is built; the character is placed at the origin instead.
        if(HLSingleton<HLDebugController>.Instance._DebugEnabled)
        {
            MainCharacter.transform.position = Vector3.zero;
            HLSingleton<HLCameraController>.Instance.Target = MainCharacter;
            return;
        }

        // create a new map
        if(stage == HLGameStage.LittleGirlNormal)
        {
            CreateNewStage();
        }
        
        Stage = stage;
        ResetLevel();
        Vector3 pos = HLSingleton<HLMapController>.Instance.StartBlock.gameObject.transform.position;
        MainCharacter.transform.position = pos;
        HLSingleton<HLCameraController>.Instance.Target = MainCharacter;
    }

    public void InitBigDaddyStage()
    {
        MainCharacter = BigDaddy;
        // Starts the inverse replay and then the replay for the big daddy's stage.
        HLSingleton<HLReplay>.Instance.InverseReplay();
        HLSingleton<HLReplay>.Instance.Replay();
        HLSingleton<HLGameUI>.Instance.SwitchUI(HLMainCharacter.HLCharType.BigDaddy);
    }
    
    public void InitLittleGirlStage()
    {
        MainCharacter = LittleGirl;
        HLSingleton<HLReplay>.Instance.StopRecord();
        HLSingleton<HLGameUI>.Instance.SwitchUI(HLMainCharacter.HLCharType.LittleGirl);
    }

    public void ResetLevel()
    {
        EnemyCount = 0;
        HLSingleton<HLSceneController>.Instance.ResetScene();
        if(Stage == HLGameStage.LittleGirlNormal)
        {
            InitLittleGirlStage();
        }
        else if(Stage == HLGameStage.BigDaddyNormal)
        {
            InitBigDaddyStage();
        }
    }
    public void ToFinish()
    {

        // Places the character 2 units along x and 2 units above the finish block.
        Vector3 pos = HLSingleton<HLMapController>.Instance.FinishBlock.gameObject.transform.position;
        pos.x += 2.0f;
        pos.y += 2.0f;
        MainCharacter.transform.position = pos;
    }


    public bool SpawnEnemyCountIsMax()
    {
        // For example, with a cap of 5 and 5 spawned it returns true; each EnemyDied lowers the
        // count again.
        return CurSpawnEnemyCount >= SpawnEnemyCountMax;
    }

    public void BigDaddySpawn()
    {
        BigDaddy.transform.GetComponent<HLCharBigDaddy>().SpawnAction();
    }


    public void setGirlMainCharcater()
    {
        MainCharacter = LittleGirl;
    }

    public void setDaddyMainCharcater()
    {
        MainCharacter = BigDaddy;
    }

    public void setMainCharacterPosition(Vector3 pos)
    {
        MainCharacter.GetComponent<HLMainCharacter>().SetCharacterPosition(pos);
    }

    void SetSceneFlakeEffect()
    {
        // Every flake effect is turned off first, so at most one stays on. An unknown season
        // leaves them all off, and winter needs the list to hold at least four entries.
        for (int i = 0; i < HLSingleton<HLCameraController>.Instance.flakes.Count; i++)
        {
            HLSingleton<HLCameraController>.Instance.flakes[i].SetActive(false);
        }
        if (season == "spring")
        {
            HLSingleton<HLCameraController>.Instance.flakes[0].SetActive(true);
        }
        else if (season == "summer")
        {
            HLSingleton<HLCameraController>.Instance.flakes[1].SetActive(true);
        }
        else if (season == "autumn")
        {
            HLSingleton<HLCameraController>.Instance.flakes[2].SetActive(true);
        }
        else if (season == "winter")
        {
            HLSingleton<HLCameraController>.Instance.flakes[3].SetActive(true);
        }
    }

    void OnGUI()
    {
        if(isGamePause)
        {
        }
    }
}
