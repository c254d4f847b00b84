/*
 * Turns this object toward target every frame, so it keeps facing it.
 */
using UnityEngine;

public class FollowSlider : MonoBehaviour {
    public Transform target;
    

	void Update () {
        transform.LookAt(target);
	}
	
}
