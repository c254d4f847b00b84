/*
 * Gives each ring a random color and point value at start: Random.Range(0,4) yields 0 to 3,
 * mapping red, green, blue and cyan to 150, 200, 250 and 300 points.
 */
using UnityEngine;

public class CircleRings : MonoBehaviour {
	[HideInInspector]public int RingPointsCounter;
	// Use this for initialization
	void Start () {
		int randomVallue=Random.Range(0,4);
		if(randomVallue==0)
		{
			GetComponent<MeshRenderer>().materials[0].color=Color.red;
			RingPointsCounter=150;
		}
		else if(randomVallue==1)
		{
			GetComponent<MeshRenderer>().materials[0].color=Color.green;
			RingPointsCounter=200;
		}
		else if(randomVallue==2)
		{
			GetComponent<MeshRenderer>().materials[0].color=Color.blue;
			RingPointsCounter=250;
		}
		else if(randomVallue==3)
		{
			GetComponent<MeshRenderer>().materials[0].color=Color.cyan;
			RingPointsCounter=300;
		}
	}
}
