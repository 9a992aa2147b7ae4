using UnityEngine;

/// <summary>
/// A bomb placed on the ground (the ItemBomb item, HLItemController.SetBomb). The first enemy that
/// touches it triggers it; the "Model" child then plays its explode clip, whose events reach
/// OnExplode and PostExplode through HLBombAnimator, which also deals the blast damage with
/// radius, power and damage.
/// </summary>
public class HLBomb : MonoBehaviour
{
    public float radius = 3;
    public float power = 500;
    public int damage = 1;

    protected bool triggered = false;
    protected GameObject Model;

    private AudioSource AudioExplode;

    protected void Awake()
    {
        // Looked up in Awake, since HLGlueBomb triggers on its first Update. Awake, Start and
        // OnTriggerEnter are protected so that they also run for subclasses.
        Model = transform.Find("Model").gameObject;
        AudioExplode = GetComponent<AudioSource>();
    }

    protected void Start()
    {
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
    }

    public virtual void Trigger()
    {
        if (triggered)
        {
            return;
        }
        triggered = true;
        Model.GetComponent<Animator>().SetTrigger("ExplodeTrigger");
    }

    /// <summary>
    /// The blast frame of the explode clip.
    /// </summary>
    public void OnExplode()
    {
        if (AudioExplode != null)
        {
            AudioExplode.Play();
        }
    }

    /// <summary>
    /// The end of the explode clip. The bomb is removed at the end of the frame, so the animator's
    /// damage pass that follows this call still runs from its place.
    /// </summary>
    public void PostExplode()
    {
        Destroy(gameObject);
    }

    protected void OnTriggerEnter(Collider other)
    {
        if (!triggered && other.transform.tag == "Enemy")
        {
            Trigger();
        }
    }
}
