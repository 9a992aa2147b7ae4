/*
 * Controls the player in 3D. Start loads every weapon from the table data under the weapon pivot
 * and walks the character to GameStartBlock with input locked. It then equips weapon id 1.
 * FixedUpdate turns joystick axes into camera-relative movement. Enemy contact costs HP, with a
 * blinking cooldown that Update plays out, and HP at zero ends the game once. Attacks go through
 * two steps: Attack only fires the animator trigger, and DoAttack shoots the current weapon and
 * spends ammo. StartHiding and StopHiding swap the character for a box and back, suspending
 * movement, aiming and the weapon button meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.CrossPlatformInput;

// 3D模式中玩家的脚本
public class BigDaddy_3 : MonoBehaviour
{
    /// <summary>
    /// Displacement from the latest MoveTo(Vector3) step.
    /// </summary>
    public Vector3 MoveDirection;
    public float Speed = 3f;
    public Animator ModelAnimator;
    /// <summary>
    /// Axis values beyond ±0.2 snap to ±1; smaller values are passed on unchanged, so slight stick
    /// input still moves slowly.
    /// </summary>
    private float minMoveValue = 0.2f;

	#region attack

	/// <summary>
	/// Keyed by table weapon id and filled by LoadGunToWeaponPivot; SetWeapon indexes it directly,
	/// so it needs an id that loaded.
	/// </summary>
	public Dictionary<int, WeaponBase> weapons = new Dictionary<int, WeaponBase>();
	public WeaponBase curWeapon;
	private Transform weaponPivot;
	public Transform bulletDirection;
	/// <summary>
	/// Replaced by the equipped weapon's ShootInterval in SetWeapon.
	/// </summary>
	public float AttackCD = 0.1f;
	public bool IsAttacked = false;
	/// <summary>
	/// One ammo pool shared by all weapons, spent one per DoAttack.
	/// </summary>
	public int ammoNums = 200;

	public AudioSource AudioAttack;
	/// <summary>
	/// Stores realtimeSinceStartup of the last attack trigger, so the cooldown ignores time scale.
	/// </summary>
	private float curAttackCD = 0f;

	#endregion

	#region 

	/// <summary>
	/// Per-frame step of the entry walk before MoveTo multiplies by Speed: 0.02 × 3 = 0.06 units
	/// per frame.
	/// </summary>
	private float moveSpeed = 0.02f;

    public HLUINormalActionButton_3 uiNormalActionBtn;

    public GameObject FaceTo;
    public GameObject SamllChest;
    public GameObject Box;
	public GameObject _AutoAimObj;//自动瞄准

	public HLAutoAim_3 autoAim;

    /// <summary>
    /// Used twice from curTime: minimum gap between enemy hits and length of the blinking
    /// invincibility.
    /// </summary>
    public float hurtInterval = 2f;
	private float blinkCD = 0.05F;
	private float curTime = 0;
    public bool isInInvincible = false;

    public SkinnedMeshRenderer MeshBodyRender;
	private float blinkCurTime;

    public bool isInHiding = false;
    private bool isFail = false;
	public ChangeWeaponBtn_3 changeweapon;
	public GameObject pointLight;
	public bool hasEnterIn = false;
    public UnityStandardAssets.Utility.SmoothFollow smoothFollow;
	public bool hasActiveSecondWeapon ;//获得另一把枪
	/// <summary>
	/// Held so StopHiding can cancel the delayed model-to-box swap.
	/// </summary>
	private Coroutine setBoxPos;
    #endregion

    /// <summary>
    /// changeweapon and pointLight are dereferenced without lookup, so they must already be
    /// assigned.
    /// </summary>
    void Awake()
    {
        ModelAnimator = this.GetComponentInChildren<Animator>();
        uiNormalActionBtn = GameObject.Find("GameUI").GetComponentsInChildren<HLUINormalActionButton_3>(true)[0];

        FaceTo = this.transform.FindChild("FaceTo").gameObject;
        SamllChest = GameObject.Find("SamllChest");
        if (this.transform.Find("Box") != null)
        {
            Box = this.transform.Find("Box").gameObject;
        }
        if (this.transform.FindChild("HLAutoAim") != null)
        {
			_AutoAimObj = this.transform.FindChild("HLAutoAim").gameObject;
        }
		autoAim = GetComponentInChildren<HLAutoAim_3> ();
		changeweapon.gameObject.SetActive (false);
		pointLight.SetActive (false);
    }
    /// <summary>
    /// InitWeapons must run before SetWeapon(1), which reads the dictionary it fills.
    /// </summary>
    void Start()
    {
		
		InitWeapons();

		EnterGameAction();

		SetWeapon(1);
        uiNormalActionBtn.gameObject.SetActive(true);
		
    }
    private void EnterGameAction()
    {
        HLSingleton<GameController1>.Instance.CanOperate = false;
        // y is zeroed so the character faces and walks horizontally toward the start block.
        Vector3 dir = HLSingleton<GameController1>.Instance.GameStartBlock.position - this.transform.position;
        dir.y = 0;
        this.transform.forward = dir;
        StartCoroutine(MoveBigDaddy(dir));
    }

    /// <summary>
    /// Steps along the direction fixed at the start, once per frame, until within 0.1 horizontally;
    /// then input is unlocked and hasEnterIn set. Example: 3 units away takes about 50 frames.
    /// </summary>
    private IEnumerator MoveBigDaddy(Vector3 dir)
    {
        bool isMove = true;
        while (isMove)
        {
            MoveTo(dir.normalized * moveSpeed);
            ModelAnimator.SetBool("Moving", true);
            Vector3 temp = HLSingleton<GameController1>.Instance.GameStartBlock.position - this.transform.position;
            temp.y = 0;
            if (temp.magnitude <= 0.1f)
            {
                isMove = false;
                this.StopCoroutine("MoveBigDaddy");
                HLSingleton<GameController1>.Instance.CanOperate = true;
                ModelAnimator.SetBool("Moving", false);
				hasEnterIn = true;
            }
            yield return null;
        }
    }

    void FixedUpdate()
    {
        // While input is blocked, paused or hiding, only the Moving flag is cleared.
        if (!HLSingleton<GameController1>.Instance.CanOperate || HLSingleton<GameController1>.Instance.isGamePause || isInHiding)
        {
            if (ModelAnimator.isInitialized)
            {
                ModelAnimator.SetBool("Moving", false);
            }
            return;
        }

        float HAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        float VAxis = CrossPlatformInputManager.GetAxis("Vertical");

        if (HAxis > minMoveValue)
        {
            HAxis = 1;
        }
        else if (HAxis < -minMoveValue)
        {
            HAxis = -1;
        }
        if (VAxis > minMoveValue)
        {
            VAxis = 1;
        }
        else if (VAxis < -minMoveValue)
        {
            VAxis = -1;
        }
        MoveTo(HAxis, VAxis, Time.fixedDeltaTime);
    }

    #region move

    /// <summary>
    /// Clamps diagonal input to unit length, rotates it by camera yaw, then moves. Example: (1, 1)
    /// has squared length 2 &gt; 1, so each axis becomes √(1/2) ≈ 0.707 with its sign restored;
    /// (0.5, 0) stays as is.
    /// </summary>
    public void MoveTo(float HAxis, float VAxis, float deltaTime)
    {

        if (Mathf.Approximately(HAxis, 0) && Mathf.Approximately(VAxis, 0))
        {
            ModelAnimator.SetBool("Moving", false);
            return;
        }
        ModelAnimator.SetBool("Moving", true);

        float HA = HAxis;
        float VA = VAxis;

        float hspow = Mathf.Pow(HAxis, 2);
        float vspow = Mathf.Pow(VAxis, 2);

        if (hspow + vspow > 1)
        {
            HA = Mathf.Sqrt(hspow/ (hspow + vspow));
            VA = Mathf.Sqrt(vspow / (hspow + vspow));

            if (HAxis < 0)
            {
                HA = -HA;
            }
            if (VAxis < 0)
            {
                VA = -VA;
            }

        }

		// Only the camera's yaw is kept, so camera pitch cannot tilt movement off the ground
		// plane.
		Vector3 euler = Camera.main.transform.eulerAngles;
		euler.x = 0;
		euler.z = 0;
		Vector3 HDir = new Vector3(HA, 0, 0);
		HDir = Quaternion.Euler(euler) * HDir;
		Vector3 VDir = new Vector3(0, 0, VA);
		VDir = Quaternion.Euler(euler) * VDir;
		HA = HDir.x + VDir.x;
		VA = HDir.z + VDir.z;
		Vector3 dir = new Vector3(HA, 0, VA);
        MoveTo(dir * deltaTime);
    }

    /// <summary>
    /// Speed is applied here, so every caller passes a raw displacement; the transform faces the
    /// new position before moving there.
    /// </summary>
    public void MoveTo(Vector3 deltaPos)
	{
		
		deltaPos *= Speed;
        Vector3 newPos = this.transform.position + deltaPos;
		this.transform.LookAt(newPos);
		MoveDirection = newPos - this.transform.position;
		this.transform.position = newPos;
	}

    #endregion
	/// <summary>
	/// Runs for every touching collider each physics step; the HP check at the end therefore also
	/// runs for non-enemy contacts.
	/// </summary>
	void OnTriggerStay (Collider other)
	{
		if (other.gameObject.tag == "LittleGirlShadow" && HLSingleton<HLReplay_3>.Instance.stat == HLReplay_3.Status.Stop) {
		} else if (other.gameObject.tag == "Enemy") {
            // No damage after the camera controller reports a win or game over, or while hiding.
            if (smoothFollow.gameWin || smoothFollow.gameOver || isInHiding)
            {
                return;
            }
			if (Time.time - curTime >= hurtInterval && !isInHiding)
			{
				curTime = Time.time;
				Debug.Log("hurt");

				// A hit only lands when HP is at least 2, so an enemy alone never takes HP from 1
				// to 0.
				if (HLSingleton<GameController1>.Instance.HP>=2)
				{
					HLSingleton<GameController1>.Instance.HP -= 2;
					ModelAnimator.SetTrigger("HurtTrigger");
                    isInInvincible = true;
				}
					
			}
        }
		if (HLSingleton<GameController1>.Instance.HP <= 0) {
            // isFail makes the death animation and GameOver happen once however many stay events
            // follow.
            if (isFail)
                return;
            isFail = true;
			Debug.LogWarning ("death");
			ModelAnimator.SetBool("IsDead", true);
			HLSingleton<GameController1>.Instance.GameOver ();
		}
	}
	

    /// <summary>
    /// Unlocks the second weapon and switch button and re-enables the game UI canvas.
    /// </summary>
    public void GainItem()
    {
        Debug.LogWarning("gain item");
        SamllChest.gameObject.SetActive(false);
        uiNormalActionBtn.gameObject.SetActive(true);
        autoAim.gameObject.SetActive(true);
        GameObject GameUI = GameObject.Find("GameUI");
        GameUI.GetComponent<Canvas>().enabled = true;
		changeweapon.gameObject.SetActive (true);
		hasActiveSecondWeapon = true;
    }
    /// <summary>
    /// Toggles by type, not id: a SubmachineGun switches to id 5, a ShotGun to id 1, any other
    /// weapon stays.
    /// </summary>
    public void ChangeWeapon() {
		if (curWeapon is SubmachineGun) {
			SetWeapon (5);
		}else if(curWeapon is ShotGun) {
			SetWeapon (1);
		}
	}



    #region Weapon


    void InitWeapons()
	{
        weaponPivot = GameObject.FindWithTag("weaponPivot").transform;

		LoadGunToWeaponPivot ();
	}

    void Update()
    {
        if (IsAttacked)//设置IsAttacked为true即可攻击
        {
            Attack();
        }
        // Blinking runs for hurtInterval after the last hit, flipping the renderer every blinkCD;
        // while hiding it pauses without clearing the flag.
        if (isInInvincible)
        {
            if (isInHiding)
            {
                return;
            }
            if (Time.time - curTime < hurtInterval)
            {
                // With blinkCD 0.05 over 2 seconds that is up to about 40 flips, limited by frame
                // rate.
                if (Time.time - blinkCurTime >= blinkCD)
                {
					blinkCurTime = Time.time;
                    MeshBodyRender.enabled = !MeshBodyRender.enabled;
                }
            }
            else
            {
                isInInvincible = false;
            }
        }
        else
        {
            MeshBodyRender.enabled = true;
        }
    }

	public void Attack()
	{
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
        {
            return;
        }
		// Ammo is checked here and again in DoAttack.
		if( ammoNums < 1)
		{
			return;
		}
		if (Time.realtimeSinceStartup - curAttackCD >= AttackCD)
		{
			curAttackCD = Time.realtimeSinceStartup;
			ModelAnimator.SetTrigger("AttackTrigger");
		}
	}

	public void DoAttack()
	{
        if (ammoNums < 1)
        {
            return;
        }
        // Only these three types are shot; the sound and ammo cost below follow in every case.
        if (curWeapon is SubmachineGun)
		{
			SubmachineGun 
			sWeapon = curWeapon as SubmachineGun;
			sWeapon.Shoot(true);
		}
		else if (curWeapon is ShotGun)
		{
			ShotGun 
			sWeapon = curWeapon as ShotGun;
			sWeapon.Shoot(true);
		}
		else if (curWeapon is SniperGun)
		{
			SniperGun 
			sWeapon = curWeapon as SniperGun;
			sWeapon.Shoot(true);
		}
		AudioAttack.Play();
		ammoNums--;
	}



	void LoadGunToWeaponPivot()
	{
		// Each table row loads "Prefabs/weapons/" + prefabPath; a prefab that fails to load is
		// logged and skipped, so its id never enters the dictionary.
		List<WeaponData.WeaponTypeData> Weapons = Singleton<TableDataManager>.Instance.GetWeaponData.data;
		for (int i = 0; i < Weapons.Count; i++)
		{
			string path = "Prefabs/weapons/" + Weapons[i].prefabPath;
			GameObject gunPrefab = Resources.Load<GameObject>(path); 

            if (gunPrefab == null)
            {
                Debug.LogWarning("cant load gun prefab,path is " + path);
            }
            else
            {
			Transform gun = Instantiate(gunPrefab).transform;

			WeaponBase weapon = gun.GetComponent<WeaponBase>();
			if (weapon is SubmachineGun)
			{
				SubmachineGun sWeapon = weapon as SubmachineGun;
				sWeapon.Init(Weapons[i]);

			}
			else if (weapon is ShotGun)
			{
				ShotGun sWeapon = weapon as ShotGun;
				sWeapon.Init(Weapons[i]);
			}
			else if (weapon is SniperGun)
			{
				SniperGun sWeapon = weapon as SniperGun;
				sWeapon.Init(Weapons[i]);
			}else if(weapon is Cannon){
				Cannon sWeapon = weapon as Cannon;
				sWeapon.Init(Weapons[i]);
			}
			// A later row with the same id replaces the dictionary entry, though the earlier
			// instance stays under the pivot.
			weapons[Weapons[i].id] = weapon;
			gun.SetParent(weaponPivot);
			// SetParent keeps world position, so the prefab's local transform is copied back
			// afterwards.
			gun.localPosition = gunPrefab.transform.localPosition;
			gun.localEulerAngles = gunPrefab.transform.localEulerAngles;
			gun.localScale = gunPrefab.transform.localScale;
            }
		}
	}

	/// <summary>
	/// Hides every gun, then shows and equips the one for id; a Cannon id leaves all guns hidden
	/// and the current weapon unchanged.
	/// </summary>
	public void SetWeapon(int id)
	{
		foreach (KeyValuePair<int, WeaponBase> item in weapons)
		{
			item.Value.SetVisible(false);
		}
		WeaponBase weapon = weapons[id];
		if (weapon)
		{
			if (weapon is SubmachineGun)
			{
				SubmachineGun sWeapon = weapon as SubmachineGun;
				sWeapon.SetVisible(true);
                AttackCD = sWeapon.ShootInterval;
                curWeapon = sWeapon;
                // The first bullet direction of the weapon becomes the player's aim transform.
                bulletDirection = sWeapon.bulletDirections[0];
                this.ModelAnimator.SetFloat("GunIndex", sWeapon.gunIndex);
			}
			else if (weapon is ShotGun)
			{
				ShotGun sWeapon = weapon as ShotGun;
				sWeapon.SetVisible(true);
				AttackCD = sWeapon.ShootInterval;
				curWeapon = sWeapon;
                bulletDirection = sWeapon.bulletDirections[0];
                this.ModelAnimator.SetFloat("GunIndex", sWeapon.gunIndex);
			}
			else if (weapon is SniperGun)
			{
				SniperGun sWeapon = weapon as SniperGun;
				sWeapon.SetVisible(true);
				AttackCD = sWeapon.ShootInterval;
				curWeapon = sWeapon;
                bulletDirection = sWeapon.bulletDirections[0];
                this.ModelAnimator.SetFloat("GunIndex", sWeapon.gunIndex);
			}
		}
	}

	#endregion
    /// <summary>
    /// Locks the body kinematic, plays the box animation, disables aiming and weapon switching, and
    /// after 1.5 seconds hides the model.
    /// </summary>
    public void StartHiding()
    {
        isInHiding = true;
        uiNormalActionBtn.gameObject.SetActive(false);
        this.GetComponent<Rigidbody>().isKinematic = true;
        GameObject model = this.transform.FindChild("Model").gameObject;
        if(model == null)
        {
            return;
        }
        Animator modelAni = model.GetComponent<Animator>();
        if (modelAni == null)
        {
            return;
        }
        modelAni.SetBool("InBox", true);
        if (Box != null)
        {
            Box.SetActive(true);
            Animator BoxAni = Box.GetComponent<Animator>();
            BoxAni.SetBool("InBox", true);
        }
        if(_AutoAimObj != null)
        {
			_AutoAimObj.SetActive (false);
        }
		setBoxPos = StartCoroutine (SetBoxPos ());
        changeweapon.gameObject.SetActive(false);
    }
	/// <summary>
	/// Model is hidden and the box recentred only after the enter animation delay.
	/// </summary>
	IEnumerator SetBoxPos()
	{
		yield return new WaitForSeconds (1.5f);
		transform.FindChild ("Model").gameObject.SetActive(false);
		Box.transform.localPosition = Vector3.zero;
	}
    /// <summary>
    /// Reverses StartHiding: shows the model, clears the InBox flags, hides the box and restores
    /// rendering, movement UI and aiming.
    /// </summary>
    public void StopHiding()
    {
        isInHiding = false;
        // A hide cut short must not swap the model for the box afterwards.
        if (setBoxPos != null)
        {
            StopCoroutine(setBoxPos);
        }
        this.GetComponent<Rigidbody>().isKinematic = false;
        GameObject model = this.transform.FindChild("Model").gameObject;
        if (model == null)
        {
            return;
        }
        model.SetActive(true);
        Animator modelAni = model.GetComponent<Animator>();
        if (modelAni == null)
        {
            return;
        }
        modelAni.SetBool("InBox", false);
        if (Box != null)
        {
            Animator BoxAni = Box.GetComponent<Animator>();
            BoxAni.SetBool("InBox", false);
        }
        Box.SetActive(false);
        MeshBodyRender.enabled = true;
        this.enabled = true;
        uiNormalActionBtn.gameObject.SetActive(true);
		autoAim.gameObject.SetActive(true);
    }
}
/// <summary>
/// A click on this button switches the player's weapon through the game controller's bigDaddy
/// reference.
/// </summary>
public class ChangeWeaponBtn_3 : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Assignment replaces any onClick handler already set on this object's listener.
		UIEventListener.Get (gameObject).onClick = OnPointerDown;
	}
	void OnPointerDown(GameObject go){
		HLSingleton<GameController1>.Instance.bigDaddy.ChangeWeapon ();
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	void OnEnable(){
	
	}
}
