/*
 * Forwards OnExplode and PostExplode to the parent HLBomb. Unlike HLBombAnimator, it applies no
 * damage or force, and its trigger handlers are empty.
 */
using UnityEngine;

public class HLGlueBombAnimator : MonoBehaviour {

    public void PostExplode()
    {
        transform.parent.GetComponent<HLBomb>().PostExplode();
    }

    public void OnExplode()
    {
        transform.parent.GetComponent<HLBomb>().OnExplode();
    }

    void OnTriggerStay(Collider other) {
        
    }

    void OnTriggerEnter(Collider other) {

    }
}
