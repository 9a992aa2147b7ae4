using UnityEngine;

/// <summary>
/// A trap that fires once when the girl enters it, until Reset clears the flag.
/// </summary>
public class HLTrap : MonoBehaviour {

	public bool _Triggered;


	// some animation or prefab creation can be triggered here
	public virtual void Trigger()
	{
		_Triggered = true;
	}
	
	public virtual void Reset()
	{
		_Triggered = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(_Triggered){
			return;
		}
		
		if(other.GetComponent<HLCharLittleGirl>() != null){
			Trigger();	
		}
	}
		
}
