/*
 * Weapon controller. It fires bulletPrefab from projectileOrigin at most once per shotInterval
 * while isFiring is true or the F key is held. bulletCount goes down with each shot unless ammo is
 * unlimited. Bombs are thrown on their own one-second cooldown. SelectWeapon copies a
 * MyWeaponSystem entry into the active fields that FireBullet reads and shows only that entry's
 * weapon object. Start overwrites the inspector ammo and bomb values, so other numbers take effect
 * only through SelectWeapon or Reload. Sounds play through this object's AudioSource when one is
 * present.
 */
using UnityEngine;

[AddComponentMenu("ControlFreak-Demos-CS/GunCS")]

public class GunCS : MonoBehaviour
{
	#region Weapons

	/// <summary>
	/// Per-weapon settings read by SelectWeapon. A null prefab, sound or particle entry leaves the
	/// gun's previous value in place.
	/// </summary>
	[System.Serializable]
	public class MyWeaponSystem
	{
		public string _Name;

		public GameObject Weapon;
		public bool _UnlimitedFire;
		public float _LastShootTime;
		public float _ShootInterval;
		public BulletCS _BulletPrefab;
		public int _BulletCapacity = 40;
		public int _BulletCount = 10;
		public ParticleSystem _ShotParticles;
		public AudioClip _ShotSound;
		public AudioClip _EmptySound;
		public AudioClip _ReloadSound;

	}
	#endregion

	public bool isGansgter;
	public float shotInterval = .175f;
	public int bulletCapacity = 40;
	public int bulletCount = 40;

	public ParticleSystem shotParticles;
	public AudioClip shotSound;
	public AudioClip emptySound;
	public AudioClip reloadSound;
	public bool isFiring;
	/// <summary>
	/// Time.time of the last shot attempt, counting empty-clip clicks too; it starts at 0.
	/// </summary>
	float lastShotTime;
	public bool unlimitedAmmo;

	public Transform projectileOrigin;
	public BulletCS bulletPrefab;

	public GameObject CurrentWeapon;
	AudioSource audioSource;


	public MyWeaponSystem[] Weapons;

	/// <summary>
	/// Seconds between bomb throws, tracked apart from the bullet cooldown.
	/// </summary>
	float bombInterval = 1f;
	float lastBombTime;
	public int BombCapacity;
	public GameObject BombPrefab;
	public float bombThrowSpeed = 50f;
	public AudioClip bombThrowSound;
	//-------------------------------------------------------------------------
	void  Start ()
	{
		audioSource = GetComponent<AudioSource>();

		unlimitedAmmo = false;
		bulletCapacity = 25;
		bulletCount = 12;

		BombCapacity = 10;

		isFiring = false;
	}
	//-------------------------------------------------------------------------
	public void SetTriggerState( bool fire )
	{
		// Only a change of state acts. Switching on fires one shot at once, and FixedUpdate then
		// keeps firing while isFiring stays true.
		if ( fire != this.isFiring )
		{
			this.isFiring = fire;

			if ( fire )
			{
				FireBullet ();
			}
		}
	}
	//-------------------------------------------------------------------------
	private void  FixedUpdate ()
	{
		// This runs every physics step. FireBullet's interval check is what limits the real rate
		// of fire.
		if (isFiring || Input.GetKey(KeyCode.F))
		{
			FireBullet();
		}
	}
	//-------------------------------------------------------------------------
	public void setAimToTarget (Transform target ) 
	{
		// target must not be null once projectileOrigin is set.
		if ( this.projectileOrigin == null ) return;

		Vector3 relativePos = target.position - projectileOrigin.position;
		
		Quaternion trg = Quaternion.LookRotation(relativePos);
		
		// Each frame this turns the origin part of the way toward the target; at 60 fps that is
		// about 17% of the remaining angle.
		projectileOrigin.rotation = Quaternion.Slerp ( projectileOrigin.rotation, trg, Time.deltaTime * 10.0f );
	}
	//-------------------------------------------------------------------------
	public void SelectWeapon (int index)
	{
		// The entry at index becomes active and every other entry's weapon object is hidden. An
		// out-of-range index hides all of them and changes nothing else.
		for (int i = 0; i < Weapons.Length; i++)
		{
			if (i == index)
			{
				if (Weapons [index]._BulletPrefab)
				{
					bulletPrefab = Weapons [index]._BulletPrefab;
				}

				unlimitedAmmo = Weapons [index]._UnlimitedFire;
				bulletCapacity = Weapons [index]._BulletCapacity;
				bulletCount = Weapons [index]._BulletCount;

				if (Weapons [index]._EmptySound) 
				{
					emptySound = Weapons [index]._EmptySound;
				}

				// Taking lastShotTime from the entry gives each weapon its own cooldown state.
				lastShotTime = Weapons [index]._LastShootTime;
				shotInterval = Weapons [index]._ShootInterval;
				if (Weapons [index]._ReloadSound)
				{
					reloadSound = Weapons [index]._ReloadSound;
				}

				if (Weapons [index]._ShotParticles)
				{
					shotParticles = Weapons [index]._ShotParticles;

					// The particle transform also becomes the spawn point and direction for
					// bullets and bombs.
					projectileOrigin = Weapons [index]._ShotParticles.gameObject.transform;
				}
				if (Weapons [index]._ShotSound)
				{
					shotSound = Weapons [index]._ShotSound;
				}

				if (Weapons [index].Weapon)
				{
					CurrentWeapon = Weapons [index].Weapon;

					CurrentWeapon.SetActive (true);
				}
			}
			else if (Weapons [i].Weapon)
			{
				Weapons [i].Weapon.SetActive (false);
			}
		}
	}
	//-------------------------------------------------------------------------
	public void Reload()
	{
		if (bulletCapacity >= bulletCount) 
		{
			bulletCount = bulletCount;
		} 
		else if (bulletCapacity > 0) 
		{
			bulletCount = bulletCapacity;
		}
		// This assignment runs after the branches, so every reload refills bulletCount to
		// bulletCapacity; e.g. 3 of 25 becomes 25.
		bulletCount = bulletCapacity;

		if (audioSource != null && reloadSound != null)
		{
			audioSource.loop = false;

			audioSource.PlayOneShot(reloadSound);
		}
	}
	/// <summary>
	/// Unlike SetTriggerState, this sets isFiring without an immediate shot.
	/// </summary>
	public void shoot (bool s)
	{
		isFiring = s;
	}
	//-------------------------------------------------------------------------
	public void  FireBullet ()
	{	
		print ("Shot internal : "+ lastShotTime);
		//		 If the time is appropriate, make the gun fire
		if ( Time.time - lastShotTime >= shotInterval )
		{

			print ("Shot Interval : "+ lastShotTime);
			// The cooldown restarts even when the clip is empty, so empty clicks are throttled
			// too. With interval 0.175 and a last attempt at 2.0, the next attempt is allowed at
			// 2.175.
			lastShotTime = Time.time;

			// Unlimited ammo neither needs nor uses up a bullet.
			if ( this.unlimitedAmmo ||  this.bulletCount > 0)
			{
				if ( !this.unlimitedAmmo )
					this.bulletCount--;

				if ( this.shotParticles != null )
				{
					shotParticles.Play();
					
				}

				// Without an origin or a prefab, ammo is still spent and the effects still play,
				// but no bullet spawns.
				if ( this.projectileOrigin != null && this.bulletPrefab != null )
				{

					BulletCS newBullet = Instantiate( this.bulletPrefab, this.projectileOrigin.position, this.projectileOrigin.rotation ) as BulletCS;
					// This sets the object's name. BulletCS's damage checks read its tag, which
					// comes from the prefab.
					newBullet.name = "PBullet";


					if ( newBullet != null )
					{
						// Init hands the bullet this gun and resets its age.
						newBullet.Init( this );
					}
				}

				if (audioSource != null && shotSound != null)
				{
					audioSource.loop = false;

					audioSource.PlayOneShot(shotSound);
				}
			}
			else
			{  
				if (audioSource != null && emptySound != null)
				{
					audioSource.loop = false;

					audioSource.PlayOneShot(emptySound);
				}
			}
		}
	}
	//-------------------------------------------------------------------------
	public void  FireBomb ()
	{	
		//		 If the time is appropriate, make the gun fire
		if ( Time.time - lastBombTime >= bombInterval )
		{
			lastBombTime = Time.time;

			// Bombs have no unlimited mode, so each throw uses one of BombCapacity.
			if (this.BombCapacity > 0 )
			{
				BombCapacity--;

				if ( this.projectileOrigin != null && this.BombPrefab != null )
				{

					GameObject bomb = Instantiate ( this.BombPrefab, this.projectileOrigin.position, this.projectileOrigin.rotation ) as GameObject;


					// The direction runs from the gun to the origin and is not normalised, so the
					// force scales with that offset; e.g. 0.5 units times bombThrowSpeed 50 gives
					// 25. BombPrefab needs a Rigidbody.
					Vector3 direction = this.projectileOrigin.position - this.gameObject.transform.position;
					bomb.GetComponent<Rigidbody> ().AddForce (direction * bombThrowSpeed);
				}

				if (audioSource != null && bombThrowSound != null)
				{
					audioSource.loop = false;

					audioSource.PlayOneShot(bombThrowSound);
				}
			}
			else
			{  
				// An empty bomb supply plays the same emptySound as an empty clip.
				if (audioSource != null && emptySound != null)
				{
					audioSource.loop = false;

					audioSource.PlayOneShot(emptySound);
				}
			}
		}
	}
}
