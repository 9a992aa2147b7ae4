/*
 * Enemy projectile. Shoot sets damage, range and penetration and pushes the rigidbody. A trap, a
 * block that collides with bullets, or a player it enters ends it. It also destroys itself
 * disappearTime seconds after Start, or once it has travelled its firing range from the point
 * recorded in Init.
 */
using UnityEngine;

public class HLEnemyBullet : MonoBehaviour
{
	public float Speed;
	public float disappearTime=2f;
	public int Damage;
	public float firingRangePow;
	public bool isPenetrate = false;
	public Vector3 original;

	public float playerRepulse;


	void Start()
	{
		Init();
	}
	
	public void Init()
	{
		Invoke("Explode", disappearTime);
		original = transform.position;
	}

	public void Shoot(Vector3 velocity, int damage, float speed, float firingRange, bool isPenetrate)
	{
		Damage = damage;
		Speed = speed;
		// Range is stored squared so Update can compare it with SqrMagnitude without a square
		// root; range 5 is stored as 25.
		firingRangePow = firingRange * firingRange;
		this.isPenetrate = isPenetrate;
		GetComponent<Rigidbody>().AddForce(velocity * Speed);
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.transform.tag == "Trap")
		{
			Explode();
		}
		if (other.transform.tag == "Block")
		{
			if (other.GetComponent<HLBlock>().CollideWithBullet)
			{
				Explode();
			}
		}
		// The player is hurt and pushed away from the bullet's position. Only non-penetrating
		// bullets are destroyed on the hit, so a penetrating one can strike several players.
		if (other.transform.tag == "Player")
		{
			HLMainCharacter target = other.transform.GetComponent<HLMainCharacter>();
            target.Hurt(Damage);
            if (target.Type == HLMainCharacter.HLCharType.LittleGirl)
            {
                // High drag damps the knockback applied just below, for the girl only.
                target.transform.GetComponent<Rigidbody>().drag = 10f;
            }
            target.SetHurtDirection(transform.position, this.playerRepulse, 1.0f);
			if (!isPenetrate)
			{
				Explode();
			}

		}
    }

    void Update()
    {
        if (Vector3.SqrMagnitude(transform.position - original) >= firingRangePow)
        {
            Destroy(gameObject);
        }
    }

    void Explode()
	{
		Destroy(gameObject);
	}

}
