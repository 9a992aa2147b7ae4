/*
 * Drives the tutorial's player character: camera-relative movement, flying on a stamina budget,
 * carrying an energy item and reaching the goal. Awake caches children and tagged scene objects
 * and hides the shadow and game UI; touching the GroundCollider trigger later enables control.
 * FixedUpdate feeds input axes into MoveTo, while Update spends or refills stamina and switches
 * between Flying and Landing. Other components set isFlying and call PickUpEnergy or
 * PutDownEnergy. Delivering the carried energy to FinishBlock plays the win sequence, while
 * touching water starts Death, which loads the game-over scene after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class CharLittleGirl : MonoBehaviour
{
    public float InitialSpeed;
    public float Speed = 3.0f;
    public float Stamina = 10.0f;
    public float MaxStamina = 10.0f;
    public float StaminaPercentage = 1.0f;
    public float StaminaUsagePerSecond = 5.0f;
    public float StaminaRecoveryPerSecond = 5.0f;
    public Vector3 MoveDirection;

    private float lastExhaustTime = 0f;
    private bool isRecoveringFromExhaust = false;
    private float staminaRecoveryTime = 0f;

    public Animator ModelAnimator;

    public Rigidbody rigidbody;
    public CapsuleCollider capsuleCollider;
    public AudioSource audioGainStar;
    public AudioSource audioPutIntPool;
    public bool isGainAllStar = false;
    public bool canOperate = false;
    public float originalheight = 0;
    public bool isFlying = false;
    public bool isDead = false;

    public float flyingHeight = 0.5f;
    public float waterHeight = 0.35f;
    public float flyingMultiplier = 10;

    public GameObject Model;
    protected GameObject MeshBody;
    public Material UnrealMat;
    public Material EntityMat1;
    public Material EntityMat2;
    public Texture texture1;
    public Texture texture2;




    public Animator windmill_Fly;
    public GameObject FaceTo;

    private GameObject windMill;
    public GameObject BlobShadowProjector;

    public bool isPickUp = false;
    public float pickUpSpeed = 50;

    private GameObject pickUpEnergy;
    public HLChestEnergyTip chestEnergyTip;

    public GameObject restartBtn, finishBlock;
    public RookieGuideDialog rookieGuideDialog;

    public GameObject gameUI, pauseUI;



    void Awake()
    {
        Application.targetFrameRate = 30;//设置目标帧率为30

        RenderSettings.ambientIntensity = 0f;
        ModelAnimator = GetComponentInChildren<Animator>();

        rigidbody = GetComponent<Rigidbody>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        audioGainStar = GetComponent<AudioSource>();

        windMill = GameObject.FindWithTag("windWillPivot");

        // These lookups throw if the named children or tagged objects are absent, so the prefab
        // and scene must provide Model, MeshBody, Windmill_Fly, FaceTo and both tagged pivots.
        Model = transform.FindChild("Model").gameObject;
        MeshBody = Model.transform.FindChild("MeshBody").gameObject;

        GameObject ep = GameObject.FindWithTag("EnergyPivot");
        pickUpEnergy = ep.transform.Find("Energy").gameObject;

        windmill_Fly = Model.transform.FindChild("Windmill_Fly").GetComponent<Animator>();



        FaceTo = transform.FindChild("FaceTo").gameObject;

        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().Target = gameObject;

        // The shadow and game UI stay hidden until the first GroundCollider contact, which also
        // turns on control.
        BlobShadowProjector.SetActive(false);
        gameUI.SetActive(false);
    }

    void Start()
    {
        TDGAMission.OnBegin("tutorial 1");
    }


    void FixedUpdate()
    {
        // Input is ignored before ground contact, during the finish sequence and after death.
        if (!canOperate || isDead)
            return;
        var HAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        var VAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

        MoveTo(HAxis, VAxis, Time.fixedDeltaTime);
    }

    public void MoveTo(float HAxis, float VAxis, float deltaTime)
    {
        // With no input only the walk animation stops; position and facing stay unchanged.
        if (Mathf.Approximately(HAxis, 0) && Mathf.Approximately(VAxis, 0))
        {
            ModelAnimator.SetBool("Moving", false);
            return;
        }
        else
        {
            if (!isFlying)
            {
                ModelAnimator.SetBool("Moving", true);
            }
            else
                ModelAnimator.SetBool("Moving", false);

        }

        var x = HAxis;
        var y = VAxis;
        // Only the camera's yaw is kept, so stick directions follow where the camera looks,
        // flattened onto the ground plane.
        Vector3 V_CameraAngle = Camera.main.transform.eulerAngles;
        V_CameraAngle.x = 0;
        V_CameraAngle.z = 0;
        Vector3 horizontal = new Vector3(x, 0, 0);
        horizontal = Quaternion.Euler(V_CameraAngle) * horizontal;
        Vector3 vertical = new Vector3(0, 0, y);
        vertical = Quaternion.Euler(V_CameraAngle) * vertical;
        x = horizontal.x + vertical.x;
        y = horizontal.z + vertical.z;

        Vector3 xyz = new Vector3(x, 0, y);
        // Normalising makes any non-zero input move at full speed, and diagonals no faster than
        // straight moves. For example, H 1 and V 1 at yaw 0 give (0.71, 0, 0.71); with Speed 3 and
        // a 0.02 step, that is about 0.043 units per axis.
        xyz.Normalize();

        MoveTo(xyz * deltaTime);
    }

    public void MoveTo(Vector3 deltaPos)
    {
        deltaPos *= Speed;
        var destPosition = transform.position + deltaPos;
        // The character turns toward the step before moving, and MoveDirection keeps the last step
        // taken.
        transform.LookAt(destPosition);
        MoveDirection = destPosition - transform.position;
        transform.position = destPosition;
    }

    void Update()
    {
        if (isDead)
            return;

        if (isFlying)
        {
            Flying();
            // Flying drains StaminaUsagePerSecond each second, so with the defaults a full 10
            // lasts 2 seconds. While exhausted, lastExhaustTime keeps moving forward, so the
            // recovery wait counts from the last flying frame.
            Stamina = checkStamina(Stamina - StaminaUsagePerSecond * Time.deltaTime, MaxStamina);

            if (isRecoveringFromExhaust)
            {
                lastExhaustTime = Time.time;
            }
        }
        else
        {
            Landing();
            // Recovery logic
            staminaRecoveryTime = MaxStamina / StaminaRecoveryPerSecond;
            // With the defaults the wait is 10 / 5 = 2 seconds. Exhaustion clears once that long
            // has passed since the last exhausted flying frame and stamina is above zero.
            if (isRecoveringFromExhaust && Stamina > 0 && Time.time - lastExhaustTime > staminaRecoveryTime)
            {
                isRecoveringFromExhaust = false;
            }
            Stamina = checkStamina(Stamina + StaminaRecoveryPerSecond * Time.deltaTime, MaxStamina);

        }

        StaminaPercentage = Stamina / MaxStamina;
        // checkStamina clamps to exactly 0, so this exact comparison holds at exhaustion and
        // forces a landing.
        if (Stamina == 0 && isFlying)
        {
            isFlying = false;
        }
    }

    /// <summary>
    /// Clamps stamina into 0..maxStamina and tracks exhaustion. Hitting zero sets
    /// isRecoveringFromExhaust and reaching the cap clears it; values in between leave the flag as
    /// it was.
    /// </summary>
    private float checkStamina(float stamina, float maxStamina)
    {
        if (stamina > maxStamina)
        {
            stamina = maxStamina;
            isRecoveringFromExhaust = false;
        }
        else if (stamina < 0)
        {
            stamina = 0;
            isRecoveringFromExhaust = true;
        }
        return stamina;
    }





    public void Death()
    {
        isDead = true;
        // With gravity on and the capsule disabled the body falls freely. Fail then freezes it and
        // loads the game-over scene 0.6 seconds later.
        rigidbody.useGravity = true;

        capsuleCollider.enabled = false;
        ModelAnimator.SetBool("Moving", false);
        Debug.LogError("死亡");
        StartCoroutine(Fail());
    }


    IEnumerator Fail()
    {
        yield return new WaitForSeconds(0.6f);
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        SceneManager.LoadScene("GameOver_Girl");
    }


    void OnTriggerEnter(Collider other)
    {
        if (isDead)
            return;

        // Triggers are matched by the other object's tag, except FinishBlock, which is matched by
        // name.
        if (other.gameObject.tag == "GroundCollider")
        {
            canOperate = true;
            BlobShadowProjector.SetActive(true);
            gameUI.SetActive(true);
        }
        else if (other.gameObject.tag == "Water")
        {
            // Water kills only while the character is above waterHeight and not flying.
            if (transform.position.y > waterHeight && !isFlying)
            {
                Death();
            }
        }
        else if (other.gameObject.tag == "Star")
        {
            audioGainStar.Play();
            // A single star sets the flag that gates both the BigDaddy and FinishBlock endings.
            isGainAllStar = true;
        }
        else if (other.gameObject.tag == "BigDaddy")
        {
            if (isGainAllStar)
            {
                Debug.LogWarning("下一关");
                isGainAllStar = false;
                StartCoroutine(CutScene());
            }

        }
        else if (other.gameObject.name == "FinishBlock")
        {
            if (isPickUp)
            {
                Debug.LogWarning("FinishBlock");
                chestEnergyTip.SetEnergyCount(1, 1);
                pickUpEnergy.SetActive(false);
                PutDownAction();
                // Undoes the carrying slowdown from PickUpEnergy: with pickUpSpeed 50, Speed 1.5
                // becomes 1.5 * 100 / 50 = 3.
                SetGirlSpeed((Speed * 100) / (100 - pickUpSpeed));
                isPickUp = false;
                // Setting the flag here lets the block below run in the same call, so delivering
                // the energy ends the tutorial at once.
                isGainAllStar = true;

                //收集星星
                CollectionStars.AddStar(1);
                CollectionStars.Scale();

                audioPutIntPool.Play();
            }

            if (isGainAllStar)
            {
                isGainAllStar = false;
                // Control is turned off so movement stops during the win sequence and dialog.
                canOperate = false;
                StartCoroutine(CutScene());

                gameUI.SetActive(false);
                rookieGuideDialog.Show(137);

                TDGAMission.OnCompleted("tutorial 1");

                pauseUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Puts the camera into its win mode and shows the win animation and effects. After one second
    /// it advances the saved tutorial progress and shows the restart button.
    /// </summary>
    IEnumerator CutScene()
    {
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().gameWin = true;
        WinAction();
        yield return new WaitForSeconds(1f);
        Debug.LogWarning("下一关");
        Singleton<GameDataManager>.Instance.CurRookieGuideProgress++;
        restartBtn.SetActive(true);
    }

    public void Flying()
    {
        // Eases height toward flyingHeight with t = deltaTime * flyingMultiplier, about 0.33 at 30
        // fps, closing a third of the gap each frame. A height above flyingHeight is pulled
        // straight down to it.
        float height = Mathf.Lerp(transform.position.y, flyingHeight, Time.deltaTime * flyingMultiplier);
        if (height > flyingHeight)
        {
            height = flyingHeight;
        }
        // Gravity stays off while hovering, and Landing turns it back on.
        rigidbody.useGravity = false;
        transform.position = new Vector3(transform.position.x, height, transform.position.z);
        ModelAnimator.SetBool("StartFly", true);
        windmill_Fly.gameObject.SetActive(true);
        windmill_Fly.SetBool("Flying", true);
    }

    public void Landing()
    {
        rigidbody.useGravity = true;
        ModelAnimator.SetBool("StartFly", false);
        windmill_Fly.gameObject.SetActive(false);
        if (windmill_Fly.gameObject.activeSelf)
        {
            windmill_Fly.SetBool("Flying", false);
        }
    }

    public void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
    }

    public virtual void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {
        // After death the flag is left set.
        if (isDead)
            return;
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
    }

    public void PickUpEnergy()
    {
        // A second pickup while carrying is ignored, so the speed cut applies only once.
        if (!isPickUp)
        {
            PickUpAction();
            pickUpEnergy.SetActive(true);
            // Carrying slows the character by pickUpSpeed percent: 3 * (1 - 50 / 100) = 1.5 with
            // the defaults.
            SetGirlSpeed(Speed * (1 - pickUpSpeed / 100));
            isPickUp = true;
        }
    }

    public void PutDownEnergy()
    {
        if (isPickUp)
        {
            if (pickUpEnergy == null)
                return;
            pickUpEnergy.SetActive(false);
            GameObject energySphere = HLSingleton<HLPrefabController>.Instance.GetInstance(HLPrefabController.HLPrefabType.EnergySphere);
            Destroy(energySphere.GetComponent<HLEnergySphere>());
            energySphere.AddComponent<EnergySphere>();
            // The dropped sphere comes from the prefab controller and is placed at FaceTo, the
            // child point in front of the character.
            energySphere.transform.position = FaceTo.transform.position;
            energySphere.transform.localRotation = Quaternion.identity;
            isPickUp = false;
            energySphere.GetComponent<HLEnergySphere>().PutDown();
            SetGirlSpeed((Speed * 100) / (100 - pickUpSpeed));
        }
    }

    public void playGainEneryParticle()
    {
        // Throws if Model has no FX_Light_FindItem01 child.
        GameObject FX_particle = Model.transform.Find("FX_Light_FindItem01").gameObject;
        FX_particle.SetActive(true);
        FX_particle.GetComponent<ParticleSystem>().Play();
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
        // InitialSpeed mirrors every change, so it holds the current speed rather than the
        // starting one.
        Speed = val;
        InitialSpeed = Speed;
    }

    public void WinAction()
    {
        ModelAnimator.SetBool("IsOutLevel", true);
        // finishBlock must have Win01 and Win02 children.
        finishBlock.transform.Find("Win01").gameObject.SetActive(true);
        finishBlock.transform.Find("Win02").gameObject.SetActive(true);
    }
}
