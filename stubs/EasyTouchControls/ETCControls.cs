// Stand-in for the EasyTouch on-screen controls: a joystick and a button whose axes the host sets.
using UnityEngine;

[System.Serializable]
public class ETCAxis
{
    public string name;
    public float axisValue;
    public bool enable = true;
    public float gravity;
}

public class ETCJoystick : MonoBehaviour
{
    public bool enableCamera;
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
}

public class ETCButton : MonoBehaviour
{
    public ETCAxis axis = new ETCAxis();
}
