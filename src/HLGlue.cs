/*
 * Ground glue patch that slows every Enemy staying in its sphere trigger, removes the slow when
 * they leave, and destroys itself when Duration runs out.
 */
using UnityEngine;

public class HLGlue : MonoBehaviour
{
    public float Duration = 5f;

    public float slowPercent = 30f;

    private SphereCollider sphere;
    private StopEmissionParticle stopEmission;

    void Awake() 
	{
        sphere = GetComponent<SphereCollider>();
        stopEmission = GetComponentInChildren<StopEmissionParticle>();
        // The child particle stops emitting half a second before the patch is destroyed.
        stopEmission.durationTime = Duration - 0.5f;
    }

    void Start()
    {
        HLSingleton<HLSceneController>.Instance.AddObject(gameObject, HLSceneController.LayerType.GroundEffect);
    }

    public void Init(float duration)
    {

    }
	
	void Update ()
	{
        // Duration counts down in place. Each stay frame therefore applies the slow for only the
        // patch's remaining time, shrinking as the patch ages.
        Duration -= Time.deltaTime;
        if (Duration < 0.0f)
        {
            sphere.radius = 0;
            Destroy(gameObject);
        }
	}


    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<HLCreature>().AddEffect(HLCreature.HLEffect.Slow, Duration, slowPercent);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<HLCreature>().RemoveEffect(HLCreature.HLEffect.Slow);
        }
    }
}
