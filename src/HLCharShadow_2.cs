using UnityEngine;

/// <summary>
/// The girl's shadow in rookie guide 2. HLReplay_2 rewinds it through her recorded path and then
/// feeds it her positions again with MoveToDestination; it walks them, carrying an energy orb
/// where she carried one, under its spot light, which BigDaddy follows at night.
/// </summary>
public class HLCharShadow_2 : MonoBehaviour
{
    public GameObject spotLight;
    /// <summary>
    /// The carried orb model, shown while the record says Porter; optional.
    /// </summary>
    public GameObject pickUpEnergy;

    /// <summary>
    /// The girl's walking speed, and the percentage it drops by while carrying, as in
    /// CharLittleGirl_2.
    /// </summary>
    public float Speed = 3f;
    public float pickUpSpeed = 50f;

    private Animator ModelAnimator;
    private Vector3 destination;
    private bool isMoving;
    private HLReplay_2.PlayerStatus status = HLReplay_2.PlayerStatus.None;
    private bool pickUp;

    void Awake()
    {
        ModelAnimator = transform.Find("Model").GetComponent<Animator>();
        spotLight = transform.Find("SpotLight").gameObject;
        if (pickUpEnergy != null)
        {
            pickUpEnergy.SetActive(false);
        }
    }

    void OnDisable()
    {
        // A hidden shadow forgets its last target, so the next replay starts where it is put.
        isMoving = false;
    }

    /// <summary>
    /// One recorded sample: walk to destination, and carry an orb while the status is Porter.
    /// The walk animation runs while the samples change place.
    /// </summary>
    public void MoveToDestination(Vector3 destination, HLReplay_2.PlayerStatus status)
    {
        Vector3 offset = destination - this.destination;
        offset.y = 0;
        ModelAnimator.SetBool("Moving", offset.sqrMagnitude > 0.0001f);

        this.destination = destination;
        this.status = status;
        isMoving = true;

        if (status == HLReplay_2.PlayerStatus.Porter)
        {
            PickUpEnergy();
        }
        else
        {
            PutDownEnergy();
        }
    }

    void Update()
    {
        // During the rewind HLReplay_2 places the shadow itself.
        if (HLSingleton<HLReplay_2>.Instance.stat == HLReplay_2.Status.InversePlaying)
        {
            return;
        }

        if (isMoving)
        {
            MoveStep();
        }
    }

    void MoveStep()
    {
        float speed = Speed;
        if (status == HLReplay_2.PlayerStatus.Porter)
        {
            // Carrying slows her down, e.g. speed 3 with pickUpSpeed 50 gives 1.5.
            speed = Speed * (1 - pickUpSpeed / 100f);
        }
        float step = speed * Time.deltaTime;
        Vector3 offset = destination - transform.position;
        if (offset.magnitude <= step)
        {
            transform.position = destination;
            isMoving = false;
            return;
        }

        // Only the yaw turns, so the shadow stays upright.
        Vector3 lookAt = destination;
        lookAt.y = transform.position.y;
        if ((lookAt - transform.position).sqrMagnitude > 0.0001f)
        {
            transform.LookAt(lookAt);
        }
        transform.position = transform.position + offset.normalized * step;
    }

    void PickUpEnergy()
    {
        // The pickUp flag keeps repeated samples from retriggering the animation.
        if (pickUp)
        {
            return;
        }
        pickUp = true;
        ModelAnimator.SetFloat("Blend", 1);
        ModelAnimator.SetTrigger("PickUp");
        if (pickUpEnergy != null)
        {
            pickUpEnergy.SetActive(true);
        }
    }

    void PutDownEnergy()
    {
        if (!pickUp)
        {
            return;
        }
        pickUp = false;
        ModelAnimator.SetFloat("Blend", 0);
        ModelAnimator.SetTrigger("PutDown");
        if (pickUpEnergy != null)
        {
            pickUpEnergy.SetActive(false);
        }
    }
}
