/*
 * Collectible item that a matching character picks up by standing in its trigger. Pop flies it
 * along a path from a start point to a target transform's position. On landing it widens its child
 * sphere collider and enables the auto-adsorb child. While a non-hiding player whose type is in
 * OwnerTypeList stays in the trigger, the item is offered as a normal or slot item. If accepted,
 * it plays its pickup animation and is destroyed 1.08 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DarkTonic.MasterAudio;



public class HLItemGold : MonoBehaviour
{
	public Vector3 DeltaVectorOnGround = Vector3.zero;

	private GameObject Model;
	private Animator animator;

	public HLItemController.HLItemID ItemID;

	public List<HLMainCharacter.HLCharType> OwnerTypeList;

	public bool CanGet = false;
    public int ItemValue = 0;

	bool _WaitForDestroy = false;

	private HLAutoAdsorb autoAdsorb;

    public bool isUsedItem;
    public int maxCount;

    public float PopRadius = 3f;
	public float WaitTimeBeforeCanGet = 1f;


	private float PopupTime = -1f;

    private Rigidbody rig;

    private float speed = 1;

    private Vector3 originalPos, targetPos;
    private float t;
    private bool poping;
    private BezierCurve bezierCurve;

	void Awake()
	{	
		if (transform.FindChild("Model") != null)
		{
			Model = transform.FindChild("Model").gameObject;
			animator = Model.GetComponent<Animator>();
		}
		if (transform.Find("AutoAdsorb") != null)
		{
			autoAdsorb = transform.Find("AutoAdsorb").GetComponent<HLAutoAdsorb>();
			
		}
        rig = GetComponent<Rigidbody>();
        bezierCurve = GetComponentInChildren<BezierCurve>();
	}

	// Use this for initialization
	void Start()
	{
		if (HLSingleton<HLSceneController>.Instance)
		{
			HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Golds);
		}
		PopupTime = Time.time;
	}

    public void Pop(Vector3 originalPos, Transform t)
    {
        this.t = 0;
        this.originalPos = originalPos;
        this.targetPos = t.position;
        poping = true;
    }

	// Update is called once per frame
	void Update()
	{
		// PopupTime is -1 until Start, so nothing becomes gettable before then, and the flag is
		// held off while popping. With a 1 s wait and a pop that ends at 2 s, pickup opens on the
		// first frame after landing.
		if (!CanGet && PopupTime > 0 && Time.time - PopupTime > WaitTimeBeforeCanGet && poping == false)
		{
			CanGet = true;
		}
		if (poping)
		{
            Vector3 p = Vector3.Lerp(originalPos, targetPos, t);
            // Horizontal motion comes from the straight lerp and height from the bezier curve at
            // the same t, minus the current height. With speed 1, t passes 0.99 after about 0.99
            // seconds, and the item then snaps exactly to the target.
            p.y = bezierCurve.GetPointAt(t).y - transform.position.y;
            transform.position = p;
            t += Time.deltaTime * speed;
            if (t >= 0.99f)
            {
                poping = false;
                transform.position = targetPos;
                GetComponentInChildren<SphereCollider>().radius = 3;
                GetComponentInChildren<HLAutoAdsorb>().canGet = true;
            }
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (HLSingleton<HLGameController>.Instance.isGamePause)
		{
			return;
		}

		if (_WaitForDestroy)
		{
			return;
		}

		if (other.transform.tag == "Player" && CanGet == true)
		{
            if (other.GetComponent<HLMainCharacter>().IsHiding)
            {
                return;
            }

			if (CanGetByChar(other.GetComponent<HLMainCharacter>().Type))
			{
                if (!isUsedItem)
                {
                    if (other.GetComponent<HLMainCharacter>().GainItem(ItemID, ItemValue, 1, 1))
                    {
                        GetComponentInChildren<HLAutoAdsorb>().enabled = false;
                        // _WaitForDestroy stops later stay frames from granting the item again
                        // during the delay before destruction.
                        _WaitForDestroy = true;
                        animator.SetTrigger("PickUp");
                        StartCoroutine(DestoryGameObject());
                    }
                }
                else
                {
                    if (other.GetComponent<HLMainCharacter>().GainSlotItem(ItemID, maxCount))
                    {
                        _WaitForDestroy = true;
                        animator.SetTrigger("PickUp");
                        StartCoroutine(DestoryGameObject());
                    }
                }
			}
		}
	}
    private IEnumerator DestoryGameObject()
    {
        yield return new WaitForSeconds(1.08f);
        Destroy(gameObject);
    }

	private bool CanGetByChar(HLMainCharacter.HLCharType type)
	{
		foreach (HLMainCharacter.HLCharType t in OwnerTypeList)
		{
			if (type == t)
			{
				return true;
			}
		}

		return false;
	}
}
