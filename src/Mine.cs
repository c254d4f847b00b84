/*
 * A trigger mine removed after destroyTime seconds. When a Player-tagged collider enters, its root
 * takes Damage, loses control through DisableAllScripts, and is pushed up and spun; then the
 * explosion is detached and enabled and the mine is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mine : MonoBehaviour {
	public GameObject explosionObj;
	public  float Damage = 10;
	public float destroyTime = 30f;

	// Use this for initialization
	void Start () {
		Destroy (gameObject, destroyTime);
	}
	
	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag.Equals ("Player")) {
			print("mine collide with player");
			coll.gameObject.transform.root.SendMessage("TakeDamage" , Damage , SendMessageOptions.DontRequireReceiver);


			// DisableAllScripts already zeroes the velocities and adds its own impulse, so the
			// next two forces add to that launch.
			coll.gameObject.transform.root.GetComponent<PlayerController>().DisableAllScripts();
			coll.gameObject.transform.root.GetComponent<Rigidbody> ().AddRelativeForce (Vector3.up * 100f );
			coll.gameObject.transform.root.GetComponent<Rigidbody> ().AddTorque (Vector3.up * 10f );
			
			explosionObj.gameObject.transform.parent = null;
			explosionObj.GetComponent<Detonator> ().enabled = true;
			explosionObj.GetComponent<DetonatorForce> ().enabled = true;
			Destroy(gameObject);
		}
	}
}
