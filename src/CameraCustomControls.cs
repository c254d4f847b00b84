/*
 * Orbit camera around target. Holding the left mouse button hides the cursor and turns mouse
 * motion into yaw x and pitch y, with pitch clamped to yMinLimit..yMaxLimit. The scroll wheel
 * changes distance. Each LateUpdate builds a rotation from the angles and adjusts distance when a
 * line from target to camera hits a collider. It then moves the camera toward the orbit point at
 * speedOfPositin units per second. Start seeds the angles from the current orientation.
 */
using UnityEngine;

public class CameraCustomControls : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = 3f;
	public float distanceMax = 15f;
	
	public float x = 0.0f;
	public float y = 0.0f;

	public float speedOfPositin = 10f;

	RaycastHit hit;

	
	void  Start ()
	{
		var temp = transform.eulerAngles;
		x = temp.y;
		y = temp.x;

		if (GetComponent<Rigidbody> ())
			GetComponent<Rigidbody> ().freezeRotation = false;
	}
	void LateUpdate () {

		if (target) {

			if (Input.GetMouseButton (0))
			{
				Cursor.visible = false;
				// The 0.02 factor scales mouse input into degrees; e.g. an axis value of 1 with
				// xSpeed 250 adds 5 degrees of yaw.
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			}
			else
			{
				Cursor.visible = true;
			}

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// The scroll change is multiplied by 5 and clamped each frame before the obstruction
			// check. Growth from a previous frame is therefore pulled back into
			// distanceMin..distanceMax here.
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
			// When a collider lies between target and camera, distance shrinks by the hit
			// distance. Otherwise it grows by one unit per frame.
			if (Physics.Linecast(target.position, transform.position, out hit))
			{
				distance -= hit.distance;
				print ("This nis");
			}
			else
			{
				distance ++;
			}


			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
			// MoveTowards limits each frame's step, so the camera slides toward the point rather
			// than snapping to it.
			transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speedOfPositin);

		}
	}
	
	/// <summary>
	/// Wraps the angle by at most one turn and then clamps it; e.g. 400 becomes 40, which falls
	/// inside the default -20..80 range.
	/// </summary>
	static float ClampAngle ( float angle  ,   float min   ,  float max  )
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
