/*
 * Drives a player character in Unity. At start it locks input and walks the character to the
 * game's start block, then moves it each physics step from joystick axes turned to match the
 * camera's heading. Weapons are built from table data into a dictionary keyed by id. SetWeapon
 * shows one weapon and takes its fire interval. Attack starts the attack animation under a
 * cooldown, while DoAttack fires the current gun and spends ammo. Enemy contact costs HP at a set
 * interval and starts a blinking invincibility period, and the game ends when HP reaches zero.
 * Hiding swaps the model for a box after a delay, and StopHiding undoes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public class BigDaddy_2 : MonoBehaviour {

    #region Attr
    [HideInInspector]
    public Vector3 MoveDirection;
    public float Speed = 3f;
    /// <summary>
    /// Axis values past plus or minus 0.2 snap to full strength, and smaller ones pass through
    /// unchanged: 0.5 becomes 1, while 0.15 stays 0.15.
    /// </summary>
    private float minMoveValue = 0.2f;

    public Animator ModelAnimator;
    public WeaponBase curWeapon;
    public float AttackCD = 0.1f;
    private Transform weaponPivot;
    public Transform bulletDirection;
    public bool IsAttacked = false;
    public AudioSource AudioAttack;
    private float curAttackCD = 0f;
    public HLUINormalActionButton_2 uiNormalActionBtn;
    public GameObject FaceTo;
    public GameObject SamllChest;
    public GameObject Box;
    public GameObject _AutoAimObj;
    public HLAutoAim_2 autoAim;

    public Dictionary<int, WeaponBase> weapons = new Dictionary<int, WeaponBase>();
    public int ammoNums = 200;

    /// <summary>
    /// Step for the entry walk, applied once per frame and scaled by Speed in MoveTo(Vector3): 0.02
    /// * 3 = 0.06 units per frame, not scaled by frame time.
    /// </summary>
    private float moveSpeed = 0.02f;
    /// <summary>
    /// Time of the last hit. OnTriggerStay uses it to space out damage, and Update uses it to time
    /// the blinking.
    /// </summary>
    private float curTime;
    /// <summary>
    /// Seconds between two hits, and also how long the blinking lasts.
    /// </summary>
    public float hurtInterval = 2;
    public bool isInInvincible;
    /// <summary>
    /// The body renderer is toggled at most once every 0.05 seconds while blinking.
    /// </summary>
    private float blinkCD = 0.05f;
    public SkinnedMeshRenderer MeshBodyRender;
    private float blinkCurTime;
    public bool isInHiding = false;
    bool isFail;
    public GameObject restartBtn;
    public GameObject uiRoot;
    public SmoothFollow smoothFollow;
    /// <summary>
    /// Handle to the pending model-to-box swap, kept so StopHiding can cancel it.
    /// </summary>
    private Coroutine setBoxPos;
    #endregion

    #region Unity callbacks
    void Awake() {
        ModelAnimator = GetComponentInChildren<Animator>();
        uiNormalActionBtn = GameObject.Find("GameUI").GetComponentInChildren<HLUINormalActionButton_2>();
        FaceTo = transform.FindChild("FaceTo").gameObject;
        SamllChest = GameObject.Find("SamllChest");
        // Box stays null when there is no such child, which is why every later use checks it
        // first.
        if (transform.Find("Box") != null) {
            Box = transform.Find("Box").gameObject;
        }
        if (transform.FindChild("HLAutoAim") != null) {
            _AutoAimObj = transform.FindChild("HLAutoAim").gameObject;
        }
        autoAim = GetComponentInChildren<HLAutoAim_2>();
    }

    // Use this for initialization
    void Start() {

        // The dictionary must be filled before SetWeapon(1) reads it, and the dictionary indexer
        // throws if id 1 was never loaded.
        InitWeapons();
        EnterGameAction();
        SetWeapon(1);
        uiNormalActionBtn.gameObject.SetActive(true);
    }

    void EnterGameAction() {
        // Input stays locked until MoveBigDaddy reaches the start block.
        HLSingleton<GameController>.Instance.CanOperate = false;
        Vector3 dir = HLSingleton<GameController>.Instance.GameStartBlock.position - this.transform.position;
        // Height is dropped so the character faces and walks on the horizontal plane only.
        dir.y = 0;
        transform.forward = dir;
        StartCoroutine(MoveBigDaddy(dir));

    }

    IEnumerator MoveBigDaddy(Vector3 dir) {
        bool isMove = true;
        while (isMove) {
            // The direction is fixed when the walk starts, and each frame moves along it by
            // moveSpeed times Speed.
            MoveTo(dir.normalized * moveSpeed);
            this.ModelAnimator.SetBool("Moving", true);
            Vector3 TempDis = HLSingleton<GameController>.Instance.GameStartBlock.position - this.transform.position;
            TempDis.y = 0;
            // Arrival means within 0.1 units horizontally. On arrival the walk ends, input is
            // unlocked and the walk animation stops.
            if (TempDis.magnitude <= 0.1f) {
                isMove = false;
                StopCoroutine("MoveBigDaddy");
                HLSingleton<GameController>.Instance.CanOperate = true;
                this.ModelAnimator.SetBool("Moving", false);
            }
            yield return null;
        }
    }

    // Hide into box.
    public virtual void StartHiding() {
        isInHiding = true;
        uiNormalActionBtn.gameObject.SetActive(false);
        // A kinematic body is not pushed by physics while the character is in the box.
        GetComponent<Rigidbody>().isKinematic = true;
        GameObject model = transform.FindChild("Model").gameObject;
        if (model == null) {
            return;
        }

        Animator modelAnimator = model.GetComponent<Animator>();
        if (modelAnimator == null) {
            return;
        }
        modelAnimator.SetBool("InBox", true);

        if (Box != null) {
            // Show box if it exists.
            Box.SetActive(true);
            Animator boxAnimator = Box.GetComponent<Animator>();
            boxAnimator.SetBool("InBox", true);
        }
        if (_AutoAimObj != null) {
            _AutoAimObj.SetActive(false);
        }
        // After 1.5 seconds SetBoxPos hides the model and puts the box at the character's local
        // origin.
        setBoxPos = StartCoroutine(SetBoxPos());
    }

    IEnumerator SetBoxPos() {
        yield return new WaitForSeconds(1.5f);
        transform.FindChild("Model").gameObject.SetActive(false);
        if (Box != null) {
            Box.transform.localPosition = Vector3.zero;
        }
    }

    public void StopHiding() {
        isInHiding = false;
        // A hide cut short must not swap the model for the box afterwards.
        if (setBoxPos != null) {
            StopCoroutine(setBoxPos);
        }
        GetComponent<Rigidbody>().isKinematic = false;
        GameObject model = transform.FindChild("Model").gameObject;
        if (model == null) {
            return;
        }
        model.SetActive(true);
        Animator modelAnimator = model.GetComponent<Animator>();
        if (modelAnimator == null) {
            return;
        }
        modelAnimator.SetBool("InBox", false);
        if (Box != null) {
            Animator boxAnimator = Box.GetComponent<Animator>();
            boxAnimator.SetBool("InBox", false);
            Box.SetActive(false);
        }
        // Blinking may have left the body renderer off, and Update skips blinking while hiding, so
        // it is turned back on here.
        MeshBodyRender.enabled = true;
        this.enabled = true;
        uiNormalActionBtn.gameObject.SetActive(true);
        autoAim.gameObject.SetActive(true);
    }

    void FixedUpdate() {
        // While input is locked or the game is paused no movement is applied, and the Moving flag
        // keeps its last value.
        if (!HLSingleton<GameController>.Instance.CanOperate || HLSingleton<GameController>.Instance.isGamePause) {
            return;
        }

        float H = CrossPlatformInputManager.GetAxis("Horizontal");
        float V = CrossPlatformInputManager.GetAxis("Vertical");

        if (H > minMoveValue) {
            H = 1;
        } else if (H < -minMoveValue) {
            H = -1;
        }
        if (V > minMoveValue) {
            V = 1;
        } else if (V < -minMoveValue) {
            V = -1;
        }

        // Axes are per second, so multiplying by the fixed step gives Speed units per second at
        // full tilt.
        MoveTo(H, V, Time.fixedDeltaTime);

    }

    public void MoveTo(float HAxis, float VAxis, float deltaTime) {
        if (Mathf.Approximately(HAxis, 0) && Mathf.Approximately(VAxis, 0)) {
            ModelAnimator.SetBool("Moving", false);
            return;
        }
        ModelAnimator.SetBool("Moving", true);

        float resultX = HAxis;
        float resultZ = VAxis;
        // Squared length of the input. It is scaled down to length 1 only when over 1: H=1, V=1
        // gives multi 2, so each part becomes sqrt(1/2) ≈ 0.707, while 0.15 and 0.1 stay as they
        // are.
        float multi = Mathf.Pow(HAxis, 2) + Mathf.Pow(VAxis, 2);

        if (multi > 1) {
            resultX = Mathf.Sqrt(Mathf.Pow(HAxis, 2) / multi);
            resultZ = Mathf.Sqrt(Mathf.Pow(VAxis, 2) / multi);
            // Sqrt drops the sign, so the original signs are put back here.
            if (HAxis < 0) {
                resultX = -resultX;
            }
            if (VAxis < 0) {
                resultZ = -resultZ;
            }
        }

        // Only the camera's yaw is kept, so "up" on the stick moves the character where the camera
        // faces, on the ground plane.
        Vector3 cameraAngle = Camera.main.transform.eulerAngles;
        cameraAngle.x = 0;
        cameraAngle.z = 0;

        // Each axis is rotated on its own and then summed, which gives the same result as rotating
        // (x, 0, z) as one vector.
        Vector3 v1 = new Vector3(resultX, 0, 0);
        v1 = Quaternion.Euler(cameraAngle) * v1;

        Vector3 v2 = new Vector3(0, 0, resultZ);
        v2 = Quaternion.Euler(cameraAngle) * v2;

        resultX = v1.x + v2.x;
        resultZ = v1.z + v2.z;

        Vector3 v = new Vector3(resultX, 0, resultZ);
        MoveTo(v * deltaTime);
    }

    public void MoveTo(Vector3 deltaPos) {
        // Speed scales every move, including the entry walk. LookAt runs before the move so the
        // character turns to face where it is going.
        deltaPos *= Speed;
        Vector3 pos = transform.position + deltaPos;
        transform.LookAt(pos);
        MoveDirection = pos - transform.position;
        transform.position = pos;
    }

    void OnTriggerStay(Collider other) {

        // This branch does nothing. Its only effect is that such a contact skips the enemy check
        // below, and the HP check still runs.
        if (other.gameObject.tag == "LittleGirlShadow" && HLSingleton<HLReplay_2>.Instance.stat == HLReplay_2.Status.Stop) {
            // Nothing to do while the replay is stopped.
        } else if (other.gameObject.tag == "Enemy") {
            if (smoothFollow.gameWin || smoothFollow.gameOver || isInHiding) {
                return;
            }
            // Damage is rate-limited by curTime: with hurtInterval 2, a hit at t=5 allows the next
            // one at t≥7, however long contact lasts.
            if (Time.time - curTime >= hurtInterval && !isInHiding) {
                curTime = Time.time;

                Debug.Log("hurt");
                // HP of 1 is left as it is, and then no hurt animation or invincibility starts.
                if (HLSingleton<GameController>.Instance.HP >= 2) {
                    HLSingleton<GameController>.Instance.HP -= 2;
                    ModelAnimator.SetTrigger("HurtTrigger");
                    isInInvincible = true;
                }

            }
        }

        // This runs on every trigger contact, not only enemy contacts, and isFail makes sure
        // GameOver is called once.
        if (HLSingleton<GameController>.Instance.HP <= 0) {
            if (isFail) {
                return;
            }
            isFail = true;
            Debug.LogWarning("death");
            ModelAnimator.SetBool("IsDead", true);
            HLSingleton<GameController>.Instance.GameOver();
        }
    }
    #endregion

    public void GainItem() {
        Debug.LogWarning("gain item");
        // Picking up the chest item switches to weapon id 2.
        SetWeapon(2);

        SamllChest.gameObject.SetActive(false);
        uiNormalActionBtn.gameObject.SetActive(true);
        autoAim.gameObject.SetActive(true);
    }
    public void SetBoxActive(bool enable)
    {
        if (Box!=null)
        {
            Animator boxAnimator = Box.GetComponent<Animator>();
            // The AlreadyInBox flag is cleared whether the box is being shown or hidden.
            boxAnimator.SetBool("AlreadyInBox", false);
            Box.SetActive(enable);
        }

    }
    void InitWeapons() {
        // Requires an object tagged weaponPivot. The loaded guns are parented under it.
        weaponPivot = GameObject.FindWithTag("weaponPivot").transform;
        LoadGunToWeaponPivot();
    }

    void Update() {
        // While IsAttacked stays set, Attack is tried every frame, and its cooldown limits how
        // often it fires.
        if (IsAttacked) {
            Attack();
        }
        // Invincibility blink
        if (isInInvincible) {
            // Blinking is skipped while hiding and the renderer is left as it is. StopHiding turns
            // it back on.
            if (isInHiding) {
                return;
            }
            // The blink window runs from the last hit: for hurtInterval seconds the renderer flips
            // every blinkCD.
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

    public void Attack() {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying")) {
            return;
        }
        if (ammoNums < 1) {
            return;
        }
        // Real time is used, so time scale and pause do not affect it. With AttackCD 0.1, at most
        // one trigger per 0.1 seconds.
        if (Time.realtimeSinceStartup - curAttackCD < AttackCD) {
            return;
        }
        curAttackCD = Time.realtimeSinceStartup;
        // This only starts the animation. The bullet and the ammo cost come from DoAttack.
        ModelAnimator.SetTrigger("AttackTrigger");
    }

    public void DoAttack()
    {
        if (ammoNums < 1) {
            return;
        }
        // Only these three gun types are fired here. Any other current weapon fires nothing, yet
        // the sound still plays and ammo still drops by one.
        if (curWeapon is SubmachineGun)
        {
            SubmachineGun g = curWeapon as SubmachineGun;
            g.Shoot(true);
        }
        else if (curWeapon is ShotGun)
        {
            ShotGun g = curWeapon as ShotGun;
            g.Shoot(true);
        }
        else if (curWeapon is SniperGun)
        {
            SniperGun g = curWeapon as SniperGun;
            g.Shoot(true);
        }
        AudioAttack.Play();
        ammoNums--;
    }

    private void LoadGunToWeaponPivot()
    {
        List<WeaponData.WeaponTypeData> dataCache = Singleton<TableDataManager>.Instance.GetWeaponData.data;
        for (int i = 0; i < dataCache.Count; i++)
        {
            var path = "Prefabs/weapons/" + dataCache[i].prefabPath;
            var prefab = Resources.Load<GameObject>(path);
            // A row whose prefab does not load is skipped, so its id never enters the dictionary.
            if (prefab == null)
            {
                Debug.LogWarning("cant load gun prefab,path is " + path);
                continue;
            }

            var weaponCarryRoot = Object.Instantiate<GameObject>(prefab).transform;
            var wb = weaponCarryRoot.GetComponent<WeaponBase>();
            if (wb is SubmachineGun)
            {
                SubmachineGun sm = wb as SubmachineGun;
                sm.Init(dataCache[i]);
            }
            else if (wb is ShotGun)
            {
                ShotGun sg = wb as ShotGun;
                sg.Init(dataCache[i]);
            }
            else if (wb is SniperGun)
            {
                SniperGun sn = wb as SniperGun;
                sn.Init(dataCache[i]);
            }
            else if (wb is Cannon)
            {
                Cannon c = wb as Cannon;
                c.Init(dataCache[i]);
            }
            // A repeated id overwrites the earlier entry, so the later row wins.
            weapons[dataCache[i].id] = wb;
            weaponCarryRoot.SetParent(weaponPivot);
            // After parenting, the prefab's own local position, rotation and scale are applied, so
            // each gun sits at the prefab's offset from the pivot.
            weaponCarryRoot.localPosition = prefab.transform.localPosition;
            weaponCarryRoot.localEulerAngles = prefab.transform.localEulerAngles;
            weaponCarryRoot.localScale = prefab.transform.localScale;
        }
    }

    public void SetWeapon(int id)
    {
        // Every weapon is hidden first, so that at most the chosen one is visible afterwards.
        foreach (var wb in weapons)
        {
            wb.Value.SetVisible(false);
        }
        // The indexer throws when the id is not in the dictionary.
        var currentWeapon = weapons[id];
        // Unity objects convert to false when null or destroyed.
        if (currentWeapon)
        {
            if (currentWeapon is SubmachineGun)
            {
                SubmachineGun sm = (SubmachineGun)currentWeapon;

                sm.SetVisible(true);
                // The fire cooldown becomes the gun's shoot interval, and shots aim along its
                // first bullet direction.
                AttackCD = sm.ShootInterval;
                curWeapon = sm;

                bulletDirection = sm.bulletDirections[0];
                // GunIndex lets the animator pick the pose that matches this gun.
                ModelAnimator.SetFloat("GunIndex", sm.gunIndex);
            }
            else if (currentWeapon is ShotGun)
            {
                ShotGun sm = (ShotGun)currentWeapon;

                sm.SetVisible(true);
                AttackCD = sm.ShootInterval;
                curWeapon = sm;

                bulletDirection = sm.bulletDirections[0];
                ModelAnimator.SetFloat("GunIndex", sm.gunIndex);
            }
            else if (currentWeapon is SniperGun)
            {
                SniperGun sm = (SniperGun)currentWeapon;

                sm.SetVisible(true);
                AttackCD = sm.ShootInterval;
                curWeapon = sm;

                bulletDirection = sm.bulletDirections[0];
                ModelAnimator.SetFloat("GunIndex", sm.gunIndex);
            }
        }
    }
}
