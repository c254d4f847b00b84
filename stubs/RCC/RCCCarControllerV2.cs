// Stand-in for the car controller of the car package: keeps its control and engine flags; no car physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
    public bool canControl;
    public bool engineRunning;

    public void Attach()
    {
        canControl = true;
    }

    public void Detach()
    {
        canControl = false;
    }

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }
}
