/*
 * A dropped pickup that becomes collectable after a delay and is handed to a player character on
 * contact. Awake finds the model and auto-adsorb children, spawns a tip label and reads the item's
 * max count from the shop table; Start pops the item and fills in the label. The angle-based Pop
 * sets the first animator bool and a drift vector that Update applies while that bool is on. Pop
 * with two points instead drives a curved flight in Update. CanGet turns on once
 * WaitTimeBeforeCanGet has passed since PopupTime and no flight is running, and OnTriggerStay then
 * gives the item away and destroys the sphere.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HLItemSphere : MonoBehaviour
{
    public int itemNameID = 0;
    public int level = 0;
    /// <summary>
    /// Seconds after PopupTime before CanGet turns on.
    /// </summary>
    public float WaitTimeBeforeCanGet = 1.0f;
    // Radius to pop on the ground
    public float PopRadius;
    // Delta vector on ground
    public Vector3 DeltaVectorOnGround;
    public GameObject Model;
    public int gunId = 1;
    // Time to pop on the ground
    protected float PopupTime = -1f;

    public HLItemController.HLItemID ItemID;
    public List<HLMainCharacter.HLCharType> OwnerTypeList;
    public bool CanGet = false;
    public int ItemValue = 0;

    private bool _WaitForDestroy = false;
    private HLAutoAdsorb autoAdsorb;
    public bool isUsedItem;
    /// <summary>
    /// max_num from this item's shop row, passed to GainSlotItem; it stays 0 when the item id is
    /// outside the table.
    /// </summary>
    public int maxCount;
    public GameObject dropItemTips;
    private ItemDropTips tip;

    private float speed = 0.5f;
    private Vector3 originalPos;
    private Vector3 targetPos;
    /// <summary>
    /// Flight progress from 0; Update adds deltaTime * speed, so with speed 0.5 a flight lasts
    /// about two seconds.
    /// </summary>
    private float t;
    private bool poping = false;
    private BezierCurve bezierCurve;

    void Awake()
    {
        if (transform.FindChild("Model") != null)
        {
            Model = transform.FindChild("Model").gameObject;
        }
        if(transform.Find("AutoAdsorb") != null)
        {
            autoAdsorb = transform.Find("AutoAdsorb").GetComponent<HLAutoAdsorb>();
        }
        // A tip object is created for every sphere; OnDestroy removes it.
        dropItemTips = Instantiate(Resources.Load<GameObject>("Prefabs/ItemDropTips"));
        tip = dropItemTips.GetComponentInChildren<ItemDropTips>();
        int id = HLItemController.GetItemDataId(ItemID);
        List<ShopData.ShopItemData> DataList = Singleton<TableDataManager>.Instance.GetShopData.data;
        // Shop ids are 1-based, so id 1 reads row 0.
        if (id > 0 && id <= DataList.Count)
        {
            maxCount = DataList[id-1].max_num;
        }

        bezierCurve = GetComponentInChildren<BezierCurve>();
    }

    private void Start()
    {
        PopRadius = 0;
        // Experience items skip Pop. They are not added to the scene controller and do not drift;
        // only the pickup timer starts.
        if (ItemID != HLItemController.HLItemID.ItemExp)
        {
            Pop();
        }
        else
        {
            PopupTime = Time.time;
        }
        SetTips();
    }

    private void SetTips()
    {
        string tipString = null;
        // A label is built only when itemNameID is above 0; otherwise the tip keeps no contents.
        if (itemNameID > 0)
        {
            tipString = "[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(itemNameID) + "[-]";
        }
        if (!string.IsNullOrEmpty(tipString))
        {
            // Parented to the model, so the label follows it, placed one unit above the sphere.
            dropItemTips.transform.parent = Model.transform;
            dropItemTips.transform.position = transform.position + new Vector3(0,1,0);
            if (ItemID == HLItemController.HLItemID.ItemGun)
            {
                tip.SetContents(tipString, level, ItemValue);
            }
            else if (ItemID == HLItemController.HLItemID.ItemSmallAmmo
                || ItemID == HLItemController.HLItemID.ItemMiddleAmmo
                || ItemID == HLItemController.HLItemID.ItemBigAmmo)
            {
                tip.SetContents(tipString,level,ItemValue);
            }
            else
            {
                tip.SetContents(tipString,level,ItemValue);
            }
        }
    }

    protected virtual void Update()
    {
        if (Model != null && ItemID!=HLItemController.HLItemID.ItemExp)
        {
            Animator animator = Model.GetComponent<Animator>();
            AnimatorControllerParameter[] parameters = animator.parameters;
            // The first animator parameter serves as the pop flag that Pop sets; while it is true,
            // the sphere slides by DeltaVectorOnGround per second on x and z.
            if (parameters.Length > 0 && animator.GetBool(parameters[0].name))
            {
                Vector3 pos = transform.position;
                pos.x += DeltaVectorOnGround.x * Time.deltaTime;
                pos.z += DeltaVectorOnGround.z * Time.deltaTime;
                transform.position = pos;
            }
        }
        if (!CanGet && PopupTime > 0)
        {
            // During a flight CanGet stays off even after the delay has passed.
            if (Time.time - PopupTime > WaitTimeBeforeCanGet && !poping)
            {
                CanGet = true;
            }
        }
        if (poping && bezierCurve)
        {
            Vector3 pos = Vector3.Lerp(originalPos, targetPos, t);
            // Horizontal position is lerped between the two points, and the height is read from
            // the curve at the same t.
            pos.y = bezierCurve.GetPointAt(t).y - transform.position.y;
            transform.position = pos;
            t += Time.deltaTime * speed;
            // The flight ends at 0.99 and snaps to the target, so t never runs past the end; the
            // auto-adsorb child is enabled at that point.
            if(t >= 0.99f)
            {
                poping = false;
                transform.position = targetPos;
                GetComponentInChildren<HLAutoAdsorb>().canGet = true;
            }
        }
    }

    /// <summary>
    /// Pop the item rand out
    /// </summary>
    public void Pop(float minAngle, float maxAngle, bool isReplenishmentBag)
    {
        // Without a model there is nothing to animate, so only the pickup timer starts.
        if (Model == null)
        {
            PopupTime = Time.time;
            return;
        }

        // Drops from a replenishment bag are not added to the scene controller's Items layer.
        if (HLSingleton<HLSceneController>.Instance && !isReplenishmentBag)
        {
            HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Items);
        }

        Animator animator = Model.GetComponent<Animator>();
        AnimatorControllerParameter[] parameters = animator.parameters;
        if (parameters.Length > 0)
        {
            Model.GetComponent<Animator>().SetBool(parameters[0].name, true);
        }

        float angle = HLUtil.Random(minAngle, maxAngle);
        // Start sets PopRadius to 0 before its Pop, so that call gives a zero drift.
        DeltaVectorOnGround = new Vector3(PopRadius, 0, 0f);
        // The vector (PopRadius,0,0) is turned about the up axis; PopRadius 2 at 90 degrees gives
        // about (0,0,-2).
        DeltaVectorOnGround = Quaternion.AngleAxis(angle, Vector3.up) * DeltaVectorOnGround;

        PopupTime = Time.time;
    }

    public void Pop(bool isReplenishmentBag = false)
    {
        Pop(0f, 360f, isReplenishmentBag);
    }

    public void Pop(Vector3 originalPos, Vector3 targetPos)
    {
        // Zeroing y leaves a horizontal offset of at most 1.5 units added to the target. This
        // overload does not set PopupTime.
        Vector3 direction = UnityEngine.Random.onUnitSphere * 1.5f;
        direction.y = 0;
        t = 0;
        this.originalPos = originalPos;
        this.targetPos = targetPos + direction;
        poping = true;
    }


    private void OnTriggerStay(Collider other)
    {
        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        // Stops a second grant in the same frame, since Destroy only takes effect at the end of
        // the frame.
        if (_WaitForDestroy)
        {
            return;
        }
        if (other.transform.tag == "Player" && CanGet && CanGetByChar(other.GetComponent<HLMainCharacter>().Type))
        {
            if (!isUsedItem)
            {
                // If GainItem refuses, the sphere stays and is offered again on the next stay
                // callback.
                if (other.GetComponent<HLMainCharacter>().GainItem(ItemID, ItemValue, gunId, 1))
                {
                    if(autoAdsorb!=null)
                    {
                        autoAdsorb.canGet = true;
                    }
                    _WaitForDestroy = true;
                    Destroy(gameObject);
                }
            }
            else
            {
                // Used items go through GainSlotItem with the shop max count instead of the item
                // value.
                if (other.GetComponent<HLMainCharacter>().GainSlotItem(ItemID, maxCount))
                {
                    if(autoAdsorb!=null)
                    {
                        autoAdsorb.canGet = true;
                    }
                    _WaitForDestroy = true;
                    Destroy(gameObject);
                }
            }
        }
    }

    private void OnDestroy()
    {
        // The tips made in Awake go with the sphere, also when SetTips never put them under the
        // model (no tip string, or the sphere removed before its Start).
        if (dropItemTips != null)
        {
            Destroy(dropItemTips);
        }
    }

    private bool CanGetByChar(HLMainCharacter.HLCharType type)
    {
        // With an empty OwnerTypeList, no character can pick the item up.
        foreach (HLMainCharacter.HLCharType ownerType in OwnerTypeList)
        {
            if (type == ownerType)
                return true;
        }
        return false;
    }
}
