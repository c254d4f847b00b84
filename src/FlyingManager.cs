using UnityEngine;

/// <summary>
/// Keeps the flying state that RopeRay sets when a rope is fired.
/// </summary>
public class FlyingManager : MonoBehaviour {

	public State state;

	public void SetState(State newState){
		state = newState;
	}
}
