// Stand-in for the car package's camera settings, character controller and pedal buttons: plain components.
using UnityEngine;

public class RCCCarCameraConfig : MonoBehaviour
{
}

public class RCCCharacterController : MonoBehaviour
{
}

public class RCCUIController : MonoBehaviour
{
    public bool pressing;
}
