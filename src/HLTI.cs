using UnityEngine;

/// <summary>
/// Base for delayed traps: once triggered, it activates after _ActiveDelay and is then updated
/// every frame.
/// </summary>
public class HLTI : MonoBehaviour {

	public float _ActiveDelay;
	
	float _TrapActiveTime;
	public bool _Triggered;
	
	public bool _Activated;
	
	protected virtual void InitTrap()
	{}
	
	public virtual void ActivateTrap()
	{
		_Activated = true;
	}
	
	protected virtual void UpdateTrap()
	{}
	
	public virtual void Trigger()
	{
		_Triggered = true;
		_TrapActiveTime = Time.time + _ActiveDelay;
	}
	
	// Use this for initialization
	void Awake () {
		// Trigger sets the time again, so the delay counts from the trigger.
		_TrapActiveTime = Time.time + _ActiveDelay;
		InitTrap();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!_Triggered){
			return;
		}
		
		if(!_Activated && Time.time > _TrapActiveTime)
		{
			ActivateTrap();
		}
		
		if(_Activated)
		{
			UpdateTrap();	
		}		
	}
}
