/*
 * Toggles a hiding spot between an inactive look with its box trigger off and a normal look with
 * the trigger on, and it starts out inactive.
 */
using UnityEngine;

public class HLHidePlace : MonoBehaviour {

    public Material MatInactive;
    public Material MatNormal;
	// Use this for initialization
	void Start () {
        // Starting deactivated means no trigger events reach OnTriggerEnter until Active is
        // called.
        Deactive();
	}

    public void Active()
    {
        GetComponent<Renderer>().material = MatNormal;
        GetComponent<BoxCollider>().enabled = true;
    }

    public void Deactive()
    {
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Renderer>().material = MatInactive;
    }

    void OnTriggerEnter(Collider other)
    {
        if( other.gameObject.tag != "Player" )
            return;
        var p = other.gameObject.GetComponent<HLMainCharacter>();
        if (p != null)
        {
        }
    }
}
