/*
 * Empty virtual hooks for setting a target, stepping and status; GetStat returns null.
 */
using UnityEngine;

public class HLBehaviourAI : MonoBehaviour{


	public virtual void SetTarget(GameObject target){

	}

	public virtual void NextStep(){

	}

	public virtual void SetStat(object status, object data = null){

	}

	public virtual object GetStat(){
		return null;
	}
		
}
