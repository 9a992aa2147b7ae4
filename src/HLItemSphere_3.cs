/*
 * A pickup that slides across the ground while its model's first animator parameter is true, and
 * becomes collectable WaitTimeBeforeCanGet seconds after Pop. Start zeroes PopRadius before
 * popping, so the slide vector has zero length unless Pop runs again after a radius is set. Once
 * CanGet is true, the first object named BigDaddy staying in its trigger receives GainItem and the
 * sphere is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class HLItemSphere_3 : MonoBehaviour
{
    public float WaitTimeBeforeCanGet = 1; //道具生成后必须等待的时间 才能获取道具    
    public float PopRadius; //道具生成后弹开的半径
    public Vector3 DeltaVectorOnGround; //道具生成后弹开的方向和距离
    
    public GameObject Model; //道具显示模型


    public HLItemController.HLItemID ItemID;
    
    public List<HLMainCharacter.HLCharType> OwnerTypeList; //允许获得该道具的角色列表

    public bool CanGet; //是否能获取道具
    public int ItemValue; //道具值（如果该道具为血滴 则ItemValue表示回复血量值）

    private bool _WaitForDestroy; //已获取道具 等待销毁的状态

    protected float PopupTime = -1; //弹开时间 用来计算是否满足可获取状态

    void Awake()
    {
        // Only a direct child named Model is found; if there is none, any Model set in the
        // inspector is kept.
        if (transform.FindChild("Model") != null)
        {
            Model = transform.FindChild("Model").gameObject;
        }
    }

    void Start()
    {
        PopRadius = 0;
        Pop();
    }

    protected virtual void Update()
    {
        if (Model != null)
        {
            Animator animator = Model.GetComponent<Animator>();
            var animatorControllerParameters = animator.parameters;
            // The first animator parameter is read as a bool and acts as the "popping" flag that
            // drives the slide.
            if (animatorControllerParameters.Length > 0 && animator.GetBool(animatorControllerParameters[0].name))
            {
                Vector3 newPos = transform.position;
                newPos.x += DeltaVectorOnGround.x * Time.deltaTime;
                newPos.z += DeltaVectorOnGround.z * Time.deltaTime;
                transform.position = newPos;
            }
        }

        if (!CanGet)
        {
            // PopupTime stays -1 until Pop runs, so CanGet cannot turn true before then. Example:
            // a Pop at 3.0 with a wait of 1 enables pickup on the first frame after 4.0.
            if (PopupTime > 0)
            {
                if (Time.time - PopupTime > WaitTimeBeforeCanGet)
                {
                    CanGet = true;
                }
            }
        }
    }

    public void Pop(float minAngle, float maxAngle)
    {
        // Without a model, Pop only starts the pickup timer.
        if (Model == null)
        {
            PopupTime = Time.time;
            return;
        }
        Animator animator = Model.GetComponent<Animator>();
        var animatorControllerParameters = animator.parameters;

        Model.GetComponent<Animator>().SetBool(animatorControllerParameters[0].name, true);
        float basicAngle = HLUtil.Random(minAngle, maxAngle);
        // Example: PopRadius 2 and an angle of 90 turn (2,0,0) about the up axis into (0,0,-2), so
        // the sphere slides 2 units per second toward negative z while the flag is set.
        DeltaVectorOnGround = new Vector3(PopRadius, 0, 0);
        DeltaVectorOnGround = Quaternion.AngleAxis(basicAngle, Vector3.up) * DeltaVectorOnGround;
        PopupTime = Time.time;
    }

    public void Pop()
    {
        Pop(0, 360);
    }

    void OnTriggerStay(Collider other)
    {
        // Guards against another stay callback arriving before the deferred Destroy takes effect.
        if (_WaitForDestroy){
            return;
        }
        if (other.name == "BigDaddy" && CanGet)
        {
            other.GetComponent<BigDaddy_3>().GainItem();
            _WaitForDestroy = true;
            Destroy(gameObject);
        }
    }
}
