/*
 * Drives a player character that fires guns. Awake instantiates every gun in the weapon table
 * under the weaponPivot object, equips the saved or initial weapon, and on the first instance
 * seeds the ammo pool. Holding the left mouse button sets IsAttacked, so UpdateStatus calls
 * NormalAction and Attack each frame. Attack throttles by cooldown and sets the attack trigger,
 * and DoAttack, run at the animation's fire point, shoots and spends one AmmoSphere. Ammo for the
 * equipped gun lives in ItemDict, and a second slot is kept as a SecondWeaponData mirrored in
 * GameDataManager.SecWeapon. GainWeapon, ChangeWeapon and an empty-gun attack move guns between
 * the two slots, dropping a pickup or throwing the empty gun along a bezier curve.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HLCharBigDaddy : HLMainCharacter
{
	public float MaxCamCenterDistance;
	public AudioSource AudioHurt;
	public AudioSource AudioAttackNotBullet;
	public AudioSource AudioDead;

	/// <summary>
	/// Real-time timestamp of the last accepted attack; Attack ignores calls sooner than AttackCD
	/// after it.
	/// </summary>
	private float curAttackCD;
	public WeaponBase curWeapon;
	public SecondWeaponData secondWeapon;
	private Transform weaponPivot;
	public Transform bulletDirection;
	/// <summary>
	/// Filled by LoadGunToWeaponPivot with one live instance per weapon-table row, keyed by table
	/// id; SetWeapon only toggles their visibility.
	/// </summary>
	public Dictionary<int, WeaponBase> weapons = new Dictionary<int, WeaponBase>();

	public Light Pointlight;
    public Action<int> shotDelegate;
    /// <summary>
    /// Time.time of the last accepted pickup; GainWeapon refuses another within one second.
    /// </summary>
    private float gainWeaponCD = 0f;

	BezierCurve bezierCurve;
	private Transform throwGun;
	/// <summary>
	/// Curve endpoints sampled by the most recent ThrowGun and read every frame by DoThrowGun.
	/// </summary>
	private Vector3 startPos;
	private Vector3 endPos;
	public float throwGunRotateSpeed = 30f;

    /// <summary>
    /// An id of 0 marks an empty second slot. As a struct, secondWeapon is a copy, so any change to
    /// it must be written back to GameDataManager.SecWeapon, as GainAmmoToSecondGun does.
    /// </summary>
    public struct SecondWeaponData
    {
        public int id;
        public int bulletCnt;
        public string icon;
        public SecondWeaponData(int id, int count,string icon)
        {
            this.id = id;
            bulletCnt = count;
            this.icon = icon;
        }
    }

    /// <summary>
    /// Static, so the ammo seeding in Awake runs for the first instance only and is skipped by
    /// later instances while this stays true.
    /// </summary>
    public static bool isInit = false;

    //-----------------------------
    private void Awake()
    {
        base.Awake();
        Type = HLCharType.BigDaddy;
        IsCanBeAttack = true;
        IsEntity = true;
        // Needs a child named Pointlight carrying a Light; the light starts switched off.
        Pointlight = transform.FindChild("Pointlight").GetComponent<Light>();
        Pointlight.gameObject.SetActive(false);

        // Runs before the seeding below, which reads curWeapon.bulletLimit.
        InitWeapons();

        if (!isInit)
        {
            isInit = true;
            Singleton<GameDataManager>.Instance.InitWeaponBulletNums = curWeapon.bulletLimit;
            // For example, a bulletLimit of 25 and a factor of 1.5 give 37.5, which the cast
            // truncates to 37 AmmoSphere.
            ItemDict[HLItemController.HLItemID.AmmoSphere] = (int)(Singleton<GameDataManager>.Instance.InitWeaponBulletNums * Singleton<TableDataManager>.Instance.GetGameData.InitWeaponBulletFactor);
        }

        // The second slot is read from GameDataManager, so it carries over from earlier instances.
        secondWeapon = Singleton<GameDataManager>.Instance.SecWeapon;
        bezierCurve = GetComponentInChildren<BezierCurve>();
    }

    void Start()
    {
        base.Start();
		// DaddySpeed is passed by ref, so the equipped speed skill can change the controller's
		// value before it is copied into Speed and InitialSpeed.
		Singleton<SkillDataManager>.Instance.EquipAddSpeedTrigger(ref HLSingleton<HLGameController>.Instance.DaddySpeed);
		Speed = HLSingleton<HLGameController>.Instance.DaddySpeed;
		InitialSpeed = Speed;
    }

	private void InitWeapons()
	{
		// FindWithTag searches the whole scene for an object tagged weaponPivot; it need not be a
		// child of this character.
		weaponPivot = GameObject.FindWithTag("weaponPivot").transform;
		LoadGunToWeaponPivot();
        // A saved id of 0 means no weapon has been chosen yet, so the table's initial weapon is
        // used.
        if (Singleton<GameDataManager>.Instance.CurWeaponId != 0)
        {
            SetWeapon(Singleton<GameDataManager>.Instance.CurWeaponId);
        }
        else
        {
            SetWeapon(Singleton<TableDataManager>.Instance.GetGameData.initWeaponID);
        }
	}

	/// <summary>
	/// 载入所有枪支模型到内存
	/// </summary>
	private void LoadGunToWeaponPivot ()
	{
		// 加入到武器字典
		List<WeaponData.WeaponTypeData> weaponData = Singleton<TableDataManager>.Instance.GetWeaponData.data;
		for (int i = 0; i < weaponData.Count; i++)
		{
			string gunPath = "Prefabs/weapons/" + weaponData[i].prefabPath;
			GameObject gunObj = Resources.Load<GameObject>(gunPath);
			if (gunObj == null)
			{
				Debug.LogWarning("cant load gun prefab,path is " + gunPath);
				continue;
			}

			// Every table row gets an instance even if it is never equipped. A missing prefab is
			// logged and skipped, which leaves that id out of weapons.
			Transform gun = GameObject.Instantiate(gunObj).transform;
			// A WeaponBase of a type outside the six checked below is still stored but never
			// initialised.
			WeaponBase weaponBase = gun.GetComponent<WeaponBase>();

			// 初始化武器
			if (weaponBase is SubmachineGun)
			{
				SubmachineGun submachineGun = weaponBase as SubmachineGun;
				submachineGun.Init(weaponData[i]);
			} 
			else if (weaponBase is ShotGun)
			{
				ShotGun shotGun = weaponBase as ShotGun;
				shotGun.Init(weaponData[i]);
			} 
			else if (weaponBase is SniperGun)
			{
				SniperGun sniperGun = weaponBase as SniperGun;
				sniperGun.Init(weaponData[i]);
			} 
			else if (weaponBase is Cannon)
			{
				Cannon cannon = weaponBase as Cannon;
				cannon.Init(weaponData[i]);
			}
			else if (weaponBase is DefaultGun)
            {
                DefaultGun defaultGun = weaponBase as DefaultGun;
                defaultGun.Init(weaponData[i]);
            }else if(weaponBase is RepeatGun)
            {
                RepeatGun repeatGun = weaponBase as RepeatGun;
                repeatGun.Init(weaponData[i]);
            }

			// A later row with the same id replaces the earlier entry, and the earlier instance
			// stays under the pivot.
			weapons[weaponData[i].id] = weaponBase;

			// 设定偏移角度、位置、缩放值
			gun.SetParent(weaponPivot);
			// SetParent keeps the world placement, so the prefab's own local transform is copied
			// back to place the gun relative to the pivot.
			gun.localPosition = gunObj.transform.localPosition;
			gun.localEulerAngles = gunObj.transform.localEulerAngles;
			gun.localScale = gunObj.transform.localScale;
		}
	}

	/// <summary>
	/// 设置角色使用的枪支
	/// </summary>
	public void SetWeapon(int id)
	{
		// 隐藏所有武器
		foreach (KeyValuePair<int ,WeaponBase> pair in weapons)
		{
			pair.Value.SetVisible(false);
		}

		// 设置显示当前使用的枪支并记录武器类型
		WeaponBase src = weapons[id];
		// weapons[id] throws for an id with no loaded gun before this test is reached; the test
		// itself is Unity's destroyed-object check.
		if (src)
		{
			// 冲锋枪
			if (src is SubmachineGun)
			{
				SubmachineGun sub = src as SubmachineGun;
				sub.SetVisible(true);
				// The gun's ShootInterval becomes the attack cooldown, and its gunIndex drives the
				// GunIndex animator parameter; DefaultGun and RepeatGun use 0.
				AttackCD = sub.ShootInterval;
				curWeapon = sub;
				bulletDirection = sub.bulletDirections[0];
				ModelAnimator.SetFloat("GunIndex", sub.gunIndex);
			}
			// 散弹枪
			else if (src is ShotGun)
			{
				ShotGun shot = src as ShotGun;
				shot.SetVisible(true);
				AttackCD = shot.ShootInterval;
				curWeapon = shot;
				bulletDirection = shot.bulletDirections[0];
				ModelAnimator.SetFloat("GunIndex", shot.gunIndex);
			}
			// 狙击枪
			else if (src is SniperGun)
			{
				SniperGun sni = src as SniperGun;
				sni.SetVisible(true);
				AttackCD = sni.ShootInterval;
				curWeapon = sni;
				bulletDirection = sni.bulletDirections[0];
				ModelAnimator.SetFloat("GunIndex", sni.gunIndex);
			}
			// 粒子加农炮
			else if (src is Cannon)
			{
				Cannon canon = src as Cannon;
				canon.SetVisible(true);
				AttackCD = canon.ShootInterval;
				curWeapon = canon;
				bulletDirection = canon.bulletDirections[0];
				ModelAnimator.SetFloat("GunIndex", canon.gunIndex);
			}
			// 默认枪
			else if (src is DefaultGun)
			{
				DefaultGun dft = src as DefaultGun;
				dft.SetVisible(true);
				AttackCD = dft.ShootInterval;
				curWeapon = dft;
				bulletDirection = dft.bulletDirections[0];
				ModelAnimator.SetFloat("GunIndex", 0);
            }
            else if(src is RepeatGun)
            {
                RepeatGun aut = src as RepeatGun;
                aut.SetVisible(true);
                AttackCD = aut.ShootInterval;
                curWeapon = aut;
                bulletDirection = aut.bulletDirections[0];
                ModelAnimator.SetFloat("GunIndex", 0);
            }
          // Saved so that InitWeapons re-equips this gun on the next Awake.
          Singleton<GameDataManager>.Instance.CurWeaponId = curWeapon.id;
		}
	}

	/// <summary>
	/// 吃子弹后瞬发
	/// </summary>
    public override void Attack(object data = null)
    {
        if (ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
        {
            return;
        }

       if(curWeapon is DefaultGun)
        {
            // Real-time cooldown: with AttackCD 0.2 and the last shot at 10.0, a call at 10.15 is
            // ignored and one at 10.25 fires. The default gun skips any ammo check.
            if (Time.realtimeSinceStartup - curAttackCD < AttackCD)
                return;
            curAttackCD = Time.realtimeSinceStartup;

            // 播放动画
            ModelAnimator.SetTrigger("AttackTrigger");
        }
        else
        {
            // 判断武器子弹量是否为空
            if ((!ItemDict.ContainsKey(HLItemController.HLItemID.AmmoSphere) || ItemDict[HLItemController.HLItemID.AmmoSphere] < 1) )
            {
                // While the button is held on an empty gun this branch runs every frame, and the
                // sound restarts only after it has finished.
                if (!AudioAttackNotBullet.isPlaying)
                {
                    AudioAttackNotBullet.Play();
                }

                if(shotDelegate != null)
                {
                    // Reports zero ammo to the listener.
                    shotDelegate(0);
                }
                // The throw clones curWeapon, so it must run before ChangeWeapon replaces it.
                ThrowGun();
                ChangeWeapon();
                // ChangeWeapon has just moved the emptied gun into the spare slot, so clearing the
                // slot here (and in the save) discards it. With no spare, ChangeWeapon does nothing
                // and the empty gun stays equipped, so every later attack repeats this branch.
                SetSecondWeapon(0, 0, String.Empty);
                return;
            }

            if (Time.realtimeSinceStartup - curAttackCD < AttackCD)
                return;
            curAttackCD = Time.realtimeSinceStartup;

            // 播放动画
            ModelAnimator.SetTrigger("AttackTrigger");
        }
    }

	private void ThrowGun()
	{
		// Instantiating the transform clones the whole gun object, with no parent.
		throwGun = Instantiate(curWeapon.transform);
		throwGun.eulerAngles = curWeapon.transform.eulerAngles;

		startPos = bezierCurve.GetPointAt(0);
		endPos = bezierCurve.GetPointAt(0.99f);

		StartCoroutine(DoThrowGun(throwGun));
	}

	// Each throw flies its own gun on its own t: held fire on an empty gun throws one every
	// frame, and throws that overlap must not move or destroy one another's gun.
	IEnumerator DoThrowGun(Transform throwGun)
    {
		float t = 0;
		// The 0.1 s wait and the t step below both use scaled time, so the flight lasts about one
		// second of game time after the wait.
		yield return new WaitForSeconds(0.1f);

        while (throwGun)
        {
			t += Time.deltaTime;

			// x and z follow a straight line between the sampled endpoints while y comes from the
			// curve; for example, t 0.5 gives the horizontal midpoint at the curve's height there.
			// Lerp clamps t itself, and the clamp below is for GetPointAt.
			Vector3 tempPos = Vector3.Lerp(startPos, endPos, t);

			if(t > 1)
			{
				t = 1;
			}

			tempPos.y = bezierCurve.GetPointAt(t).y;

			throwGun.position = tempPos;
			// Spins by throwGunRotateSpeed degrees around local x each frame, so the spin rate
			// depends on the frame rate.
			throwGun.Rotate(new Vector3(throwGunRotateSpeed, 0, 0));
            

			// The loop ends on the next pass because the destroyed transform tests false.
			if (t > 0.98f) 
			{
				Destroy(throwGun.gameObject);
				StopCoroutine("DoThrowGun");
			}

			yield return null;
	    }
    }

    /// <summary>
    /// 动画播放到发射球点时执行
    /// </summary>
    /// <param name="data"></param>
    public override void DoAttack(object data)
    {
        // 使用默认枪时不需要判断子弹有没有
        if(curWeapon is DefaultGun)
        {
            DefaultGun weapon = curWeapon as DefaultGun;
            weapon.Shoot();
            return;
        }
        else
        {
            // 判断武器子弹量是否为空
            if (!ItemDict.ContainsKey(HLItemController.HLItemID.AmmoSphere) || ItemDict[HLItemController.HLItemID.AmmoSphere] < 1)
                return;

            // The ammo check is repeated here because this runs at the animation's fire point,
            // separately from the check in Attack.
            if (curWeapon is SubmachineGun)
            {
                SubmachineGun weapon = curWeapon as SubmachineGun;
                weapon.Shoot();
            }
            else if (curWeapon is ShotGun)
            {
                ShotGun weapon = curWeapon as ShotGun;
                weapon.Shoot();
            }
            else if (curWeapon is SniperGun)
            {
                SniperGun weapon = curWeapon as SniperGun;
                weapon.Shoot();
            }
            else if (curWeapon is Cannon)
            {
                Cannon weapon = curWeapon as Cannon;
                weapon.Shoot();
            }
            else if (curWeapon is RepeatGun)
            {
                RepeatGun weapon = curWeapon as RepeatGun;
                weapon.Shoot();
            }

            // 扣除子弹
            --ItemDict[HLItemController.HLItemID.AmmoSphere];
            // The decremented count is mirrored into both GameDataManager fields and then
            // reported; for example, 5 becomes 4 and shotDelegate receives 4.
            Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
            Singleton<GameDataManager>.Instance.itemDict[HLItemController.HLItemID.AmmoSphere] = Singleton<GameDataManager>.Instance.AmmoCount;

            if (shotDelegate != null)
            {
                shotDelegate(ItemDict[HLItemController.HLItemID.AmmoSphere]);
            }
        }
    }

    //---------------------------
	public override void SpawnAction()
    {
		// This runs only before birth: it shows the character inside the box, blocks input through
		// IsHiding, and makes the character invulnerable.
		if (!IsBorn)
		{
			// 进入道具箱子
			gameObject.SetActive(true);
			ModelAnimator.SetFloat("GunIndex", curWeapon.gunIndex);
			IsHiding = true;
			ModelAnimator.Play("InBox");
			ModelAnimator.SetBool("InBox", true);
			Box.SetActive(true);
			Animator boxAni = Box.GetComponent<Animator>();

			// Raises the box five units above its current local height and recentres it at x 0, z
			// 0.12.
			Box.transform.localPosition = new Vector3(0, Box.transform.localPosition.y + 5, 0.12f);

			// 小女孩进去以后开始播放下降动画, 等要落地的时候才会播放开盖动画...
			boxAni.Play("Box_Man_IdelBox");
			
			boxAni.SetBool("InBox", true);
			if (_AutoAimObj != null)
			{
				_AutoAimObj.SetActive(false);
			}
			Invunerable(999f);
		}
    }

	void Update () {
		if (HLSingleton<HLGameController>.Instance.isGamePause)
		{
			return;
		}
        UpdateStatus();
       LookAtMousePosition();
	}

	/// <summary>
	/// 控制角色动作
	/// </summary>
	public override void MouseEvent()
	{
		// 大Daddy打BOSS的关卡
		if (HLSingleton<HLGameController>.Instance.Stage == HLGameController.HLGameStage.BigDaddyNormal)
        {
			// 在盒子中无法开火
			if (IsHiding)
			{
				return;
			}

			// 按下
			if (Input.GetMouseButtonDown(0))
			{
				// IsAttacked stays true while the left button is held, so UpdateStatus calls
				// NormalAction every frame and the cooldown in Attack limits the fire rate.
				IsAttacked = true;
			}
			// 放手
			if (Input.GetMouseButtonUp(0))
			{
				IsAttacked = false;
			}

			// 武器切换
			if (Input.GetMouseButtonUp(1))
			{
				// Releasing the right button swaps the two slots; ChangeWeapon does nothing when
				// the second slot is empty.
				ChangeWeapon();
			}
		}
	}

    private void LookAtMousePosition()
    {
    }

	/// <summary>
	/// 角色状态
	/// </summary>
	protected override void UpdateStatus ()
	{
		base.UpdateStatus ();

		// 动作
		if (IsHiding)
		{
            // While hiding, HP mirrors the LittleGirl character's HP and no action runs.
            HP = HLSingleton<HLGameController>.Instance.LittleGirl.GetComponent<HLCreature>().HP;
			return;
		}

		if (IsAttacked)
		{
			NormalAction();
		}
	}

	/// <summary>
	/// 移动方法
	/// </summary>
    public override void MoveTo(Vector3 deltaPos, bool canLookAt = true)
    {
        base.MoveTo(deltaPos, canLookAt);
	}

	public override void NormalAction ()
	{
		if (HLSingleton<HLGameController>.Instance.isGamePause)
		{
			return;
		}

		// 不可中断的动画播放中
		if (ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
		{
			return;
		}

		// A pending interaction target is handled instead of an attack.
		if (InteractTarget != null)
		{
			StartInteract();
		}
		else
		{
			Attack();
		}
	}

    /// <summary>
    /// 停止攻击
    /// </summary>
	public override void StopNormalAction ()
	{
	}

	/// <summary>
	/// 受到伤害
	/// </summary>
	public override void Hurt (int damage)
	{
		// && binds tighter than ||, so this reads (IsInvunerable && IsHiding) || !IsCanBeAttack.
		// Invulnerability alone does not return early here unless the character is also hiding.
		if(IsInvunerable && IsHiding || !IsCanBeAttack)
		{
			return;
		}

		// 护身符加成
		if (Singleton<SkillDataManager>.Instance.EquipAmulet())
		{
			// With the amulet equipped, every hit deals exactly 1.
			damage = 1;
		}

		base.Hurt (damage);
        AudioHurt.Play();
	}

    public override void Die()
    {
        base.Die();
        AudioDead.Play();
    }

	/// <summary>
	/// 当角色完成一个大地图移动时调用
	/// </summary>
	public void OutLevelAction()
	{
		// 不再被玩家所控制
		this.GetComponent<HLMainCharacter>().CharacterDisabled();
		ModelAnimator.SetBool("IsOutLevel", true);
	}

	/// <summary>
	/// 碰撞事件
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		// 大Daddy到达小女孩位置触发
		if(HLSingleton<HLGameController>.Instance.IsWin && 
		   other.GetComponent<HLCharLittleGirl>() != null &&
		   Type == HLMainCharacter.HLCharType.BigDaddy &&
		   other.GetComponent<HLCharLittleGirl>().Type == HLCharType.LittleGirl &&
		   stat == HLMainCharacter.HLMainCharStatus.InBox)
		{
		}
	}

	/// <summary>
	/// 检测一个物体是否在大Daddy的Pointlight光源照射范围内
	/// </summary>
	public bool CheckInLightRange(GameObject obj)
	{
		// The lit radius is height × tan(half spot angle): a light 10 units up with a 90° spot
		// gives tan 45° × 10 = 10. The test uses the 3D distance between this character and obj,
		// so height differences count too.
		float pointlightHeight = Pointlight.transform.position.y;
		float pointlightHalfAngle = Mathf.Deg2Rad * Pointlight.spotAngle / 2;
		float pointlightRadius = pointlightHeight * Mathf.Tan(pointlightHalfAngle);

		float distance = Vector3.Distance(this.transform.position, obj.transform.position);
		if(distance <= Mathf.Abs(pointlightRadius))
		{
			return true;
		}

		return false;
	}

	public override bool GainWeapon (int gunId, int value, bool isSpawn)
	{
		if (!HLSingleton<HLInputController>.Instance.InputEnabled)
		{
			return false;
		}

		// Scaled-time throttle: a second pickup within one second returns false and changes
		// nothing.
		if(Time.time - gainWeaponCD < 1)
		{
			return false;
		}

		gainWeaponCD = Time.time;

		// Weapon ids are 1-based, so id gunId is row gunId - 1 of the weapon table. value is a
		// fill percent.
		string icon = Singleton<TableDataManager>.Instance.GetWeaponData.data[gunId - 1].icon;
        int maxCnt = Singleton<TableDataManager>.Instance.GetWeaponData.bulletData[gunId - 1];
        // The product is divided in integer arithmetic before rounding, so maxCnt 45 and value 50
        // give 2250 / 100 = 22.
        int ammoCount = (int)Mathf.Round(maxCnt * value / 100);

		// With an empty second slot, the new gun goes there and nothing is dropped.
		if (secondWeapon.id == 0)
		{
			SetSecondWeapon(gunId, ammoCount, icon);
        }
        else
        {
			int spawnId = 0;
            int spawnCount = 0;
            //当前是否为手枪，手枪弹夹无限
            if (curWeapon is DefaultGun)
            {
				// With the default gun equipped it stays in hand; the old second weapon is dropped
				// with its ammo and the new gun takes the second slot.
				spawnId = secondWeapon.id;
                spawnCount = secondWeapon.bulletCnt;
				SetSecondWeapon(gunId, ammoCount, icon);
            }
            else
            {
                // Otherwise the equipped gun is dropped with its remaining AmmoSphere count and
                // the new gun is equipped with the computed ammo; the second slot is untouched.
                spawnId = curWeapon.id;
                spawnCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
                SetCurWeapon(gunId, ammoCount);
            }
            SpawnWeapon(spawnId, spawnCount);
        }

		// 拾取枪支回调
		if (GainGunDelegate != null)
		{
			GainGunDelegate();
		}

		return true;
	}

	public void SpawnWeapon(int gunId, int ammoCount)
	{
		// 当前位置
        Vector3 playPos = transform.position;
        // 枪最大子弹数量
        int maxCnt = Singleton<TableDataManager>.Instance.GetWeaponData.data[gunId - 1].maxBulletCount;
        // Converts ammo back into a percent of maxBulletCount by integer division; for example, 22
        // of 45 gives 2200 / 45 = 48. A maxBulletCount of 0 throws DivideByZeroException.
        int condition = (int)Mathf.Round(ammoCount * 100 / maxCnt);

		HLSingleton<HLItemController>.Instance.SpawnGun(gunId, playPos, condition);
	}

    public void SetCurWeapon(int id, int ammoCount)
    {
        SetWeapon(id);
        // The AmmoSphere count belongs to the equipped gun, so equipping replaces it outright.
        ItemDict[HLItemController.HLItemID.AmmoSphere] = ammoCount;
        Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
    }

    public void SetSecondWeapon(int id, int ammoCount, string icon)
    {
        SecondWeaponData data = new SecondWeaponData(id,ammoCount,icon);
        Singleton<GameDataManager>.Instance.SecWeapon = data;
        secondWeapon = Singleton<GameDataManager>.Instance.SecWeapon;
    }

    public SecondWeaponData GetSecondWeapon()
    {
        return secondWeapon;
    }

    public void ChangeWeapon()
    {
		// 没有先更换的武器
		if(secondWeapon.id == 0)
		{
			return;
		}

        // 当前使用的武器
		int ammoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
		// The outgoing gun's id, icon and ammo are captured before SetCurWeapon overwrites them.
		// For example, a pistol in hand and a rifle in the slot with 12 rounds end as the rifle in
		// hand with 12 and the pistol in the slot with the pistol's former count.
		int id = curWeapon.id;
		string icon = curWeapon.icon;

		SetCurWeapon(secondWeapon.id, secondWeapon.bulletCnt);
		SetSecondWeapon(id, ammoCount, icon);

		// 若有切换枪的回调，则需要刷新界面
		if (GainGunDelegate != null)
		{
			GainGunDelegate();
		}
    }

	public override void GainAmmoToSecondGun(int percent)
	{
		if (secondWeapon.id != 0)
		{
			WeaponData weaponData = Singleton<TableDataManager>.Instance.GetWeaponData;
			int maxCnt = weaponData.data[secondWeapon.id - 1].maxBulletCount;
			// Adds an integer percent of the table maximum, capped at that maximum: maxCnt 40 and
			// percent 30 add 12, and 35 held plus 12 is cut back to 40.
			secondWeapon.bulletCnt += (int)Mathf.Round(maxCnt * percent / 100);

			if (secondWeapon.bulletCnt > maxCnt)
			{
				secondWeapon.bulletCnt = maxCnt;
			}

			Singleton<GameDataManager>.Instance.SecWeapon = secondWeapon;
		}
	}

    public bool CheckBulletMax()
    {
		// True only when the equipped gun holds at least its bulletLimit and, if there is a second
		// gun, that gun holds at least its table maxBulletCount.
		int maxCnt = curWeapon.bulletLimit;

		if (secondWeapon.id != 0)
		{
			WeaponData weaponData = Singleton<TableDataManager>.Instance.GetWeaponData;
			int secMaxCnt = weaponData.data[secondWeapon.id - 1].maxBulletCount;

			return (ItemDict[HLItemController.HLItemID.AmmoSphere] >= maxCnt && secondWeapon.bulletCnt >= secMaxCnt);
		}
		else
		{
			return (ItemDict[HLItemController.HLItemID.AmmoSphere] >= maxCnt);
		}
    }
}
