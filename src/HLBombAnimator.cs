/*
 * Handles a bomb's explosion from a child object of the bomb. Awake reads radius, power and damage
 * from the parent HLBomb once and finds the parent's BombParticle child. PostExplode runs in a
 * fixed order: it shows the particle, calls the parent's PostExplode, then damages nearby enemies.
 * OnExplode only forwards to the parent.
 */
using UnityEngine;

public class HLBombAnimator : MonoBehaviour {

    private float radius;
    private float power;
    private int damage;
    private GameObject praticle;

    void Awake(){

        // These are copies taken in Awake, so later changes to the HLBomb fields are not seen
        // here; the parent must have an HLBomb.
        radius = transform.parent.GetComponent<HLBomb>().radius;
        power = transform.parent.GetComponent<HLBomb>().power;
        damage = transform.parent.GetComponent<HLBomb>().damage;
        if (transform.parent.Find("BombParticle") != null) {
            praticle = transform.parent.Find("BombParticle").gameObject;
        }

    }

    public void PostExplode()
    {
        if (praticle != null) {
            // Detaching the particle from the bomb's hierarchy keeps its transform apart from the
            // bomb's before it is placed at the blast point and shown.
            praticle.transform.SetParent(null);
            praticle.transform.position = transform.position;
            praticle.SetActive(true);
        }
        transform.parent.GetComponent<HLBomb>().PostExplode();
        BombExplode();
    }

    public void OnExplode()
    {
        transform.parent.GetComponent<HLBomb>().OnExplode();
    }

    void BombExplode() {
        Vector3 position = transform.position;

        // The blast centre is this child's position, not the parent's.
        Collider[] hitColliders = Physics.OverlapSphere(position, radius);

        foreach (Collider item in hitColliders)
        {
            HLEnemy enemy = item.transform.GetComponent<HLEnemy>();
            // Colliders without an HLEnemy are skipped. An enemy with several colliders inside the
            // sphere gets one push and one Hurt per collider.
            if (enemy)
            {
                Rigidbody rb = item.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // An upwards modifier of 0 gives a purely radial push from the blast centre.
                    rb.AddExplosionForce(power, position, radius, 0);
                }

                enemy.Hurt(damage);
            }

        }
    }

    public virtual void PlayParticleEffect()
    {
        // Plays the ParticleSystem on the child named "Effect" of this object.
        transform.FindChild("Effect").GetComponent<ParticleSystem>().Play();

    }
}
