using UnityEngine;

/// <summary>
/// Both rotate handlers have empty bodies, so buttons bound to them have no effect.
/// </summary>
public class UiManage : MonoBehaviour
{
    public GameObject cam;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnRotateDown()
    {
    }

    public void OnRotateUP()
    {
    }

}
