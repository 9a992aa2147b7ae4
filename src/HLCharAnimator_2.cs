/*
 * Passes the animator's DoAttack call on to the assigned character.
 */
using UnityEngine;


public class HLCharAnimator_2 : MonoBehaviour
{
	public BigDaddy_2 character;
	
	public void DoAttack()
	{
		character.DoAttack();
	}
}
