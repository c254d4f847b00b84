/*
 * Projectile that removes itself once its age passes maxLifetime, when it enters most triggers, or
 * when it collides with anything. On a collision it pairs the target's tag with its own tag: a
 * PBullet damages Enemy objects, and an EBullet damages FighterPlayer or VehiclePlayer objects. It
 * then spawns HitEffect at the first contact point. Init should run right after spawning so the
 * age starts from zero.
 */
using UnityEngine;

[AddComponentMenu("ControlFreak-Demos-CS/BulletCS")]

public class BulletCS : MonoBehaviour
{
	private float lifetime;
	private GunCS gun;
	public GameObject HitEffect;

	public float maxLifetime = 5f;

	public void  Init ( GunCS gun )
	{
		this.gun = gun;
		lifetime = 0f;
	}

	private void  FixedUpdate ()
	{
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so the age grows one physics step
		// per call; e.g. with 0.02 s steps and maxLifetime 5, removal comes after about 250 steps.
		if ((lifetime += Time.deltaTime) > maxLifetime)
			Destroy (gameObject);
	}

	private void  OnTriggerEnter (Collider objectHit)
	{
		// Triggers named Player or Detected are passed through, and any other trigger destroys the
		// bullet.
		if (objectHit.name == "Player" || objectHit.name == "Detected") 
		{
			return;
		}

		Destroy (this.gameObject);
	}

	void OnCollisionEnter(Collision Other)
	{
		// Only the first contact is used, and only for the effect position.
		ContactPoint ContactPoint = Other.contacts[0];

		if(Other.gameObject.tag == "Enemy" && this.gameObject.tag == "PBullet")
		{
			Other.gameObject.SendMessage("Damage",10);

			// An Enemy gets damage through two routes here: the Damage message, then TakeDamage(1)
			// if an EnemyController sits on its root.
			if(Other.gameObject.transform.root.gameObject.GetComponent<EnemyController>())
			{
				Other.gameObject.transform.root.gameObject.GetComponent<EnemyController>().TakeDamage(1);
			}
		}
		else if(Other.gameObject.tag == "FighterPlayer" && this.gameObject.tag == "EBullet")
		{
			if(Other.gameObject.GetComponent<PlayerCtrl>())
			{
				Other.gameObject.GetComponent<PlayerCtrl>().Damage(2.0f);
			}
		}
		else if(Other.gameObject.tag == "VehiclePlayer" && this.gameObject.tag == "EBullet")
		{
			if(Other.gameObject.GetComponent<PlayerController>())
			{
				Other.gameObject.GetComponent<PlayerController>().TakeDamage(2);
			}
		}

		if(HitEffect)
		{
			GameObject HitVFX = Instantiate (HitEffect, ContactPoint.point, Quaternion.identity) as GameObject;
			HitVFX.name = "BulletEffect";


			Destroy (HitVFX, 1.0f);			
		}
		// The bullet is destroyed on every collision, whether or not any damage was applied.
		Destroy (this.gameObject);
	}
}
