/*
 * A falling-stone trap. On wake it places its FallStone child at a random local height between the
 * two limits, and when the trap activates it starts the stone falling.
 */
using UnityEngine;

public class HLTIFallStone : HLTI {

	public float _MinHeight;
	public float _MaxHeight;
	
	GameObject _FallStone;
	
	protected override void InitTrap ()
	{
		_FallStone = transform.FindChild("FallStone").gameObject;
		float height = HLUtil.Random(_MinHeight, _MaxHeight);
		Vector3 pos = new Vector3(0, height, 0);
		_FallStone.transform.localPosition = pos;
	}
	
	public override void ActivateTrap ()
	{
		base.ActivateTrap ();
		_FallStone.GetComponent<HLFallStone>().Activate();
	}
}
