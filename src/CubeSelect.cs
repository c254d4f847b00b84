/*
 * Turns the tapped object named Cube red and first resets the previously selected cube, so only
 * the latest selection stays red. The tap handler is subscribed only while the component is
 * enabled.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;


public class CubeSelect : MonoBehaviour 
{
	private GameObject cube;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// Use this for initialization
	void Start () 
	{
		cube = null;
	}

	// The simple tap
	private void On_SimpleTap(Gesture gesture)
	{
		if (gesture.pickedObject != null && gesture.pickedObject.name =="Cube")
		{
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer> ().material.color = Color.red;
		}
	}

	void ResteColor()
	{
		if ( cube != null)
		{
			// The reset colour is RGB 60, 143, 201 scaled to the 0..1 range.
			cube.GetComponent<Renderer>().material.color = new Color ( 60f/255f,143f/255f,201f/255f);
		}
	}
}
