/*
 * On collision, it damages the hit object according to that object's tag. Enemy objects take
 * damage through Gangster, FighterPlayer objects through PlayerCtrl, and VehiclePlayer objects
 * through the root's PlayerController. After each hit it spawns Effect at the first contact point
 * for two seconds. It also plays a random HitSounds clip if the root object has an AudioSource.
 */
using UnityEngine;

public class DamageEffectManager : MonoBehaviour {



	public GameObject Effect;
	public AudioClip[] HitSounds;
	public float damageValue = 25.0f;
	AudioSource aSource;
	// Use this for initialization
	void Start () 
	{
		// The sound source is looked up on the root object, not on this one, and it stays null if
		// the root has none.
		if (this.transform.root.GetComponent<AudioSource>()) 
		{
			aSource = this.transform.root.GetComponent<AudioSource> ();
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}

	void OnCollisionEnter(Collision Other)
	{
		ContactPoint ContactPoint = Other.contacts[0];

		if(Other.gameObject.tag == "Enemy")
		{
			Debug.Log("Other Name : "+ Other.gameObject.name + " Hit with : "+ this.gameObject.name);
			// Enemy-tagged objects must carry a Gangster component on the hit object itself.
			Other.gameObject.GetComponent<Gangster>().Damage(100);

			GameObject HitVFX = Instantiate (Effect, ContactPoint.point, Quaternion.identity) as GameObject;

			// Random.Range with ints excludes the maximum, so the index runs from 0 to Length-1.
			// HitSounds needs at least one clip whenever an AudioSource was found.
			if (aSource)
				aSource.PlayOneShot( HitSounds[ Random.Range(0,HitSounds.Length)]);

			Destroy (HitVFX, 2f);	
		}

		if(Other.gameObject.tag == "FighterPlayer")
		{
			// Colliders tagged Foot or RHand do no damage to FighterPlayer objects and spawn no
			// effect.
			if(this.gameObject.tag == "Foot")
			{
				return;
			}
			else if(this.gameObject.tag == "RHand")
			{
				return;
			}
			Other.gameObject.GetComponent<PlayerCtrl>().Damage(5f);

			GameObject HitVFX = Instantiate (Effect, ContactPoint.point, Quaternion.identity) as GameObject;

			if (aSource)
				aSource.PlayOneShot( HitSounds[ Random.Range(0,HitSounds.Length)]);
		
			Destroy (HitVFX, 2f);	
		}

		if(Other.gameObject.tag == "VehiclePlayer")
		{
			// In this branch the component is read from the hit object's root rather than from the
			// hit object.
			Other.gameObject.transform.root.gameObject.GetComponent<PlayerController>().TakeDamage(1);

			GameObject HitVFX = Instantiate (Effect, ContactPoint.point, Quaternion.identity) as GameObject;
			if (aSource)
				aSource.PlayOneShot( HitSounds[ Random.Range(0,HitSounds.Length)]);
			Destroy (HitVFX, 2f);	
		}
	}	
}
