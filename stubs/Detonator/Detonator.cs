// Stand-in for the Detonator explosion package: once enabled it prints the blast and removes itself later.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public float destroyTime = 7f;

    void Start()
    {
        Engine.Out("Detonator explodes at " + transform.position);
        Destroy(gameObject, destroyTime);
    }
}
