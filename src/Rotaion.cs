using UnityEngine;

public class Rotaion : MonoBehaviour
{
    public float speed = 250.0f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        transform.Rotate(Vector3.up * Time.deltaTime * speed, Space.Self);

    }
}
