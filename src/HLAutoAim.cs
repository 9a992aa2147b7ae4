using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class handles the auto-aiming mechanism of the main player characters (The girl and the man).
/// </summary>
[RequireComponent(typeof(HLCreature))]
public class HLAutoAim:MonoBehaviour {
    public float                     Radius       = 8.0f;          // The found radius
    public float                     SearchDegree = 180.0f;     // The searching degree from the character's forward, defaults to 180 degrees

    public Dictionary<int, GameObject>  enemiesInRange;                // The enemies in collider
    public HLCharBigDaddy charBigDaddy;
    private float              halfSearchDegree;                    // The half degree of searching range for faster calculation
    private Transform          parentTransform;                     // The target gameObject, i.e parent
    private SphereCollider     sphereCollider;
    /// <summary>
    /// Static, so every instance shares it, and the last AimTarget call to run decides its value.
    /// </summary>
    public static GameObject nearestEnemy;

    private HLCharShadow girlShadow;

    void Start() {
        parentTransform = transform.parent;
        enemiesInRange = new Dictionary<int, GameObject>();
        sphereCollider = GetComponent<SphereCollider>();
        halfSearchDegree = SearchDegree / 2.0f;

        charBigDaddy = transform.parent.GetComponent<HLCharBigDaddy>();

        girlShadow = HLSingleton<HLReplay>.Instance.LittleGirlShadow.GetComponent<HLCharShadow>();
        // The first OnEnable ran before the lines above, so the range is applied here.
        OnEnable();
    }

    void OnEnable() {
        if (charBigDaddy && sphereCollider) {
            // Range is the current weapon's lock range plus the equipped bonus, and the trigger
            // radius is resized to match.
            Radius = charBigDaddy.curWeapon.lockEnemyRange;
            Radius += Singleton<SkillDataManager>.Instance.EquipLockRange();
            sphereCollider.radius = Radius;
        }
    }

    void FixedUpdate() {
        AimTarget();
    }

    /// <summary>
    /// Aims the target within the distance and searching angle.
    /// </summary>
    public void AimTarget() {
        if (parentTransform == null) {
            return;
        }

        HLCreature c = parentTransform.GetComponent<HLCreature>();
        if (c == null) {
            return;
        }

        // Starts negative; the first enemy found inside the cone sets the real distance.
        float nearestEnemyDist = -0.1f;
        nearestEnemy = null;

        // the enemies might not existed when loop

        Dictionary<int, GameObject> liveEnemies = new Dictionary<int, GameObject>();
        // Rebuilds the dictionary without destroyed enemies, so the loops below can read their
        // transforms.
        foreach (KeyValuePair<int, GameObject> KV in enemiesInRange) {
            if (KV.Value != null) {
                liveEnemies.Add(KV.Key,KV.Value);
            }
        }
        enemiesInRange = liveEnemies;

        //Remove Enemies that are useless
        List<int> removeEnemieslst = new List<int>();
        foreach (KeyValuePair<int, GameObject> KV in enemiesInRange) {
            float dist = Vector3.Distance(KV.Value.transform.position, gameObject.transform.position);

            // Drops enemies out of range, dead, or lit by neither the man's light nor the girl
            // shadow's light. Keys are gathered first because a Dictionary cannot be changed while
            // it is being enumerated.
            if (dist > Radius || KV.Value.transform.GetComponent<HLCreature>().IsDead || (!charBigDaddy.CheckInLightRange(KV.Value) && !girlShadow.CheckInLightRange(KV.Value))) {
                removeEnemieslst.Add(KV.Key);
            }
            
        }
        foreach (var i in removeEnemieslst) {
            enemiesInRange.Remove(i);
        }
        //Search for Nearest Enemy
        foreach (KeyValuePair<int, GameObject> KV in enemiesInRange) {
            // The first in-cone enemy seeds the distance, and each later one replaces it only when
            // closer.
            if (nearestEnemy == null && IsTargetInsideSearchDegree(KV.Value)) {
                nearestEnemyDist = Vector3.Distance(KV.Value.transform.position, gameObject.transform.position);
                nearestEnemy = KV.Value;
            } else {
                float dist = Vector3.Distance(KV.Value.transform.position, gameObject.transform.position);
                if (dist < nearestEnemyDist && IsTargetInsideSearchDegree(KV.Value)) {
                    nearestEnemyDist = dist;
                    nearestEnemy = KV.Value;
                }
            }
        }
        
        if (enemiesInRange.Count > 0 && nearestEnemy) {
            // Face the enemy, then yaw back by the angle between the bullet direction and the
            // body. Vector3.Angle has no sign, so the turn is always negative.
            parentTransform.LookAt(nearestEnemy.transform.position);
            c.FaceTo.transform.position = nearestEnemy.transform.position;

            float ang = Vector3.Angle(charBigDaddy.bulletDirection.forward, parentTransform.forward);
            parentTransform.Rotate(0, -ang, 0);
        }
    }

    /// <summary>
    /// Determines whether the target to aim is inside searching degree.
    /// </summary>
    /// <returns><c>true</c> if the target is inside searching angle; otherwise, <c>false</c>.</returns>
    /// <param name="target">Target gameObject.</param>
    private bool IsTargetInsideSearchDegree(GameObject target) {
        if (parentTransform == null || target == null) {
            return false;
        }

        // The cone is measured from MoveDirection, not facing; with SearchDegree 180, anything
        // within 90 degrees passes.
        float ang = Vector3.Angle(parentTransform.GetComponent<HLCreature>().MoveDirection, target.transform.position - parentTransform.position);
        if (ang > halfSearchDegree) {
            return false;
        }

        return true;
    }

    void OnTriggerStay(Collider other) {
        GameObject go = other.gameObject;

        // Keyed by instance ID, so an enemy staying in the trigger is added only once.
        if (go.tag == "Enemy" && !enemiesInRange.ContainsKey(go.GetInstanceID())) {
            enemiesInRange.Add(go.GetInstanceID(), go);
        }
    }
}
