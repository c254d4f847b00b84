// Stand-in for the car package's chase camera: while attached it sits behind and above the driven car, looking at it.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public bool attached;
    public float distance = 6f;
    public float height = 2.5f;

    public void Attach()
    {
        attached = true;
    }

    public void Detach()
    {
        attached = false;
    }

    void LateUpdate()
    {
        if (!attached)
            return;
        RCCCarControllerV2 car = FindCar();
        if (car == null)
            return;
        Transform target = car.transform;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target);
    }

    // The first active car, preferring one the player controls.
    static RCCCarControllerV2 FindCar()
    {
        RCCCarControllerV2[] cars = FindObjectsOfType<RCCCarControllerV2>();
        if (cars == null || cars.Length == 0)
            return null;
        foreach (RCCCarControllerV2 car in cars)
        {
            if (car != null && car.enabled && car.canControl)
                return car;
        }
        return cars[0];
    }
}
