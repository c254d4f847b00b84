/*
 * On any collision, gathers colliders within 5 units. Enemy-tagged ones are skipped, a
 * Player-tagged one's root gets TakeDamage with Damage, and any non-Enemy hit detaches and enables
 * the explosion and destroys the grenade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grenade : MonoBehaviour {
	public GameObject explosionObj;
	private float Damage = 10;

	void Start () {
	}

	void OnCollisionEnter()
	{
		var hitColliders = Physics.OverlapSphere(transform.position, 5f);
		foreach (var colliders in hitColliders)
		{
			if (colliders.gameObject.transform.tag.Equals("Enemy"))
			{
				continue;
			}
			if (colliders.gameObject.transform.tag.Equals("Player"))
			{
				
				colliders.gameObject.transform.root.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
			}
			explosionObj.gameObject.transform.parent = null;
			explosionObj.GetComponent<Detonator>().enabled = true;
			explosionObj.GetComponent<DetonatorForce>().enabled = true;
			Destroy(gameObject);
		}
	}
}
