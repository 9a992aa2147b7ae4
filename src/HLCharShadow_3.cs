using System;
using UnityEngine;

/// <summary>
/// The girl's shadow in rookie guide 3. HLReplay_3 rewinds it through her recorded path and then
/// feeds it her positions again with MoveToDestination; it walks them, flying and carrying an
/// energy orb where she did, under its spot light, which BigDaddy follows at night. The first time
/// it walks for BigDaddy it starts the level's second cartoon.
/// </summary>
public class HLCharShadow_3 : MonoBehaviour
{
    /// <summary>
    /// Starts a guide cartoon by number (ScenarioLogic.Play); the shadow plays number 2, between
    /// the girl's 1 and the jar's 3.
    /// </summary>
    public static Action<int> PlayCartoonDelegate;

    public GameObject SpotLight;
    /// <summary>
    /// The carried orb model, shown while the record says Porter; optional.
    /// </summary>
    public GameObject pickUpEnergy;

    /// <summary>
    /// The girl's walking speed, and the percentage it drops by while carrying, as in
    /// CharLittleGirl_3.
    /// </summary>
    public float Speed = 3f;
    public float pickUpSpeed = 50f;

    private Animator ModelAnimator;
    private Animator windmill_Fly;
    private bool hasPlay;
    private Vector3 destination;
    private bool isMoving;
    private HLReplay_3.PlayerStatus status = HLReplay_3.PlayerStatus.None;
    private bool pickUp;

    void Awake()
    {
        Transform model = transform.Find("Model");
        ModelAnimator = model.GetComponent<Animator>();
        // The flying windmill is optional.
        Transform windmill = model.Find("Windmill_Fly");
        if (windmill != null)
        {
            windmill_Fly = windmill.GetComponent<Animator>();
        }
        SpotLight = transform.Find("SpotLight").gameObject;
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
    /// One recorded sample: walk to destination (the recorded height included), fly while the
    /// status is Flying and carry an orb while it is Porter. The walk animation runs while the
    /// samples change place on the ground.
    /// </summary>
    public void MoveToDestination(Vector3 destination, HLReplay_3.PlayerStatus status)
    {
        Vector3 offset = destination - this.destination;
        offset.y = 0;
        bool flying = status == HLReplay_3.PlayerStatus.Flying || status == HLReplay_3.PlayerStatus.StartFly;
        ModelAnimator.SetBool("Moving", !flying && offset.sqrMagnitude > 0.0001f);
        SetFlying(flying);

        this.destination = destination;
        this.status = status;
        isMoving = true;

        if (status == HLReplay_3.PlayerStatus.Porter)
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
        // During the rewind HLReplay_3 places the shadow itself.
        if (HLSingleton<HLReplay_3>.Instance.stat == HLReplay_3.Status.InversePlaying)
        {
            return;
        }

        CheckPlayCartoon();

        if (isMoving)
        {
            MoveStep();
        }
    }

    void MoveStep()
    {
        float speed = Speed;
        if (status == HLReplay_3.PlayerStatus.Porter)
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

    /// <summary>
    /// The first time the replay walks the shadow while BigDaddy has control, the game and the
    /// replay pause for cartoon 2, and the UI and main camera go off, as HLItemJar_3 does for
    /// cartoon 3. GameController1.PlayFinish(2) resumes both and marks the cartoon as played.
    /// </summary>
    void CheckPlayCartoon()
    {
        GameController1 controller = HLSingleton<GameController1>.Instance;
        if (hasPlay || controller == null || controller.hasPlaySecondCartoon)
        {
            return;
        }
        if (controller.Stage != GameController1.HLGameStage.BigDaddyNormal || controller.isGamePause
            || HLSingleton<HLReplay_3>.Instance.stat != HLReplay_3.Status.Playing || !isMoving)
        {
            return;
        }

        hasPlay = true;
        controller.isGamePause = true;
        HLSingleton<HLReplay_3>.Instance.Pause();
        if (PlayCartoonDelegate != null)
        {
            PlayCartoonDelegate(2);
        }
        controller.littleGirl.gameUI.SetActive(false);
        controller.mainCamera.enabled = false;
    }

    void SetFlying(bool flying)
    {
        ModelAnimator.SetBool("StartFly", flying);
        if (windmill_Fly != null)
        {
            windmill_Fly.gameObject.SetActive(flying);
            if (flying)
            {
                windmill_Fly.SetBool("Flying", true);
            }
        }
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
