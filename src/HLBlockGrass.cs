/*
 * Marks the little girl as in grass while she stays in this trigger and shows an in-grass particle
 * unless she is in a box or flying; leaving clears both.
 */
using UnityEngine;

public class HLBlockGrass : MonoBehaviour {

    GameObject particle;
    HLMainCharacter mainCharacter;
    void Awake()
    {

       particle =  this.transform.Find("InGrassParticle").gameObject;
    }
	/// <summary>
	/// Runs on every physics step while she stays inside, so the particle follows status changes
	/// made mid-stay; other character types are ignored.
	/// </summary>
	void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            mainCharacter = other.transform.GetComponent<HLMainCharacter>();
            if (mainCharacter.Type == HLMainCharacter.HLCharType.LittleGirl)
            {
                mainCharacter.InGrass = true;
                if (mainCharacter.stat != HLMainCharacter.HLMainCharStatus.InBox && mainCharacter.stat!=HLMainCharacter.HLMainCharStatus.Flying)
                {
                    particle.SetActive(true);
                }
                else
                {
                    particle.SetActive(false);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            if (other.transform.GetComponent<HLMainCharacter>().Type == HLMainCharacter.HLCharType.LittleGirl)
            {
                other.transform.GetComponent<HLMainCharacter>().InGrass = false;
                particle.SetActive(false);
            }
        }
    }
}
