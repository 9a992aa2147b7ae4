/*
 * Bomb variant that calls Trigger on its first update, with no delay, playing its explode
 * animation once.
 */
using UnityEngine;

using DarkTonic.MasterAudio;


public class HLGlueBomb : HLBomb
{
	public HLGlueBomb()
	{
		
	}

	public override void Trigger()
	{
		triggered = true;
		Model.GetComponent<Animator>().SetTrigger("ExplodeTrigger");
	}

	void Update( )
	{
		if (!triggered)
		{
			Trigger();
		}
	}

}
