/*
 * Energy item the player collects by walking into it, unless the player is flying or already
 * carrying one. Start and PutDown both reset a timestamp, and a pickup is accepted only more than
 * cd (1 second) later. A freshly placed or dropped sphere therefore cannot be grabbed again at
 * once.
 */
using UnityEngine;

public class EnergySphere : MonoBehaviour
{
    public int _EnergyAmount = 1;

    bool _Gained = false;
    float cd;
    float dTime;
    // Use this for initialization
    void Start()
    {
        cd = 1.0f;
        dTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PickUp()
    {
    }

    public void PutDown()
    {
        dTime = Time.time;
        // PutDown needs a Model child with an Animator.
        Transform trans = transform.Find("Model");
        Animator animator = trans.GetComponent<Animator>();
        animator.SetTrigger("Jump");
    }

    void OnTriggerEnter(Collider other)
    {
        CharLittleGirl player = other.GetComponent<CharLittleGirl>();
        if (player != null)
        {
            if (!_Gained)
            {
                if (player.isFlying == true)
                {
                    return;
                }
                if (player.isPickUp == true)
                {
                    return;
                }
                if (Time.time - dTime > cd)
                {
                    player.PickUpEnergy();

                    // _Gained blocks a second trigger before the deferred Destroy takes effect at
                    // the end of the frame.
                    _Gained = true;
                    Destroy(this.gameObject);

                    player.playGainEneryParticle();
                }
            }
        }
    }
}
