/*
 * Drives the player girl of the second tutorial. When loading finishes she walks herself to the
 * start block; after that, FixedUpdate moves her from camera-relative input, and Update spends and
 * refills flying stamina and makes her blink after a hit. Trigger handlers apply enemy damage and
 * death, kill her in water, play the star sound and deliver carried energy to the finish block,
 * which ends the level once GameController's energy target is met. Switching to the big character
 * makes her hide in a box and starts a chain of callbacks: cartoon playback, the HLReplay_2
 * reverse replay, a camera zoom-out, and finally the big character taking over. She shares
 * CanOperate, isGamePause, HP, energy and the cartoon flags with GameController's singleton, which
 * gates her movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public class CharLittleGirl_2 : MonoBehaviour
{
    /// <summary>
    /// Set to the same value as Speed on every SetGirlSpeed call.
    /// </summary>
    public float InitialSpeed;
    /// <summary>
    /// Refreshed each frame while flying with exhausted stamina; on the ground the exhausted flag
    /// clears only once staminaRecoveryTime has passed since this time.
    /// </summary>
    private float lastExhaustTime;
    private bool isRecoveringFromExhaust;
    private float staminaRecoveryTime;
    public float Speed = 3f;
    /// <summary>
    /// With the defaults, a full 10 stamina lasts 10 / 5 = 2 s of flight and refills from empty in
    /// 2 s on the ground.
    /// </summary>
    public float Stamina = 10f;
    public float MaxStamina = 10f;
    public float StaminaPercentage = 1f;
    public float StaminaUsagePerSecond = 5f;
    public float StaminaRecoveryPerSecond = 5f;
    public int needTouchStarNums = 2;
    /// <summary>
    /// Flying eases toward this height. Water contact kills only when she is above waterHeight and
    /// not flying.
    /// </summary>
    public float flyingHeight = 0.5f;
    public float waterHeight = 0.35f;
    public float flyingMultiplier = 10f;
    /// <summary>
    /// Percent of Speed lost while carrying energy. At 50, Speed 3 drops to 3 × (1 − 50/100) = 1.5,
    /// and putting the energy down restores 1.5 × 100 / 50 = 3. The value must stay below 100, or
    /// the restoring divisor becomes zero.
    /// </summary>
    public float pickUpSpeed = 50f;
    /// <summary>
    /// Per-frame step of the scripted walk to the start block, scaled by Speed in MoveTo: 0.02 × 3
    /// = 0.06 units.
    /// </summary>
    private float moveSpeed = 0.02f;
    public Vector3 MoveDirection;
    public Animator ModelAnimator;
    public Rigidbody rigidbody;
    public CapsuleCollider capsuleCollider;     // 玩家的碰撞框
    public BoxCollider boxCollider;
    public AudioSource audioGainStar;
    public AudioSource audioPutIntPool;
    public int curTouchStarNums;        // 当前吃到的星星数量
    public bool hasTouchAllStars;       // 吃到了所有的星星
    public float originalheight;
    public bool isFlying;        // 是否在飞行中
    public bool isDead;           // 检测玩家死亡
    public Light MainLight;      // 小女孩身上的元素
    public Light MainLight_Night;    // 小女孩身上的月亮
    public SmoothFollow smoothFollow;
    public GameObject BigDaddy;
    public bool isBeginNight;   
    public GameObject Model;    
    protected GameObject MeshBody;
    public Animator windmill_Fly;
    public RookieGuideUIStar uiStar;
    public bool isPickUp;
    public GameObject pickUpEnergy;
    public GameObject FaceTo; // describe the direction
    private GameObject windMill;
    public UIInteractButton_2 interactBtn;
    public HLChestEnergyTip finishTip;
    public bool canFly = false;
    public static Action<int> PlayCartoonDelegate;
    public GameObject statusArea;
    /// <summary>
    /// On a hit, curTime marks the start of hurtInterval. During it, enemy contact does no further
    /// damage and the mesh renderer toggles every blinkCD seconds, about 40 toggles over the
    /// default 2 s.
    /// </summary>
    public float hurtInterval = 2f;
    private float blinkCD = .05f;
    private float curTime;
    public bool isInInvincible;
    private float blinkCurTime;
    private bool isInHiding;
    /// <summary>
    /// Lets the death branch of OnTriggerStay run only once.
    /// </summary>
    private bool isFail = false;
    public bool InGrass;

    private void Awake()
    {
        RenderSettings.ambientIntensity = 0;
        // Get the components from character
        ModelAnimator = GetComponentInChildren<Animator>();
        rigidbody = GetComponent<Rigidbody>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        boxCollider = GetComponent<BoxCollider>();
        audioGainStar = GetComponent<AudioSource>();
		windMill = GameObject.FindWithTag ("windWillPivot");
        Model = transform.FindChild("Model").gameObject;
        MeshBody = Model.transform.FindChild("MeshBody").gameObject;
        windmill_Fly = Model.transform.FindChild("Windmill_Fly").GetComponent<Animator>();
        BigDaddy.SetActive(false);
        // The camera follows the girl until ZoomOutFinish or PlayCartoonFinish retargets it to the
        // big character.
        smoothFollow.Target = gameObject;
        FaceTo = transform.FindChild("FaceTo").gameObject;
        pickUpEnergy.SetActive(false);
        // Subscribes with Delegate.Combine so other listeners on the static delegate are kept;
        // OnDestroy removes it again.
        ScenarioLogic.PlayFinishDelegate = (Action<int>)Delegate.Combine(ScenarioLogic.PlayFinishDelegate, new Action<int>(PlayCartoonFinish));
        statusArea.SetActive(false);
        gameUI.SetActive(false);
    }
    void Start()
    {
        // The start and finish of the reverse replay drive StartInverse and FinishInverseReplay;
        // the end of loading starts the walk to the start block.
        HLSingleton<HLReplay_2>.Instance.StartInverseReplayCallBack = (Action)Delegate.Combine(HLSingleton<HLReplay_2>.Instance.StartInverseReplayCallBack, new Action(StartInverse));
        HLSingleton<HLReplay_2>.Instance.FinishInverseReplayCallback = (Action)Delegate.Combine(HLSingleton<HLReplay_2>.Instance.FinishInverseReplayCallback, new Action(FinishInverseReplay));
        UILoadingProgress.LoadingProgressFinishCallBack = (Action)Delegate.Combine(UILoadingProgress.LoadingProgressFinishCallBack, new Action(EnterGameAction));
        // Recording of the girl's movement begins at once; StartHiding stops it before the reverse
        // replay.
        HLSingleton<HLReplay_2>.Instance.StartRecord(this.gameObject);
        smoothFollow.ZoomOutFinishDelegate = (Action)Delegate.Combine(smoothFollow.ZoomOutFinishDelegate, new Action(ZoomOutFinish));
    }

    // Takes back what Awake and Start subscribed, so a reloaded guide calls no handler of this
    // destroyed girl. The replay may already be gone with the scene.
    void OnDestroy()
    {
        ScenarioLogic.PlayFinishDelegate = (Action<int>)Delegate.Remove(ScenarioLogic.PlayFinishDelegate, new Action<int>(PlayCartoonFinish));
        HLReplay_2 replay = HLSingleton<HLReplay_2>.Instance;
        if (replay != null)
        {
            replay.StartInverseReplayCallBack = (Action)Delegate.Remove(replay.StartInverseReplayCallBack, new Action(StartInverse));
            replay.FinishInverseReplayCallback = (Action)Delegate.Remove(replay.FinishInverseReplayCallback, new Action(FinishInverseReplay));
        }
        UILoadingProgress.LoadingProgressFinishCallBack = (Action)Delegate.Remove(UILoadingProgress.LoadingProgressFinishCallBack, new Action(EnterGameAction));
        smoothFollow.ZoomOutFinishDelegate = (Action)Delegate.Remove(smoothFollow.ZoomOutFinishDelegate, new Action(ZoomOutFinish));
    }

    /// <summary>
    /// Turns the girl toward GameStartBlock with y zeroed so she does not tilt, then starts the
    /// walk that ends by handing control to the player.
    /// </summary>
    private void EnterGameAction()
    {
        TDGAMission.OnBegin("tutorial 2");
        Vector3 dir = HLSingleton<GameController>.Instance.GameStartBlock.position - transform.position;
        dir.y = 0;
        transform.forward = dir;
        StartCoroutine(MoveLitteGirl(dir));
    }
    /// <summary>
    /// Steps in one fixed direction each frame without reading input, and checks arrival on
    /// horizontal distance only. A 0.06 step is shorter than the 0.2-wide stop window around the
    /// block, so a straight approach cannot step across it. Arrival enables control, the timer, the
    /// day-night cycle and the game UI.
    /// </summary>
    IEnumerator MoveLitteGirl(Vector3 dir)
    {
        bool isMove = true;
        while (isMove)
        {
            MoveTo(dir.normalized * moveSpeed);
            ModelAnimator.SetBool("Moving", true);
            Vector3 temp = HLSingleton<GameController>.Instance.GameStartBlock.position - transform.position;
            temp.y = 0;
            if (temp.magnitude < 0.1f)
            {
                isMove = false;
                StopCoroutine("MoveLitteGirl");
                HLSingleton<GameController>.Instance.CanOperate = true;
                ModelAnimator.SetBool("Moving", false);
                HLSingleton<GameController>.Instance.startTime = true;
                HLSingleton<HLDayNightController_2>.Instance.Resume();
                TimePanel_2.SetActive(true);
                gameUI.SetActive(true);
            }
            yield return null;
        }
    }
    /// <summary>
    /// 物理运动的这里的运动
    /// </summary>
    private void FixedUpdate()
    {
        // Input is ignored until the walk-in finishes, and while she is dead, hidden in the box or
        // the game is paused; the animator Moving flag keeps its last value.
        if (!HLSingleton<GameController>.Instance.CanOperate || isDead || isInHiding || HLSingleton<GameController>.Instance.isGamePause)
        {
            return;
        }
        float HAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        float VAxis = CrossPlatformInputManager.GetAxis("Vertical");
        MoveTo(HAxis, VAxis, Time.fixedDeltaTime);
    }

    /// <summary>
    /// Turns stick axes into a world step relative to the camera's yaw only, so camera pitch never
    /// tilts the movement.
    /// </summary>
    public void MoveTo(float HAxis, float VAxis, float deltaTime)
    {
        // With no input, the walk animation is cleared and position and facing stay unchanged.
        if (Mathf.Approximately(HAxis, 0.0f) && Mathf.Approximately(VAxis, 0.0f))
        {
            ModelAnimator.SetBool("Moving", false);
            return;
        }
        // While flying, the fly pose is shown instead of the walk.
        if (isFlying == false)
        {
            ModelAnimator.SetBool("Moving", true);
        }
        else
        {
            ModelAnimator.SetBool("Moving", false);
        }

        float H, V;
        H = HAxis;
        V = VAxis;

        // Example: with the camera yawed 90°, pressing forward (V = 1) rotates (0,0,1) to (1,0,0),
        // so the girl moves along world +x.
        Vector3 angleEuler = Camera.main.transform.eulerAngles;
        angleEuler.x = 0;
        angleEuler.z = 0;
        Vector3 vRight = new Vector3(H, 0, 0);
        vRight = Quaternion.Euler(angleEuler) * vRight;
        Vector3 vForward = new Vector3(0, 0, V);
        vForward = Quaternion.Euler(angleEuler) * vForward;
        H = vRight.x + vForward.x;
        V = vRight.z + vForward.z;

        Vector3 deltaPos = new Vector3(H, 0, V);
        // Normalizing keeps diagonal input as fast as straight input. With Speed 3 and a 0.02 s
        // fixed step she covers 0.06 units per physics step.
        deltaPos.Normalize();
        MoveTo(deltaPos * deltaTime);
    }

    /// <summary>
    /// Scales the step by Speed, faces the destination and moves the transform directly rather than
    /// through the rigidbody. MoveDirection keeps the last step.
    /// </summary>
    public void MoveTo(Vector3 deltaPos)
    {
        deltaPos *= Speed;

        Vector3 newPos = transform.position + deltaPos;
        transform.LookAt(newPos);
        MoveDirection = newPos - transform.position;
        transform.position = newPos;
    }

    /// <summary>
    /// Flight spends stamina each frame and time on the ground refills it. checkStamina clamps the
    /// value and sets or clears the exhausted flag.
    /// </summary>
    private void Update()
    {
        if (isDead)
        {
            return;
        }
        if (isFlying) {
            Flying();
            Stamina = checkStamina(Stamina - StaminaUsagePerSecond * Time.deltaTime, MaxStamina);
            if (isRecoveringFromExhaust) {
                lastExhaustTime = Time.time;
            }
        } else {
            Landing();
            // Time to refill from empty: 10 / 5 = 2 s with the defaults.
            staminaRecoveryTime = MaxStamina / StaminaRecoveryPerSecond;
            if (isRecoveringFromExhaust && Stamina > 0 && Time.time - lastExhaustTime > staminaRecoveryTime) {
                isRecoveringFromExhaust = false;
            }
            Stamina = checkStamina(Stamina + StaminaRecoveryPerSecond * Time.deltaTime, MaxStamina);
        }
        StaminaPercentage = Stamina / MaxStamina;
        // Empty stamina ends flight, and the next frame takes the Landing branch. The exact zero
        // comparison holds because checkStamina clamps to 0.
        if (Stamina == 0 && isFlying) {
            isFlying = false;
        }

        if (isInInvincible) {
            // While she is hidden the blink pauses, and the renderer stays enabled as StartHiding
            // left it.
            if(isInHiding)
            {
                return;
            }
            if (Time.time - curTime < hurtInterval) {
                if (Time.time - blinkCurTime >= blinkCD) {
                    blinkCurTime = Time.time;
                    MeshBodyRender.enabled = !MeshBodyRender.enabled;
                }
            } else {
                isInInvincible = false;
            }

        } else {
            MeshBodyRender.enabled = true;
        }
    }

    /// <summary>
    /// Damage repeats while an enemy stays in contact: 2 HP every hurtInterval, so the default 8 HP
    /// lasts four hits. HP below 2 is not reduced further.
    /// </summary>
    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "Enemy")
        {
            // No damage once the game is won or lost, or while she is hidden.
            if (smoothFollow.gameWin || smoothFollow.gameOver || isInHiding) {
                return;
            }
            if (Time.time - curTime >= hurtInterval) {
                curTime = Time.time;

                    Debug.Log("hurt");

                if (HLSingleton<GameController>.Instance.HP >= 2) {
                    HLSingleton<GameController>.Instance.HP -= 2;

                    ModelAnimator.SetTrigger("HurtTrigger");
                    isInInvincible = true;
                }

            }
        }

        // This death check runs for any trigger she stays in, not only enemies.
        if (HLSingleton<GameController>.Instance.HP <= 0) {
            if(isFail) {
                return;
            }
            isFail = true;
            Debug.LogWarning("death");
            ModelAnimator.SetBool("IsDead", true);
            HLSingleton<GameController>.Instance.GameOver();
            TDGAMission.OnFailed("tutorial 2", "角色死亡");
        }
    }

    /// <summary>
    /// Clamps stamina to 0..maxStamina. Overfilling clears the exhausted flag and running dry sets
    /// it; values in range pass through and leave the flag as it was.
    /// </summary>
    float checkStamina(float stamina,float maxStamina) {
        if (stamina > maxStamina) {
            stamina = maxStamina;
            isRecoveringFromExhaust = false;
        } else if (stamina < 0) {
            stamina = 0;
            isRecoveringFromExhaust = true;
        }
        return stamina;
    }

    /// <summary>
    /// Falling into water: gravity is turned on and the capsule disabled so she drops, then Fail
    /// respawns her.
    /// </summary>
    public void Death()
    {
        rigidbody.useGravity = true;
        capsuleCollider.enabled = false;
        ModelAnimator.SetBool("Moving", false);
        StartCoroutine(Fail());
    }

    /// <summary>
    /// After 0.6 s she is placed on startBlock with collider and gravity restored; HP and carried
    /// energy are left as they are.
    /// </summary>
    IEnumerator Fail()
    {
        yield return new WaitForSeconds(0.6f);
        transform.position = HLSingleton<GameController>.Instance.startBlock.position;
        capsuleCollider.enabled = true;
        rigidbody.useGravity = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (isDead == true)
        {
            return;
        }
        if(other.gameObject.tag =="GroundCollider")
        {
        }
        else if(other.gameObject.tag =="Water")
        {
            // Water kills only when she is walking above waterHeight; flying over it is harmless.
            if (transform.position.y > waterHeight && isFlying == false)
            {
                Death();
            }
        }
        else if(other.gameObject.tag == "Star")
        {
            audioGainStar.Play();
        }
        else if (other.gameObject.tag == "BigDaddy")
        {
        }
        else if (other.gameObject.tag == "Chest")
        {
        }
        else if (other.gameObject.name == "FinishBlock")
        {
            // Delivering carried energy counts one unit, ends the carry pose and restores the
            // speed PickUpEnergy lowered.
            if (isPickUp)
            {
                Debug.LogWarning("FinishBlock");
                HLSingleton<GameController>.Instance.curEnergy ++;
                pickUpEnergy.SetActive(false);
                PutDownAction();
                SetGirlSpeed((Speed * 100)/ (100 - pickUpSpeed));
                finishTip.SetEnergyCount(HLSingleton<GameController>.Instance.ExitlNeedEnergy, HLSingleton<GameController>.Instance.curEnergy);
                
                isPickUp = false;
                CollectionStars.AddStar(1);
                audioPutIntPool.Play();
            }
            // Runs on every touch, so a visit without energy also ends the level once enough is
            // stored. With ExitlNeedEnergy 3, the third delivery disables the block's collider so
            // the win starts only once, pauses the game and plays CutScene.
            if (!isPickUp && HLSingleton<GameController>.Instance.curEnergy >= HLSingleton<GameController>.Instance.ExitlNeedEnergy)
            {
                other.gameObject.GetComponent<BoxCollider>().enabled = false;
                HLSingleton<GameController>.Instance.isGamePause = true;
                StartCoroutine(CutScene());
                TDGAMission.OnCompleted("tutorial 2");
                pauseUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the win pose first; after 1 s the tutorial progress advances and the restart button
    /// appears.
    /// </summary>
    IEnumerator CutScene()
    {
        WinAction();
        yield return new WaitForSeconds(1.0f);
        Singleton<GameDataManager>.Instance.CurRookieGuideProgress++;
        restartBtn.SetActive(true);
    }

    public IEnumerator StartInverseReplay()
    {
        yield return new WaitForSeconds(0.5f);
        HLSingleton<HLReplay_2>.Instance.InverseReplay();
    }

    public GameObject restartBtn;
    public GameObject finishBlock;

    public GameObject gameUI;
    public GameObject uiRoot;
    public GameObject pauseUI;
    /// <summary>
    /// Hides all UI while the replay runs backwards.
    /// </summary>
    void StartInverse()
    {
        gameUI.SetActive(false);
        uiRoot.SetActive(false);
    }

    /// <summary>
    /// Follows the zoom-out started by FinishInverseReplay. The first time, it pauses the replay
    /// and plays cartoon 2, which PlayCartoonFinish continues; later times resume play at once with
    /// the camera on the big character.
    /// </summary>
    void ZoomOutFinish()
    {
        HLSingleton<GameController>.Instance.UILittleGirl.SetActive(false);
        if (!HLSingleton<GameController>.Instance.hasPlaySecondCartoon)
        {
            HLSingleton<HLReplay_2>.Instance.Pause();
            if (PlayCartoonDelegate != null)
            {
                PlayCartoonDelegate(2);
            }
            gameUI.SetActive(false);
            HLSingleton<GameController>.Instance.mainCamera.enabled = false;
        }
        else
        {
            BigDaddy.GetComponent<BigDaddy_2>().StopHiding();
            HLSingleton<GameController>.Instance.isGamePause = false;
            HLSingleton<GameController>.Instance.CanOperate = true;
            HLSingleton<HLReplay_2>.Instance.Resume();
            BigDaddy.SetActive(true);
            smoothFollow.Target = BigDaddy;
            HLSingleton<GameController>.Instance.UILittleGirl.SetActive(false);
            gameUI.SetActive(true);
            uiRoot.SetActive(true);
        }
    }

    /// <summary>
    /// After the reverse replay, the camera zooms back to its normal distance, which ends in
    /// ZoomOutFinish, and the shadow's spotlight is shown.
    /// </summary>
    void FinishInverseReplay()
    {
        smoothFollow.ZoomOut(smoothFollow.OriginalDistance, Time.deltaTime * 20);
        HLSingleton<GameController>.Instance.charShadow.spotLight.SetActive(true);
    }

    /// <summary>
    /// The girl climbs into the box: recording stops, physics freezes and the renderer is forced
    /// on. The first time, cartoon 1 plays and its finish starts the reverse replay; afterwards the
    /// replay starts directly after 0.5 s.
    /// </summary>
    public void StartHiding()
    {
        HLSingleton<HLReplay_2>.Instance.StopRecord();
        isInHiding = true;
        MeshBodyRender.enabled = true;
        GetComponent<Rigidbody>().isKinematic = true;
        GameObject CharLittleGirlModel = transform.FindChild("Model").gameObject;
        Animator CharLittleGirlModelAnimator = CharLittleGirlModel.GetComponent<Animator>();
        CharLittleGirlModelAnimator.SetBool("InBox", true);
        if (Box != null)
        {
            Box.SetActive(true);
            Animator BoxAnimator = Box.GetComponent<Animator>();
            BoxAnimator.SetBool("InBox", true);
        }
        if (HLSingleton<GameController>.Instance.hasPlayFirstCartoon)
        {
            StartCoroutine(StartInverseReplay());
        }
        else
        {
            if (PlayCartoonDelegate != null)
            {
                PlayCartoonDelegate(1);
            }
            gameUI.SetActive(false);
            HLSingleton<GameController>.Instance.mainCamera.enabled = false;
        }
        StartCoroutine(SetBoxPos());
    }

    /// <summary>
    /// Resets the box to the girl's origin once its animation has had 1 s.
    /// </summary>
    IEnumerator SetBoxPos() {
        yield return new WaitForSeconds(1f);
        Box.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Handles the end of a cartoon. Progress 1 leads into the reverse replay, 2 resumes play with
    /// control and camera on the big character, and any other value only restores the camera and
    /// UI.
    /// </summary>
    private void PlayCartoonFinish(int progress)
    {
        HLSingleton<GameController>.Instance.mainCamera.enabled = true;
        if (progress == 1)
        {
            HLSingleton<GameController>.Instance.hasPlayFirstCartoon = true;
            StartCoroutine(StartInverseReplay());
        }
        else if (progress == 2)
        {
            HLSingleton<GameController>.Instance.hasPlaySecondCartoon = true;
            HLSingleton<GameController>.Instance.isGamePause = false;
            HLSingleton<HLReplay_2>.Instance.Resume();
            BigDaddy.SetActive(true);
            smoothFollow.Target = BigDaddy;
            HLSingleton<GameController>.Instance.CanOperate = true;
            HLSingleton<GameController>.Instance.UILittleGirl.SetActive(false);
            HLSingleton<HLDayNightController_2>.Instance.Resume();
            uiRoot.SetActive(true);
        }
        gameUI.SetActive(true);
    }
    #region windMill
    /// <summary>
    /// 角色开始飞行
    /// </summary>
    public void Flying()
    {
        // Eases height toward flyingHeight. At 30 fps the factor is about 0.033 × 10 = 0.33, so
        // from 0 the first frame lifts her to about 0.165; starting higher, the cap snaps her
        // straight to flyingHeight.
        float goalY = Mathf.Lerp(transform.position.y, flyingHeight, Time.deltaTime * flyingMultiplier);
        if (goalY > flyingHeight)
        {
            goalY = flyingHeight;
        }
        rigidbody.useGravity = false;
        transform.position = new Vector3(transform.position.x, goalY, transform.position.z);

        ModelAnimator.SetBool("StartFly", true);

        windmill_Fly.gameObject.SetActive(true);
        windmill_Fly.SetBool("Flying", true);
    }
    /// <summary>
    /// 角色结束飞行
    /// </summary>
    public void Landing()
    {
        // Called every frame on the ground, so gravity and the hidden windmill are reapplied each
        // frame.
        rigidbody.useGravity = true;
        ModelAnimator.SetBool("StartFly", false);

        windmill_Fly.gameObject.SetActive(false);
        if (windmill_Fly.gameObject.activeSelf)
        {
            windmill_Fly.SetBool("Flying", false);
        }
    }
    #endregion
    public void WinAction() {
        HLSingleton<GameController>.Instance.GameWin();
        ModelAnimator.SetBool("IsOutLevel",true);
    }
    public void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
    }

    public virtual void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {
        if (isDead)
        {
            return;
        }
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
    }
    /// <summary>
    /// Works only when her hands are empty; speed drops by pickUpSpeed percent.
    /// </summary>
    public void PickUpEnergy()
    {
        if (isPickUp == false)
        {
            PickUpAction();
            pickUpEnergy.SetActive(true);
            SetGirlSpeed(Speed * (1 - pickUpSpeed/100));
            isPickUp = true;
        }
    }
    /// <summary>
    /// Drops the carried energy as a new sphere at FaceTo with EnergySphere_2 attached, so it can
    /// be picked up again after its cooldown, and restores speed.
    /// </summary>
    public void PutDownEnergy()
    {
        if (isPickUp == true)
        {
            if (pickUpEnergy == null)
            {
                return;
            }
            pickUpEnergy.SetActive(false);
            GameObject ES = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
			Destroy(ES.GetComponent<HLEnergySphere>());
            ES.AddComponent<EnergySphere_2>();
            ES.transform.position = FaceTo.transform.position;
            ES.transform.localRotation = Quaternion.identity;
            isPickUp = false;
            ES.GetComponent<HLEnergySphere>().PutDown();
            SetGirlSpeed((Speed * 100) / (100 - pickUpSpeed));
        }
    }
    public void playGainEneryParticle()
    {
        GameObject ef = Model.transform.Find("FX_Light_FindItem01").gameObject;
        ef.SetActive(true);
        ef.GetComponent<ParticleSystem>().Play();
    }
    public void PickUpAction()
    {
        ModelAnimator.SetFloat("Blend", 1);
        ModelAnimator.SetTrigger("PickUp");
        SetWindmillInHandActive(false);
    }
    public void PutDownAction()
    {
        ModelAnimator.SetFloat("Blend", 0);
        ModelAnimator.SetTrigger("PutDown");
        SetWindmillInHandActive(true);
        
    }
    public void SetWindmillInHandActive(bool IsActive)
    {
        windMill.SetActive(IsActive);
    }
    public void SetGirlSpeed(float val)
    {
        Speed = val;
        InitialSpeed = Speed;
    }
    public GameObject Box;
    public GameObject TimePanel_2;
    public SkinnedMeshRenderer MeshBodyRender;
    /// <summary>
    /// Reverses StartHiding and resumes the day-night cycle; returns early if Model or its Animator
    /// is missing.
    /// </summary>
    public void StopHiding()
    {
        isInHiding = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GameObject CharLittleGirlModel = transform.FindChild("Model").gameObject;
		if (CharLittleGirlModel == null)
        {
            return;
        }
        Animator CharLittleGirlModelAnimator = CharLittleGirlModel.GetComponent<Animator>();
		if (CharLittleGirlModelAnimator == null)
        {
            return;
        }
        CharLittleGirlModelAnimator.SetBool("InBox", false);
        if (Box != null)
        {
            Animator BoxAnimator = Box.GetComponent<Animator>();
            BoxAnimator.SetBool("InBox", false);
        }
        Box.SetActive(false);
        HLSingleton<HLDayNightController_2>.Instance.Resume();

    }
    /// <summary>
    /// Shows or hides the box after clearing AlreadyInBox; does nothing when there is no box.
    /// </summary>
    public void SetBoxActive(bool enable)
    {
        if (Box != null)
        {
            Animator BoxAnimator = Box.GetComponent<Animator>();
            BoxAnimator.SetBool("AlreadyInBox", false);
            Box.SetActive(enable);
        }
    }
}
