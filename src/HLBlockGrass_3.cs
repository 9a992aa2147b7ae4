/*
 * While a CharLittleGirl_3 tagged "Player" stays in this trigger without flying, this shows the
 * grass particle effect and sets her InGrass flag. Flying only hides the effect; leaving the
 * trigger clears both the flag and the effect.
 */
using UnityEngine;

public class HLBlockGrass_3 : MonoBehaviour
{
    ParticleSystem particle;

    void Awake()
    {
        // Requires a child named "InGrassParticle" that has a ParticleSystem.
        particle = transform.Find("InGrassParticle").GetComponent<ParticleSystem>();
    }

    void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Player" && other.transform.GetComponent<CharLittleGirl_3>() != null)
        {
            if (other.transform.GetComponent<CharLittleGirl_3>().isFlying == false)
            {
                particle.gameObject.SetActive(true);
                other.transform.GetComponent<CharLittleGirl_3>().InGrass = true;
            }
            else
            {
                // InGrass is left as it is while flying; only OnTriggerExit clears it.
                particle.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player" && other.transform.GetComponent<CharLittleGirl_3>() != null)
        {
            other.transform.GetComponent<CharLittleGirl_3>().InGrass = false;
            particle.gameObject.SetActive(false);
        }
    }
}
