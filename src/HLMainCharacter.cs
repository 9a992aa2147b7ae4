/*
 * Drives a player character built on HLCreature. Each unpaused frame, UpdateStatus applies a timed
 * HP drain and counts down invulnerability. It also completes a pending character switch once
 * hiding has taken hold and, for the current main character, lays footprints. Inventory lives in
 * ItemDict (item id to count) and ItemSlotDict (slot to item id, with 0 marking an empty slot).
 * InitItemDict takes both from GameDataManager and ModifyItemDict assigns them back. HP is kept in
 * step with GameDataManager.Hp by Hurt, Die and Recovery. Using an item and interacting with most
 * targets both wait on animator callbacks before taking effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLMainCharacter : HLCreature
{
    public enum HLCharType
        {
            LittleGirl,
            LittleGirlShadow,
            BigDaddy
        }
    public enum HLMainCharStatus
    {
        Normal,
        Run,
        Walk,
        Sprint,
        Interact,
        Die,
        InBox,
        OutBox,
        StartPrey,
        Disvisible,
        IsVisible,
        StartFly,
        Flying
    }
    /// <summary>
    /// Item id to held count; InitItemDict replaces this with the dictionary GameDataManager holds.
    /// </summary>
    public Dictionary<HLItemController.HLItemID, int> ItemDict = new Dictionary<HLItemController.HLItemID, int>();
    /// <summary>
    /// Slot index to item id, where 0 marks an empty slot. Slots only come from GameDataManager's
    /// keys, because nothing here adds a key; code here only overwrites values.
    /// </summary>
    public Dictionary<int, HLItemController.HLItemID> ItemSlotDict = new Dictionary<int, HLItemController.HLItemID>();

    public float RevealDistance;

    public HLMainCharacter.HLMainCharStatus stat;
    public HLMainCharacter.HLCharType Type;


    /// <summary>
    /// Seconds of invulnerability granted by every Hurt call that gets past its early-return
    /// checks, even when the damage ends up 0.
    /// </summary>
    public float InvunerableTime;
    public bool IsInvunerable;
    public Color ColorNormal, ColorInvunerable;
    public bool IsCanBeAttack;

    public bool InGrass;

    /// <summary>
    /// Passive drain: every HurtInterval seconds UpdateStatus subtracts HurtAmount while HP is
    /// above 0, whether or not the character is invulnerable.
    /// </summary>
    public float HurtInterval;
    public int HurtAmount;
    private float lastHurt;
    /// <summary>
    /// Decreases every UpdateStatus and keeps going below zero until Invunerable sets it again.
    /// </summary>
    private float InvunerableTimeLeft;
    public HLInteractableObject InteractTarget;

    public float InteractDistance;
    public AudioSource AudioGainEnergy;

    public bool IsShadow;//小女孩影子

    public GameObject _AutoAimObj;
    public bool IsHiding = false;

    private float BlinkCD;
    private float BlinkEnd = 0f;
    public bool IsBorn;

    /// <summary>
    /// Forced back to false on every frame in which input is disabled.
    /// </summary>
    public bool IsAttacked = false;
    public bool IsSwitching = false;
    public float AttackCD = 0;
    public GameObject Box;//保险柜
    public bool IsEntity;

    private bool switchEnd = false;
    /// <summary>
    /// Set when the equipment immunity check passes, which zeroes that hit's damage;
    /// InvunerableCutDown clears it when the invulnerability that follows runs out.
    /// </summary>
    private bool isImmuneHurt = false;

    /// <summary>
    /// Optional child "shifang_dj"; when present, PostUseItem switches it on after every item use.
    /// </summary>
    private GameObject useItemEffect;

    /// <summary>
    /// Invoked by GainItem after an ammo pickup has been added and capped.
    /// </summary>
    public System.Action GainAmmoDelegate;
    public System.Action GainGunDelegate;

    /// <summary>
    /// 临时存储角色死亡前接受到的伤害方向
    /// </summary>
    Vector3 dieVector = Vector3.zero;

	protected void Awake()
	{
		Transform useItemEffectTransform = transform.FindChild("shifang_dj");
		
		if (null != useItemEffectTransform)
		{
            useItemEffect = useItemEffectTransform.gameObject;
		}

        // HP and MaxHP are read from the saved game data before base.Awake runs, and the inventory
        // dictionaries are attached after it.
        HP = Singleton<GameDataManager>.Instance.Hp;
        MaxHP = Singleton<GameDataManager>.Instance.MaxHp;
        if (transform.Find("Box") != null)
        {
            Box = transform.Find("Box").gameObject;
           
        }
        
		base.Awake();

        InitItemDict();
    }

    protected void Start()
    {
		base.Start();

		if (transform.FindChild("HLAutoAim") != null) {
			_AutoAimObj = transform.FindChild("HLAutoAim").gameObject;
		}

        stat = HLMainCharacter.HLMainCharStatus.Normal;
        // The interaction range is the map's world scale rate, or 2 when that rate is exactly 0.
        InteractDistance = HLSingleton<HLMapController>.Instance.WorldScaleRate;
        if(InteractDistance == 0)
            InteractDistance = 2.0f;
    }

    /// <summary>
    /// Takes the dictionaries GameDataManager holds; ModifyItemDict assigns them back after every
    /// change.
    /// </summary>
    public void InitItemDict()
    {
        ItemDict = Singleton<GameDataManager>.Instance.itemDict;
        ItemSlotDict = Singleton<GameDataManager>.Instance.itemSlotDict;
    }

    // Update is called once per frame
    void Update()
    {
        // UpdateStatus checks the pause flag again, so it does nothing when called directly while
        // paused.
        if (HLSingleton<HLGameController>.Instance.isGamePause)
            return;
        UpdateStatus();
    }

    public virtual void MouseEvent()
    {
    }

    /// <summary>
    /// Overwrites the remaining time rather than extending it, so calling Invunerable(3) during a
    /// 999-second window cuts it to 3 seconds.
    /// </summary>
    public virtual void Invunerable(float time)
    {
        IsInvunerable = true;
        InvunerableTimeLeft = time;
    }

    /// <summary>
    /// Called every UpdateStatus. When the timer drops below zero it ends invulnerability, turns
    /// the body renderer back on and clears IsHurt and isImmuneHurt.
    /// </summary>
    public void InvunerableCutDown()
    {
        InvunerableTimeLeft -= Time.deltaTime;
        if(IsInvunerable && InvunerableTimeLeft < 0)
        {
            IsInvunerable = false;
            MeshBody.GetComponent<Renderer>().enabled = true;
            IsHurt = false;
            isImmuneHurt = false;
        }
    }

    protected override void UpdateStatus()
    {
        if (HLSingleton<HLGameController>.Instance.isGamePause)
            return;
        base.UpdateStatus();
        ModelAnimator.SetBool("Moving", this.InputMove);

        if (!HLSingleton<HLInputController>.Instance.InputEnabled)
        {
            IsAttacked = false;
        }
        // A dead character still updates the Moving parameter above but skips switching,
        // invulnerability, drain and footprints.
        if (IsDead)
            return;
        #region 切换中，
        // StartHiding sets both flags. The switch to the other character happens only once stat
        // reads InBox or Disvisible, and clearing IsSwitching first ensures DoSwitchChar runs just
        // once.
        if(IsSwitching && IsHiding)
        {
            if(stat == HLMainCharStatus.InBox || stat == HLMainCharStatus.Disvisible)
            {
                IsSwitching = false;
                HLSingleton<HLGameController>.Instance.DoSwitchChar();
            }
        }
        #endregion
		
        InvunerableCutDown();
        // The red flash lasts only while the character is invulnerable after a hit and the game is
        // not won; on any other frame it is ended.
        if (IsInvunerable && IsHurt && !HLSingleton<HLGameController>.Instance.IsWin)
        {
            HurtRedFlash();
        }
        else
        {
            HurtRedFlashEnd();
        }

        // Example: with HurtInterval 1 and HurtAmount 2, HP 5 goes to 3, then 1, then -1, and Die
        // is called on the third tick. With HurtAmount 0, lastHurt still advances but HP is
        // unchanged.
        if (Time.time - lastHurt > HurtInterval)
        {
            if (HP > 0)
            {
                HP -= HurtAmount;
                // The saved HP, which hits and pickups count from, drops with it; a drain of 0
                // leaves it alone (setting it redraws the hearts).
                if (HurtAmount != 0)
                    Singleton<GameDataManager>.Instance.Hp -= HurtAmount;
                lastHurt = Time.time;
                if (HP <= 0)
                {
                    Die();
                }
            }		
        }

		// Everything below applies only to the character the game controller currently holds as
		// MainCharacter.
		if (gameObject != HLSingleton<HLGameController>.Instance.MainCharacter)
		{
			return;
		}

		Vector3 footprintPos = transform.position;
		footprintPos.y += 0.1f;

		// Footprints only for the girl, and not while flying.
		if (Type == HLCharType.LittleGirl && stat != HLMainCharacter.HLMainCharStatus.Flying)
		{
            HLSingleton<HLTrailController>.Instance.SpawnFootPrint(footprintPos, transform.eulerAngles);
		}

        // After a win, a fresh 999-second invulnerability window is set every frame.
        if (HLSingleton<HLGameController>.Instance.IsWin)
        {
            Invunerable(999);
        }
    }

    /// <summary>
    /// A non-null target replaces the stored one, and null keeps any earlier target. Nothing
    /// happens while sprinting or while the animator flags an uninterruptable animation. Another
    /// HLMainCharacter is interacted with at once. Any other target only gets InteractTrigger here;
    /// DoInteract runs later from UninterruptableAnimationPlayFinished, as long as stat is still
    /// Interact.
    /// </summary>
    public virtual void StartInteract( HLInteractableObject target = null)
    {
        if(null!= target)
        {
            InteractTarget = target;
        }
		if(InteractTarget != null && stat != HLMainCharacter.HLMainCharStatus.Sprint && !ModelAnimator.GetBool("UninterruptableAnimationPlaying"))
        {
            this.transform.LookAt(InteractTarget.transform);
            stat = HLMainCharacter.HLMainCharStatus.Interact;

            if (InteractTarget.gameObject.GetComponent<HLMainCharacter>() == null)
                ModelAnimator.SetTrigger("InteractTrigger");
            else
                DoInteract();
        }
    }

    /// <summary>
    /// Clears InteractTarget after the call, so a later DoInteract does nothing until a new target
    /// is set; stat stays Interact until StopInteract.
    /// </summary>
    protected virtual void DoInteract()
    {
        if (InteractTarget != null)
        {
            HLInteractableObject.HLInteractableObjectData data;
            data = new HLInteractableObject.HLInteractableObjectData();
            data.Sender = gameObject;

            InteractTarget.GetComponent<HLInteractableObject>().Interact(this, data);
            InteractTarget = null;
        }
    }

    public virtual void NormalAction()
    {

    }

    public virtual void StopNormalAction()
    {

    }

    /// <summary>
    /// Plays the Spawn state only while IsBorn is false.
    /// </summary>
    public virtual void SpawnAction()
    {
        if (this.IsBorn)
            return;
        this.ModelAnimator.Play("Spawn");
    }

    public virtual void StopInteract()
    {
        stat = HLMainCharacter.HLMainCharStatus.Normal;
    }

    public override void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {

        // Completes a pending interaction before the base class handles the end of the animation.
        if (stat == HLMainCharacter.HLMainCharStatus.Interact)
        {
            DoInteract();			
        }
         
        base.UninterruptableAnimationPlayFinished(stateInfo);
    }

    /// <summary>
    /// Writes the id into the first empty slot the enumeration reaches, which need not be the
    /// lowest index. If every slot is taken it does nothing.
    /// </summary>
    protected void AddItemToSlot(HLItemController.HLItemID itemId)
    {
        foreach(KeyValuePair<int,HLItemController.HLItemID> pair in ItemSlotDict)
        {
            if(pair.Value == 0)
            {
                ItemSlotDict[pair.Key] = itemId;
                break;
            }
        }
    }

    public bool CheckEmptyItemSlot()
    {
        foreach (KeyValuePair<int, HLItemController.HLItemID> pair in ItemSlotDict)
        {
            if (pair.Value == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A new id fits only if some slot is empty. An id already held fits while its count is below
    /// maxCnt: holding 2 with maxCnt 3 gives true, holding 3 gives false.
    /// </summary>
    public bool CheckGainItemSlot(HLItemController.HLItemID itemID, int maxCnt)
    { 
        if(!ItemDict.ContainsKey(itemID))
        {
            // 物品还没有存在，插入栏位
            foreach (KeyValuePair<int, HLItemController.HLItemID> pair in ItemSlotDict)
            {
                if (pair.Value == 0)
                {
                    return true;
                }
            }
            return false;
        }
        return ItemDict[itemID] < maxCnt;
    }

    /// <summary>
    /// Adds amount to an id's count. A new id gets an entry at 0 and a slot only when a free slot
    /// exists, and the += below needs that entry, which is why GainSlotItem checks
    /// CheckGainItemSlot first. Counts clamp at 0, and a count of 0 frees the id's slot and removes
    /// the id. Example: holding 1 and passing -1 gives 0, so the slot is reset to 0 and the entry
    /// is removed.
    /// </summary>
    public void ModifyItemDict(HLItemController.HLItemID itemID, int amount)
    {
        if (CheckEmptyItemSlot() && !ItemDict.ContainsKey(itemID))
        {
            // 物品还没有存在且栏位未满，插入栏位
            ItemDict.Add(itemID, 0);

            AddItemToSlot(itemID);

        }
        

        ItemDict[itemID] += amount;
        if (ItemDict[itemID] <= 0)
        {
            ItemDict[itemID] = 0;
        }
 
        if (ItemDict[itemID] <= 0)
        {
            foreach (KeyValuePair<int, HLItemController.HLItemID> pair in ItemSlotDict)
            {
                if (pair.Value == itemID)
                {
                    ItemSlotDict[pair.Key] = 0;
                    break;
                }
            }
            ItemDict.Remove(itemID);
        }

        Singleton<GameDataManager>.Instance.itemDict = ItemDict;
        Singleton<GameDataManager>.Instance.itemSlotDict = ItemSlotDict;
    }

    /// <summary>
    /// When the slot yields None nothing happens. Otherwise UseItem fires UseItemTrigger and
    /// registers DoUseItemBySlot, with the slot as its argument, as the UseItem animation's mid
    /// action. The count therefore drops only when the animation reaches that point.
    /// </summary>
    public virtual void UseItemBySlot(int slot)
    {
        HLItemController.HLItemID itemID = FindItemBySlot(slot);
        if( itemID == HLItemController.HLItemID.None)
        {
            return;
        }

        List<System.Action<System.Object>> inActions = new List<System.Action<object>>();
        inActions.Add(DoUseItemBySlot);

        List<System.Object> inParameters = new List<object>();
        inParameters.Add(slot);

        UseItem(inActions, inParameters);
    }

    protected virtual void UseItem(List<System.Action<System.Object>> actions, List<System.Object> parameters)
    {
        this.ModelAnimator.SetTrigger("UseItemTrigger");
        this.Model.GetComponent<HLCharAnimator>().RegistMidAction(HLCharAnimator.HLCharAnimationType.UseItem, actions, parameters);
    }

    /// <summary>
    /// Looks the slot up again when it runs rather than using the id seen at trigger time, ignores
    /// ids not in ItemDict, and otherwise spends one unit.
    /// </summary>
    public virtual void DoUseItemBySlot(System.Object slot)
    {
        HLItemController.HLItemID itemID = FindItemBySlot((int)slot);
        if(!ItemDict.ContainsKey(itemID))
        {
            return ;
        }

        ModifyItemDict(itemID, -1);
        PostUseItem(itemID);
    }

    /// <summary>
    /// Tells the item controller, shows the optional effect and records the use with the current
    /// position and rotation for replay.
    /// </summary>
    protected virtual void PostUseItem(HLItemController.HLItemID itemID)
    {
        HLSingleton<HLItemController>.Instance.UsedItem(gameObject, itemID);
        if (null != useItemEffect)
        {
            this.useItemEffect.SetActive(true);
        }
        HLSingleton<HLReplay>.Instance.RecordEventPlayerUseItem(this.transform.position, this.transform.eulerAngles, itemID);
    }

    public virtual HLItemController.HLItemID FindItemBySlot(int slot)
    {
        if(ItemSlotDict.ContainsKey(slot))
        {
            return ItemSlotDict[slot];
        }
        return HLItemController.HLItemID.None;
    }

    /// <summary>
    /// Returns -1 when the slot is missing, maps to None or holds an id with no count.
    /// </summary>
    public virtual int GetItemCountBySlot(int slot)
    {
        HLItemController.HLItemID itemId = FindItemBySlot(slot);
        if(itemId == HLItemController.HLItemID.None  || !ItemDict.ContainsKey(itemId))
        {
            return -1;
        }
        return ItemDict[itemId];
    }

	/// <summary>
	/// Returns false for None, while flying, when the saved HP is already at its maximum, or when
	/// GainWeapon refuses a gun. Every other id returns true, including ids this method does not
	/// handle.
	/// </summary>
	public virtual bool GainItem(HLItemController.HLItemID itemID, int itemVal = 0, int gunId = 1, int amount = 1)
    {
		if (itemID == HLItemController.HLItemID.None)
		{
			return false;
		}
        if (this.stat == HLMainCharacter.HLMainCharStatus.Flying)
            return false;
		if(itemID == HLItemController.HLItemID.ItemHP)
		{
            // Checks fullness against GameDataManager's Hp and MaxHp, not the HP field.
            if (Singleton<GameDataManager>.Instance.Hp >= Singleton<GameDataManager>.Instance.MaxHp)
            {
                return false;
            }
            // 磨血触发
            Singleton<SkillDataManager>.Instance.DoubleAddBloodTrigger(itemVal);

			Heal(itemVal);
		}
        else if (itemID == HLItemController.HLItemID.AmmoSphere ||
                 itemID == HLItemController.HLItemID.ItemSmallAmmo ||
                 itemID == HLItemController.HLItemID.ItemMiddleAmmo ||
				 itemID == HLItemController.HLItemID.ItemBigAmmo)
        {
            //Check full
            int maxBullet = HLSingleton<HLGameController>.Instance.charBigDaddy.curWeapon.tableData.maxBulletCount;
            // itemVal is a percentage of the current weapon's maximum. maxBullet * itemVal / 100
            // is integer arithmetic, so with a maximum of 45 and itemVal 30 it yields 13 before
            // Mathf.Round. If ammo is already held, a full weapon rejects the pickup; otherwise a
            // new AmmoSphere entry is created without taking a slot.
            if (ItemDict.ContainsKey(HLItemController.HLItemID.AmmoSphere))
            {
                if (HLSingleton<HLGameController>.Instance.charBigDaddy.CheckBulletMax())
                {
                    return false;
                }
                // 增加子弹
                ItemDict[HLItemController.HLItemID.AmmoSphere] +=
                    (int)Mathf.Round(maxBullet * itemVal / 100);
                Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
            }
            else
            {
                // 增加子弹
                ItemDict[HLItemController.HLItemID.AmmoSphere] =
                    (int)Mathf.Round(maxBullet * itemVal / 100);
                Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
            }
            // 增加子弹
            ItemDict[HLItemController.HLItemID.AmmoSphere] +=
                Singleton<SkillDataManager>.Instance.EquipAddBullet(maxBullet * itemVal / 100);
            Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
            //给当前武器 子弹
			GainAmmoToSecondGun(itemVal);
            //Ammo size limit
            if (ItemDict[HLItemController.HLItemID.AmmoSphere] > maxBullet)
            {
                ItemDict[HLItemController.HLItemID.AmmoSphere] = maxBullet;
                Singleton<GameDataManager>.Instance.AmmoCount = ItemDict[HLItemController.HLItemID.AmmoSphere];
            }
            if (null != GainAmmoDelegate)
            {
                GainAmmoDelegate();
            }
        }
		else if(itemID == HLItemController.HLItemID.ItemGun )
		{
			// In this class GainWeapon always returns false.
			return GainWeapon(gunId, itemVal, true);
		}
		else if(itemID == HLItemController.HLItemID.ItemExp)
		{
			Singleton<GameDataManager>.Instance.AddExp(itemVal);
		}
		else if(itemID == HLItemController.HLItemID.ItemGold)
		{
            Singleton<GameDataManager>.Instance.PlayerCoin += itemVal;
            CollectionGold.AddGold();
            HLSingleton<HLGameUI>.Instance.UpdateGoldLabel();
		}
        return true;
    }

	/// <summary>
	/// Does nothing in this class; GainItem passes it the pickup percentage.
	/// </summary>
	public virtual void GainAmmoToSecondGun(int percent)
	{
	}

    /// <summary>
    /// Adds one unit only when CheckGainItemSlot allows it, then notifies the game controller's
    /// gainItemDelegate.
    /// </summary>
    public virtual bool GainSlotItem(HLItemController.HLItemID itemID, int maxCnt)
    {
        if(CheckGainItemSlot(itemID, maxCnt))
        {
            ModifyItemDict(itemID, 1);
            HLSingleton<HLGameController>.Instance.gainItemDelegate(itemID);
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refuses every weapon in this class.
    /// </summary>
    public virtual bool GainWeapon(int gunId, int val, bool isSpawn)
    {
		return false;
    }

    public override void MoveTo(Vector3 deltaPos, bool canLookAt = true)
    {
		// Any movement sets stat to Run, except while flying or starting to fly.
		if(	stat != HLMainCharacter.HLMainCharStatus.Flying &&
			stat != HLMainCharacter.HLMainCharStatus.StartFly)
		{
			stat = HLMainCharacter.HLMainCharStatus.Run;
		}

        base.MoveTo(deltaPos, canLookAt);
    }

    ///
    /// <summary>
    /// 根据摄像机的朝向计算方向向量
    /// </summary>
    /// <param name="HAxis">横向轴的值</param>
    /// <param name="VAxis">纵向轴的值</param>
    /// <param name="deltaTime">时间</param>
    public virtual void MoveTo(float HAxis, float VAxis, float deltaTime)
    {
        if (Mathf.Approximately(HAxis, 0f) && Mathf.Approximately(VAxis, 0f))
        {
        
            HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().InputMove = false;
            return;
        }
        
        HLSingleton<HLGameController>.Instance.MainCharacter.GetComponent<HLMainCharacter>().InputMove = true;
        ///横向轴偏移量
        float H = HAxis;
        ///纵向轴偏移量
        float V = VAxis;
        ///最后方向向量
        Vector3 moveDirection;
        ///摄像机朝向
        Vector3 cameraRotate = Camera.main.transform.eulerAngles;
        cameraRotate.x = 0;
        cameraRotate.z = 0;
        ///方向向量初始值
        Vector3 HDir = new Vector3(H, 0, 0);
        HDir = Quaternion.Euler(cameraRotate) * HDir;
        Vector3 VDir = new Vector3(0, 0, V);
        VDir = Quaternion.Euler(cameraRotate) * VDir;
        ///根据摄像机的角度调整方向向量
        H = HDir.x + VDir.x;
        V = HDir.z + VDir.z;
        moveDirection = new Vector3(H, 0, V);
        moveDirection.Normalize();
        MoveTo(moveDirection * deltaTime);
    }

    /// <summary>
    /// Ignored while invulnerable, preying or flying. If either skill check passes or immunity is
    /// active, damage becomes 0 and HP and the hurt UI stay unchanged, though shake,
    /// invulnerability and IsHurt still follow. Otherwise the saved HP is reduced first and HP and
    /// HPPercentage are taken from it: saved 8 of MaxHP 10, hit for 3, gives HP 5 and 0.5.
    /// </summary>
    public override void Hurt(int damage)
    {
        if (IsInvunerable || stat == HLMainCharacter.HLMainCharStatus.StartPrey || stat == HLMainCharacter.HLMainCharStatus.Flying)
        {
            return;
        }

        // 削减生命触发
        if (Singleton<SkillDataManager>.Instance.EquipImmune())
        {
            this.isImmuneHurt = true;
        }

        if (Singleton<SkillDataManager>.Instance.DontHurtTrigger() || this.isImmuneHurt)
        {
            damage = 0;
        }
        else
        {
            Singleton<GameDataManager>.Instance.Hp -= damage;
            HP = Singleton<GameDataManager>.Instance.Hp;
            HPPercentage = (float)HP / (float)MaxHP;

            // UI事件触发
            if (null != HLSingleton<HLGameController>.Instance.playerHurtDelegate)
            {
                HLSingleton<HLGameController>.Instance.playerHurtDelegate();
            }
        }
        base.Hurt(damage);
        GameData gameData = Singleton<TableDataManager>.Instance.GetGameData;
        EZCameraShake.CameraShaker.Instance.ShakeOnce(gameData.magnitude, gameData.roughness, gameData.fadeIn, gameData.fadeOut, gameData.positionInfleunce, gameData.rotationInfleunce);
        Invunerable(InvunerableTime);
        IsHurt = true;
    }

    /// <summary>
    /// A skill-granted death immunity consumes the call. A call made while the animator already has
    /// IsDead set does nothing. Remaining HP is removed through Hurt, which returns early while
    /// invulnerable, so in that case HP stays above 0 as the death state is set.
    /// </summary>
    public override void Die()
    {
        if (Singleton<SkillDataManager>.Instance.immuneDie)
        {
            Singleton<SkillDataManager>.Instance.ImmuneDieTrigger();
            return;
        }

        if (ModelAnimator.GetBool("IsDead"))
        {
            return;
        }

        if (HP > 0)
        {
            Hurt(HP);
        }

        Model.GetComponent<Animator>().SetBool("IsDead", true);
        IsDead = true;

        HLSingleton<HLGameController>.Instance.PlayGameOverAudio();
        HLSingleton<HLCameraController>.Instance.PlayerDied();
    }

    /// <summary>
    /// Skips the base call when already sprinting, and sets stat only after the base call.
    /// </summary>
    protected override void Sprint()
    {
        if(stat == HLMainCharacter.HLMainCharStatus.Sprint)
        {
            return;
        }
        base.Sprint();
        stat = HLMainCharacter.HLMainCharStatus.Sprint;
    }

    protected override void Run()
    {
        if (stat == HLMainCharacter.HLMainCharStatus.Run)
        {
            return;
        }

        base.Run();
        stat = HLMainCharacter.HLMainCharStatus.Run;
    }
	
	// 复活
	public void Recovery()
	{
        Model.GetComponent<Animator>().SetBool("IsDead", false);
        IsDead = false;
		Invunerable(3.0f);

        HP = Singleton<GameDataManager>.Instance.MaxHp;
        Singleton<GameDataManager>.Instance.Hp = HP;
        MaxHP = HP;

		// UI事件触发 - 复活增加玩家生命
		HLSingleton<HLGameController>.Instance.PlayerRecovery();

		// 复活特效
		GameObject recoveryFx = Model.transform.Find("RecoveryFx").gameObject;
		recoveryFx.SetActive(true);
		ParticleSystem recoverySystem = recoveryFx.GetComponent<ParticleSystem>();
		recoverySystem.Play();
	}

    /// <summary>
    /// Keys 1 to 3 use slots 0 to 2 directly, without the UseItem animation.
    /// </summary>
    public virtual void ProcessCommand(KeyCode key)
    {
        if(key == KeyCode.Alpha1)
        {
            DoUseItemBySlot(0);
        }
        else if(key == KeyCode.Alpha2)
        {
            DoUseItemBySlot(1);
        }
        else if(key == KeyCode.Alpha3)
        {
            DoUseItemBySlot(2);
        }
    }

    public virtual void GainEnergy(int energyAmount)
    {
        HLSingleton<HLGameController>.Instance.GainEnergy(energyAmount);
        if (AudioGainEnergy.isPlaying)
        {
            AudioGainEnergy.PlayScheduled(0.05f);
        }
        else
        {
            AudioGainEnergy.Play();
        }
    }

    /// <summary>
    /// Freezes physics and sets the hide parameter: InBox for BigDaddy, which also shows and
    /// animates Box, and Disvisible otherwise. It hides auto-aim and grants 999 seconds of
    /// invulnerability. IsSwitching then lets UpdateStatus call DoSwitchChar once stat reaches
    /// InBox or Disvisible.
    /// </summary>
    public virtual void StartHiding()
    {
        IsSwitching = true;
        IsHiding = true;
        GetComponent<Rigidbody>().isKinematic = true;
        GameObject MainModel = transform.FindChild("Model").gameObject;
        if (null == MainModel)
            return;
        Animator MainAnimator = MainModel.GetComponent<Animator>();
        if (null == MainAnimator)
            return;
        if (Type == HLCharType.BigDaddy)
        {
            MainAnimator.SetBool("InBox", true);
            if (Box != null)
            {
                Box.SetActive(true);
                Animator boxAnimator = Box.GetComponent<Animator>();
                boxAnimator.SetBool("InBox", true);
            }
        }
        else
        {
            MainAnimator.SetBool("Disvisible", true);
        }
        
        if (_AutoAimObj != null)
        {
            _AutoAimObj.SetActive(false);
        }        
        InteractTarget = null;
        Invunerable(999);
    }

    /// <summary>
    /// Does nothing unless hiding; otherwise it reverses StartHiding. Box stays active with only
    /// its animator flag cleared, invulnerability is cut to 3 seconds and the game controller is
    /// told the switch is finished.
    /// </summary>
    public virtual void StopHiding()
    {
        if (!IsHiding)
            return;
        IsHiding = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GameObject MainModel = transform.FindChild("Model").gameObject;
        if (null == MainModel)
            return;
        Animator MainAnimator = MainModel.GetComponent<Animator>();
        if (null == MainAnimator)
            return;
        if (Type == HLCharType.BigDaddy)
        {
            MainAnimator.SetBool("InBox", false);
            if (Box != null)
            {
                Animator boxAnimator = Box.GetComponent<Animator>();
                boxAnimator.SetBool("InBox", false);
            }
        }
        else
        {
            MainAnimator.SetBool("Disvisible", false);
            
        }
        if (_AutoAimObj != null)
        {            
            _AutoAimObj.SetActive(true);
        }
        InteractTarget = null;
        Invunerable(3.0f);
        HLSingleton<HLGameController>.Instance.SwitchCharFinished();
    }
    
    /// <summary>
    /// Stops physics, automatic movement, input movement, auto-aim and any pending interaction,
    /// without changing stat.
    /// </summary>
    public virtual void CharacterDisabled()
    {
        this.GetComponent<Rigidbody>().isKinematic = true;
        this.DisableAutoMove();
        this.InputMove = false;
		if (_AutoAimObj != null) {
			_AutoAimObj.SetActive (false);
		}
		InteractTarget = null;
    }

    public void SetCharacterPosition(Vector3 pos)
    {
        this.transform.position = pos;
    }

    public void SetBoxActive(bool enable)
    {
        // AlreadyInBox is reset whether the box is being shown or hidden.
        if (Box != null)
        {
            Animator boxAnimator = Box.GetComponent<Animator>();
            boxAnimator.SetBool("AlreadyInBox", false);
            Box.SetActive(enable);
        }
    }

    public GameObject GetBoxObject()
    {
        return Box;
    }
	
    /// <summary>
    /// 通过计算伤害来源和角色的位置，为角色添加力。
    /// 实现有死亡动画的角色在死亡时被击飞
    /// </summary>
    /// <param name="vec">Vec.</param>
    /// <param name="repulseParameter">力参数.</param>
    /// <param name="dieRepulseParameter">Die repulse parameter.</param>
    public void SetHurtDirection(Vector3 vec, float repulseParameter, float dieRepulseParameter)
    {
        // Pushes the character away from the source point vec with force repulseParameter along
        // the unit direction, and keeps that direction scaled by dieRepulseParameter in dieVector.
        // If vec equals the character's position, the direction is zero and no force is applied.
        dieVector = this.transform.position - vec;
        dieVector = dieVector.normalized * dieRepulseParameter;
        this.GetComponent<Rigidbody>().AddForce(dieVector.normalized * repulseParameter);
    }
}
