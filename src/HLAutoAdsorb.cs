/*
 * Pulls an item toward the main character once that character touches its trigger. OnTriggerStay
 * sets Moving when the player is neither flying nor hiding, its type is allowed by the parent's
 * owner list, and the item is wanted. Update then, after the CanGetTime countdown and only while
 * canGet is set, moves and shrinks the parent object.
 */
using System.Collections.Generic;
using UnityEngine;

public class HLAutoAdsorb:MonoBehaviour {
    public float Speed;
    public float acceleration;
    public Vector3 Destination;
    public float Radius;
    public float CanGetTime;

    private bool Moving;
    private Transform parentTransform;
    private List<HLMainCharacter.HLCharType> OwnerTypeList;

    public bool canGet;
    public HLItemController.HLItemID itemID;
    
    private float MaxScale = 1.0f;
    private float MinScale = 0.3f;

    void Awake() {
        parentTransform = transform.parent;
    }

    void Start() {
    }

    void Update() {
        if (Moving && canGet) {
            CanGetTime -= Time.deltaTime;
            if (CanGetTime < 0.0f) {
                // The target is re-read every frame so the item follows a moving character, with
                // height pinned at 0.7.
                Destination = HLSingleton<HLGameController>.Instance.MainCharacter.transform.position;
                Destination.y = 0.7f;
                float d = Vector3.Distance(Destination, parentTransform.position);
                if (d < 0.1f) {
                    return;
                }
                Vector3 dir = Destination - parentTransform.position;
                Vector3 normal = dir.normalized;
                // Speed grows by acceleration once per frame, not per second.
                Speed += acceleration;
                parentTransform.position += normal * Speed * Time.deltaTime;
                // Scale tracks remaining distance: with Radius 2, a distance of 1 gives 0.5, 3
                // clamps to 1 and 0.4 clamps to 0.3.
                float scale = d / Radius;
                scale = Mathf.Clamp(scale, MinScale, MaxScale);
                parentTransform.localScale = Vector3.one * scale;
            }
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.transform.tag == "Player" && other.GetComponent<HLMainCharacter>()) {
            if (other.GetComponent<HLMainCharacter>().stat == HLMainCharacter.HLMainCharStatus.Flying || other.GetComponent<HLMainCharacter>().IsHiding) {
                return;
            }
            if (CanGetByChar(other.GetComponent<HLMainCharacter>().Type)) {
                if (PlayerCanGetItem()) {
                    Moving = true;
                }
            }
        }
    }

    private bool CanGetByChar(HLMainCharacter.HLCharType type) {
        // The owner list is refreshed from the parent's HLItemSphere on each call; while it is
        // null every character type qualifies.
        if (parentTransform.GetComponent<HLItemSphere>()) {
            OwnerTypeList = parentTransform.GetComponent<HLItemSphere>().OwnerTypeList;
        }
        if (OwnerTypeList == null) {
            return true;
        }
        foreach (HLMainCharacter.HLCharType tempType in OwnerTypeList) {
            if (type == tempType) {
                return true;
            }
        }
        return false;
    }

    bool PlayerCanGetItem()
    {
        // HP items are refused at full health; all other items are always taken.
        if (itemID == HLItemController.HLItemID.ItemHP)
        {
            if (Singleton<GameDataManager>.Instance.Hp >= Singleton<GameDataManager>.Instance.MaxHp)
            {
                return false;
            }
            return true;
        }
        return true;
    }
}
