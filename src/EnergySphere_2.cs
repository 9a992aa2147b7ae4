/*
 * Lets the girl collect a dropped energy sphere. Once 1 s has passed since Start or PutDown,
 * touching it while walking with empty hands calls PickUpEnergy and destroys the sphere.
 */
using UnityEngine;

public class EnergySphere_2 : MonoBehaviour 
{
	public int _EnergyAmount = 1;
	private bool _Gained;
	private float cd;
	private float dTime;

	// Use this for initialization
	void Awake () 
	{
	}

	// Use this for initialization
	void Start () 
	{
		cd = 1;
		dTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PickUp(){}

	public void PutDown(){
		dTime = Time.time;
		Transform t = this.transform.Find( "Model" );
		t.GetComponent<Animator>().SetTrigger("Jump");
	}

	void OnTriggerEnter(Collider other)
	{
		CharLittleGirl_2 charScript = other.GetComponent<CharLittleGirl_2>();
		if( charScript != null && _Gained == false ){
			if (charScript.isFlying)
			{
				return ;
			}
			if (charScript.isPickUp)
			{
				return;
			}
			// The cooldown stops a sphere that was just put down from being picked straight back
			// up.
			if(Time.time - dTime > cd)
			{
				charScript.PickUpEnergy();
				_Gained = true;
				Destroy( this.gameObject );
				charScript.playGainEneryParticle();
			}
		}
	}

}
