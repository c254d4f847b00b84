using UnityEngine;
using UnityEngine.Serialization;

public class Heli : MonoBehaviour {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetRotaion()
	{
		gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
	}
}
