// Stand-in for the weapon system's launcher: each shot is counted and printed, and fires its missile prefab.
using UnityEngine;

public class WeaponLauncher : MonoBehaviour
{
    public GameObject Missile;
    public float speed = 60f;
    public bool isFireMissile;
    public int shotCount;

    public void Shoot()
    {
        shotCount++;
        Engine.Out("WeaponLauncher " + gameObject.name + " fires");
        if (Missile == null)
            return;
        GameObject missile = Instantiate(Missile, transform.position, transform.rotation) as GameObject;
        if (missile == null)
            return;
        Rigidbody body = missile.GetComponent<Rigidbody>();
        if (body != null)
            body.velocity = transform.forward * speed;
    }
}
