/*
 * Control-choice panel that applies button or tilt steering to the assigned car controller and
 * enables it. It stores the choice under WhichCarControlSelect (0 or 1) and then removes itself.
 */
using UnityEngine;

public class CarControlSettings : MonoBehaviour
{
    public RCCCarControllerV2 carControllerObj;
    UIManager uiManger;
    // Use this for initialization
    void Start()
    {
        uiManger = FindObjectOfType<UIManager>();
    }


    public void ButtonsControl()
    {
        SetValues(false, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 0);
    }


    public void SteeringControl()
    {
    }

    public void TiltControl()
    {
        SetValues(true,false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 1);
    }

    void SetValues(bool tilt,bool steering)
    {
        carControllerObj.useAccelerometerForSteer = tilt;
        carControllerObj.steeringWheelControl = steering;
        carControllerObj.enabled = true;
        // Destroy takes effect at the end of the frame, so the caller's PlayerPrefs write after
        // SetValues still runs.
        Destroy(gameObject);
    }
}
