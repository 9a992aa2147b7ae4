/*
 * Once Activate is called, moves down at _FallSpeed per second in local space, and destroys its
 * parent object on any trigger contact.
 */
using UnityEngine;

public class HLFallStone : MonoBehaviour {
	
	public float _FallSpeed;
	public bool _Activated;
	
	public void Activate()
	{
		_Activated = true;
	}
	
	void OnTriggerEnter(Collider other)
	{	
		Destroy(transform.parent.gameObject);
	}
	
	void Update () {
	
		if(_Activated)
		{
			Vector3 curPos = transform.localPosition;
			curPos.y -= _FallSpeed * Time.deltaTime;
			transform.localPosition = curPos;
		}	
	}
}
