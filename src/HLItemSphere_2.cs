/*
 * Runs a pickup that pops out in a random horizontal direction and becomes collectable after a
 * delay. Pop flags the model's first animator parameter and stores a drift vector. While that flag
 * is true, Update slides the object along the drift vector. Update also sets CanGet once
 * WaitTimeBeforeCanGet seconds have passed since Pop. BigDaddy collects it on trigger contact, and
 * the object is then destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLItemSphere_2 : MonoBehaviour {
    public float WaitTimeBeforeCanGet = 1;
    public float PopRadius;
    public Vector3 DeltaVectorOnGround;
    public GameObject Model;
    public HLItemController.HLItemID ItemID;

    public List<HLMainCharacter.HLCharType> OwnerTypeList;
    public bool CanGet;
    public int ItemValue;

    protected float PopupTime = -1;
    bool _WaitForDestroy;

    void Awake()
    {
        if (transform.FindChild("Model") != null)
        {
            Model = transform.FindChild("Model").gameObject;
        }

    }

	// Use this for initialization
	void Start () {
        // PopRadius is zeroed before this pop, so the drift vector built here has zero length.
        PopRadius = 0;
        Pop();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
        if (Model != null)
        {
            Animator animator = Model.GetComponent<Animator>();
            AnimatorControllerParameter[] parameters = animator.parameters;
            // Drift is tied to the first animator parameter being true and moves per second on x
            // and z only; a PopRadius of 2 drifts 2 units each second.
            if (parameters.Length > 0 && animator.GetBool(parameters[0].name))
            {
                Vector3 newPos = transform.position;
                newPos.x += DeltaVectorOnGround.x * Time.deltaTime;
                newPos.z += DeltaVectorOnGround.z * Time.deltaTime;
                transform.position = newPos;
            }            
        }

        // PopupTime > 0 keeps the item locked until Pop has run at least once.
        if (CanGet == false && PopupTime > 0 && Time.time - PopupTime > WaitTimeBeforeCanGet)
        {
            CanGet = true;
        }
    }

    public void Pop(float minAngle, float maxAngle)
    {
        // Without a model there is no animation or drift, and only the pickup delay is started.
        if (Model == null)
        {
            PopupTime = Time.time;
            return;
        }
        Animator animator = Model.GetComponent<Animator>();
        AnimatorControllerParameter[] parameters = animator.parameters;
        Model.GetComponent<Animator>().SetBool(parameters[0].name, true);

        float randomAngle = HLUtil.Random(minAngle, maxAngle);
        DeltaVectorOnGround = new Vector3(PopRadius, 0, 0);
        // Rotates the PopRadius-long x vector about the vertical axis, giving a random direction
        // in the ground plane.
        DeltaVectorOnGround = Quaternion.AngleAxis(randomAngle, Vector3.up) * DeltaVectorOnGround;

        PopupTime = Time.time;
    }

    public void Pop()
    {
        Pop(0, 360);
    }

    void OnTriggerStay(Collider other)
    {
        if (_WaitForDestroy)
        {
            return;
        }

        if (other.name == "BigDaddy" && CanGet)
        {
            other.GetComponent<BigDaddy_2>().GainItem();

            // Destroy is deferred until the end of the frame, so this flag stops further
            // OnTriggerStay calls from granting the item again.
            _WaitForDestroy = true;
            GameObject.Destroy(gameObject);
        }
    }
}
