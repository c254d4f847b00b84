using UnityEngine;

/// <summary>
/// Orbit settings: center, axis, radius and speeds, all editable in the Inspector.
/// </summary>
public class CamRotation : MonoBehaviour {

	GameObject cube;

	public Transform center;
	public Vector3 axis = Vector3.up;
	public Vector3 desiredPosition;
	public float radius = 2.0f;
	public float radiusSpeed = 0.5f;
	public float rotationSpeed = 80.0f;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


	
	}
}
