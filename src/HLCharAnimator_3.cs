/*
 * Forwards DoAttack calls to the BigDaddy_3 assigned in the inspector.
 */
using UnityEngine;

public class HLCharAnimator_3 : MonoBehaviour {

    public BigDaddy_3 character;

    public void DoAttack()
    {
        character.DoAttack();
    }
}
