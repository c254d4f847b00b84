// Stand-in for the Detonator blast force: pushes every body within its radius away once.
using System.Collections.Generic;
using UnityEngine;

public class DetonatorForce : MonoBehaviour
{
    public float power = 50f;
    public float radius = 10f;

    void Start()
    {
        Vector3 center = transform.position;
        Collider[] colliders = Physics.OverlapSphere(center, radius);
        if (colliders == null)
            return;
        HashSet<Rigidbody> pushed = new HashSet<Rigidbody>();
        foreach (Collider collider in colliders)
        {
            if (collider == null)
                continue;
            Rigidbody body = collider.GetComponentInParent<Rigidbody>();
            if (body == null || !pushed.Add(body))
                continue;
            body.AddExplosionForce(power, center, radius);
        }
    }
}
