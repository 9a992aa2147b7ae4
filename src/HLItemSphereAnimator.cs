/*
 * PostPop clears IsPopping on this object's own Animator.
 */
using UnityEngine;

public class HLItemSphereAnimator : MonoBehaviour {


    public void PostPop()
    {
        GetComponent<Animator>().SetBool("IsPopping", false);
    }
}
