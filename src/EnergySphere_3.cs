/*
 * Energy pickup that the girl takes by walking into it once its cooldown has passed.
 */
using UnityEngine;

public class EnergySphere_3 : MonoBehaviour
{
	private bool _Gained;
	public int _EnergyAmount = 1;
	private float cd;//喜悦值与友情 特效和点灯的间隔时间
	private float dTime;
	public EnergySphere_3 ()
	{
	}

	private void Awake ()
	{

	}

	private void Start ()
	{
		// Start stamps the time, so a sphere cannot be taken within cd, one second, of appearing;
		// PutDown stamps it again.
		cd = 1.0f;
		dTime = Time.time;
	}

	private void Update ()
	{
	}

	public void PickUp ()
	{
	}



	public void PutDown ()//刷新友情特效
	{
		dTime = Time.time;
		Transform model = transform.Find ("Model");
		model.GetComponent<Animator> ().SetTrigger ("Jump");
	}

	private void OnTriggerEnter (Collider other)
	{
		CharLittleGirl_3 girl = other.GetComponent<CharLittleGirl_3> ();
		// _Gained stops a second pickup before the deferred Destroy removes the sphere; flying
		// girls and girls already carrying energy are ignored.
		if (girl != null && !this._Gained) {
			if (girl.isFlying) {
				return;
			}
			if (girl.isPickUp) {
				return;
			}
			if (Time.time - this.dTime > this.cd) {
				girl.PickUpEnergy ();
				this._Gained = true;
				Destroy (base.gameObject);
                girl.playGainEneryParticle();
			}
		}                                   
	}
}
