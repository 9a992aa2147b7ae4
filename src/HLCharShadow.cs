/*
 * Replays recorded girl movement as a shadow. MoveToDestination takes a target and a
 * HLReplay.PlayerStatus and switches the flight and carry visuals. Update walks the shadow toward
 * the target at InitialSpeed and snaps to it once close enough. The same Update swings the
 * spotlight angle between minLightAngle and maxLightAngle, and CheckInLightRange tests objects
 * against the cone's footprint. The shadow ignores Hurt and interaction, and Die only sets the
 * animator flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//小女孩的残影Character类
public class HLCharShadow : HLCharLittleGirl
{
    #region variables
    /// <summary>
    /// Latest replay target; its height is ignored when measuring arrival.
    /// </summary>
    Vector3 _Destination;
    bool _IsShadowMoving;

    /// <summary>
    /// Set in Start to 70% of one fixed step at carrying speed. With InitialSpeed 10, pickUpSpeed
    /// 50 and fixedDeltaTime 0.02 it is 10 * 0.5 * 0.02 * 0.7 = 0.07.
    /// </summary>
    public float _MiniumMoveDistance;

    public GameObject spotLight;

    public float minLightAngle = 70;
    public float maxLightAngle = 80;

    public float scaleRate = 2.5f;
    /// <summary>
    /// Sweep direction and 0..1 lerp progress; t restarts at either bound.
    /// </summary>
    bool angleToMax;
    float angle;
    float t;

    HLReplay.PlayerStatus status;

    /// <summary>
    /// True while the carry visual is on. It guards against repeated pickups or drops, and OnEnable
    /// replays the pickup pose from it.
    /// </summary>
    public bool pickUp;

    public float lightIntensity;
    #endregion variables

    #region Init
    private void Awake()
    {
        base.Awake();
        
        Type = HLCharType.LittleGirlShadow;

        Speed = HLSingleton<HLGameController>.Instance.GirlSpeed;
        InitialSpeed = Speed;

        IsShadow = true;
        IsCanBeAttack = false;

        spotLight = transform.FindChild("SpotLight").gameObject;
        // The spotlight turns on when BigDaddy's entrance finishes.
        HLSingleton<HLGameController>.Instance.bigDaddyEnterFinishDelegate += DaddyEnterFinish;

        angle = spotLight.GetComponent<Light>().spotAngle;

        Singleton<SkillDataManager>.Instance.AddLightRangeTrigger(gameObject);
        Singleton<SkillDataManager>.Instance.EquipLightRangeTrigger(gameObject);

        flyWindmill = Model.transform.Find("Windmill_Fly").gameObject;
        windMill = GameObject.FindWithTag("windWillPivot");
        windAnimator = windMill.GetComponent<Animator>();

        //增加范围
        minLightAngle += Singleton<SkillDataManager>.Instance.EquipLightRange();
        // Both bounds get the same equipped bonus, so the sweep width is unchanged.
        maxLightAngle += Singleton<SkillDataManager>.Instance.EquipLightRange();
        
        //保存亮度
        lightIntensity = spotLight.GetComponent<Light>().intensity;
    }

    void Start()
    {
        _MiniumMoveDistance = InitialSpeed * (1 - HLSingleton<HLGameController>.Instance.charLittleGirl.pickUpSpeed * 0.01f) * Time.fixedDeltaTime;
        _MiniumMoveDistance *= 0.7f;
    }
    
    void DaddyEnterFinish()
    {
        spotLight.SetActive(true);
    }

    void OnEnable()
    {
        if (pickUp == true)
            PickUpAction();
    }
    #endregion Init

    /// <summary>
    /// Each status first cancels the other mode. None clears both; StartFly and Flying drop any
    /// carry and fly; Porter lands and picks up. Other statuses only update the target.
    /// </summary>
    public virtual void MoveToDestination(Vector3 destination, HLReplay.PlayerStatus status, bool isInMoving)
    {
        _Destination = destination;
        this.status = status;

        _IsShadowMoving = true;
        InputMove = isInMoving;

        switch (status)
        {
            case HLReplay.PlayerStatus.None:
                EndPickUpEnergy();
                EndFly();
                break;
            case HLReplay.PlayerStatus.StartFly:
                EndPickUpEnergy();
                StartFly();
                break;
            case HLReplay.PlayerStatus.Flying:
                EndPickUpEnergy();
                StartFly();
                break;
            case HLReplay.PlayerStatus.Porter:
                EndFly();
                PickUpEnergy();
                break;
            default:
                break;
        }
    }

    protected override void DoInteract()
    {
    }

    #region Status
    public override void Die()
    {
        Model.GetComponent<Animator>().SetBool("IsDead", true);
    }

    protected override void PostUseItem(HLItemController.HLItemID itemID)
    {
        base.PostUseItem(itemID);
    }

    void Update()
    {
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }

        if (IsDead || HLSingleton<HLReplay>.Instance.stat == HLReplay.Status.InversePlaying)
            return;
        
        InvunerableCutDown();

        if (_IsShadowMoving)
        {
            Vector3 u = transform.position;
            u.y = _Destination.y;
            // Arrival means being within _MiniumMoveDistance on the horizontal plane, or a replay
            // frame without movement. The shadow then snaps exactly onto the target.
            if (Vector3.Distance(u, _Destination) < _MiniumMoveDistance || !InputMove)
            {
                _IsShadowMoving = false;
                transform.position = _Destination;

                AnimatorStateInfo state = ModelAnimator.GetCurrentAnimatorStateInfo(0);
                if (!state.IsName("Run"))
                {
                    ModelAnimator.SetBool("Moving", false);
                }

                return;
            }

            transform.LookAt(_Destination);
            // Only yaw is kept from LookAt, so the shadow does not tilt toward targets at other
            // heights.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);

            if (status != HLReplay.PlayerStatus.StartFly && status != HLReplay.PlayerStatus.Flying)
            {
                ModelAnimator.SetBool("Moving", true);
            }

            Vector3 interV = (_Destination - transform.position).normalized * (Time.deltaTime * InitialSpeed);
            Vector3 nextPos = transform.position + interV;

            transform.position = nextPos;
        }

        // At either bound the direction flips and t restarts. With scaleRate 2.5 one sweep takes 1
        // / 2.5 = 0.4 seconds.
        if (angle >= maxLightAngle)
        {
            angleToMax = false;
            t = 0;
        }
        if (angle <= minLightAngle)
        {
            angleToMax = true;
            t = 0;
        }

        t += Time.deltaTime * scaleRate;
        if (t > 1.0f) t = 1.0f;

        if (angleToMax)
        {
            angle = Mathf.Lerp(minLightAngle, maxLightAngle, t);
        }
        else
        {
            angle = Mathf.Lerp(maxLightAngle, minLightAngle, t);
        }

        spotLight.GetComponent<Light>().spotAngle = angle;
    }

    public virtual void UseItemByID(HLItemController.HLItemID ID)
    {
        List<Action<object>> acts = new List<Action<object>>();
        acts.Add(DoUseItemByID);
        List<object> datas = new List<object>();
        datas.Add(ID);
        UseItem(acts, datas);
    }

    public virtual void DoUseItemByID(object ID)
    {
        HLItemController.HLItemID itemID = (HLItemController.HLItemID)(int)ID;
        PostUseItem(itemID);
    }

    public override void Hurt(int damage)
    {
    }

    /// <summary>
    /// Treats the light as a cone from its height: radius = height * tan(maxLightAngle / 2). Height
    /// 5 and 80 degrees gives about 5 * 0.839 = 4.2, compared with the 3D distance from the shadow
    /// to the object.
    /// </summary>
    public bool CheckInLightRange(GameObject obj)
    {
        float height = spotLight.transform.position.y;
        
        float halfAngle = Mathf.Deg2Rad * maxLightAngle * 0.5f;
        float radius = height * Mathf.Tan(halfAngle);

        float len = Vector3.Distance(transform.position, obj.transform.position);

        if (len <= Mathf.Abs(radius))
            return true;
        return false;
    }

    #endregion Status

    #region animation

    /// <summary>
    /// Replay flight changes no speed and hides the hand windmill directly.
    /// </summary>
    void StartFly()
    {
        stat = HLMainCharStatus.Flying;
        if (ModelAnimator.isInitialized)
            ModelAnimator.SetBool("StartFly", true);
        windMill.SetActive(false);
    }

    //结束飞行动作
    void EndFly()
    {
        if (ModelAnimator.isInitialized)
            ModelAnimator.SetBool("StartFly", false);
        stat = HLMainCharStatus.Normal;

        Animator windAnimator = flyWindmill.GetComponent<Animator>();
        if (flyWindmill.activeSelf && windAnimator.isInitialized)
            windAnimator.SetBool("Flying", false);
    }

    void PickUpEnergy()
    {
        if (pickUp == false)
        {
            PickUpAction();
            pickUpEnergy.SetActive(true);
            pickUp = true;
        }
    }

    void EndPickUpEnergy()
    {
        if (pickUp == true)
        {
            // The flag is cleared before the null check, so pickUp ends false even when the visual
            // is gone.
            pickUp = false;
            if (pickUpEnergy == null)
                return;
            pickUpEnergy.SetActive(false);
            PutDownAction();
        }
    }
    #endregion animation

    public void SetLightIntensity(float intensity)
    {
        spotLight.GetComponent<Light>().intensity = intensity;
    }
}
