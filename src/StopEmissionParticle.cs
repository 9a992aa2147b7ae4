using UnityEngine;

/// <summary>
/// Stops the ParticleSystem on its object from emitting once durationTime seconds have passed; the
/// particles already out play to their end. HLGlue sets durationTime to half a second less than
/// its own life, so the glue's particles fade out before it disappears.
/// </summary>
public class StopEmissionParticle : MonoBehaviour
{
    public float durationTime;

    private ParticleSystem particle;
    private float passedTime = 0f;
    private bool stopped = false;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        // Counted with deltaTime, as HLGlue counts down its Duration.
        passedTime += Time.deltaTime;
        if (passedTime >= durationTime)
        {
            stopped = true;
            if (particle != null)
            {
                particle.Stop();
            }
        }
    }
}
