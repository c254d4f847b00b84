using UnityEngine;

/// <summary>
/// Runs a rope flight: RopeRay sets Flying when a rope is fired, and the flight ends once the
/// fighter has reached the rope's target.
/// </summary>
public class FlyingManager : MonoBehaviour {

	public State state;

	public void SetState(State newState){
		state = newState;
	}

	void Update(){
		if (state != State.Flying)
			return;

		PlayerCtrl player = FindObjectOfType<PlayerCtrl>();
		if (player == null || Vector3.Distance (player.transform.position, PlayerCtrl.targetPosition) > 0.1f)
			return;

		SetState (State.EndFly);
		FindObjectOfType<RopeRay>().EndFlying();
		RopeController.isRopeCreated = false;
		PlayerInputCtrl.isRope = false;
		FindObjectOfType<PlayerInputCtrl>().playerUIController.SetActive(true);
		SetState (State.Normal);
	}
}
