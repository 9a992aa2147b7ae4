/*
 * Shop stall that faces the main camera and opens its model's animation when a player enters its
 * trigger. It closes on exit, on the UI's close-shop callback, or when a character switch happens
 * during the visit.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class HLGameShop : MonoBehaviour
{
    public float stayDuration;
    private float curStayTime;

	private bool isComing = false;
	private Animator animator;
	

    void Awake()
    {
		HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.Map);
		animator = transform.FindChild("Model").GetComponent<Animator>();
		HLSingleton<HLGameUI>.Instance.closeShopDelegate += this.CloseShop;
		Vector3 target = Camera.main.transform.position;
		// The look target is the camera's point at height 0, not the camera itself.
		target.y = 0;
		transform.LookAt(target);
    }

	public void OpenShop()
	{
		animator.SetBool("IsOpened", true);
	}

	public void CloseShop()
	{
		animator.SetBool("IsOpened", false);
		isComing = false;
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            curStayTime = Time.time;
			isComing = true;
			OpenShop();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            // isComing is cleared by CloseShop, so a switch closes the shop once per entry rather
            // than on every stay frame.
            if (HLSingleton<HLGameController>.Instance.CharSwitching && isComing)
            {
                CloseShop();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
			isComing = false;
			CloseShop();
        }
    }
}
