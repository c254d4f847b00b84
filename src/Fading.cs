using UnityEngine;

/// <summary>
/// Screen fade on the sound controller's object. BeginFade sets the direction (1 to black, -1 to clear) and returns
/// how long the fade takes; alpha then moves that way each frame.
/// </summary>
public class Fading : MonoBehaviour {

	public float fadeTime = 0.5f;
	public float alpha = 1.0f;
	int fadeDir = -1;

	void Update () {
		alpha = Mathf.Clamp(alpha + fadeDir * Time.deltaTime / fadeTime, 0f, 1f);
	}

	public float BeginFade(int direction){
		fadeDir = direction;
		return fadeTime;
	}
}
