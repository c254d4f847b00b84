using UnityEngine;

/// <summary>
/// All three joystick callbacks have empty bodies, so events bound to them do nothing.
/// </summary>
public class JoystickManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnJoyStickMoveStart()
    {
    }

    public void OnJoyStickMove()
    {
    }

    public void OnJoyStickMoveEnd()
    {
    }
}
