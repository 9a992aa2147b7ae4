/*
 * Sets target to the opposite of activeType at Start, then after delayTime seconds sets it to
 * activeType.
 */
using UnityEngine;

public class DelayActive: MonoBehaviour {
    public GameObject target;

    public GameObject PCSteamTarget;
    public enum ActiveType
    {
        Active,
        DisActive,
    }
    public ActiveType activeType = ActiveType.Active;
    public float delayTime = 1.0f;

    void Start() {

        if (target != null)
        {
            target.SetActive(activeType != ActiveType.Active);
        }

        // Invoke finds ActiveObj by its name string, so renaming that method stops the delayed
        // switch.
        Invoke("ActiveObj", delayTime);
    }

    void ActiveObj() {
        if (target != null) {
            target.SetActive(activeType == ActiveType.Active);
        }
    }
}
