/*
 * Runs a carousel of UI panels: LeftMove and RightMove step CurrentIndex by one within bounds,
 * then Scroller tweens every panel by its offset from CurrentIndex.
 */
using UnityEngine;

public class LevelScroller : MonoBehaviour {

	public RectTransform[] ContentList;

	public Vector3[] MoveLeft;
	public Vector3[] MoveRight;
	public Vector3 MoveOut;
	public Vector3 Scale1, scale2, scale3;

	public int CurrentIndex, PageChangeTime =1;
	// Use this for initialization
	void Start () {

	}

	void Scroller(RectTransform transform,int index){
		// Offset is index minus CurrentIndex. Panels before the current one go to MoveOut.
		// Otherwise MoveLeft is indexed by the offset, so it needs an entry for each panel.
		// Offsets 0 to 2 get Scale1, scale2 and scale3; with CurrentIndex 1, panel 3 gets
		// MoveLeft[2] and scale3.
		if((index - CurrentIndex)<0){
			LeanTween.move(transform, MoveOut, 0.25f);
		}else if((index - CurrentIndex)<ContentList.Length){
			LeanTween.move(transform, MoveLeft[index - CurrentIndex], 0.25f);
			if((index - CurrentIndex) ==0){
				ScaleRect(transform, Scale1);
			}else if((index - CurrentIndex) == 1){
				ScaleRect(transform, scale2);
			}else if((index - CurrentIndex) == 2){
				ScaleRect(transform, scale3);
			}
		}
	}

	public void RightMove(){
		if (CurrentIndex >0) {
			CurrentIndex--;
			Debug.Log ("Right = "+CurrentIndex);
		}
		for (int x = ContentList.Length-1; x >= 0; x--) { 
			Scroller (ContentList [x], x); 
		} 
	}
			
	public void LeftMove(){
		// With 5 panels, CurrentIndex stops at 3, so at least two panels stay at or after it.
		if (CurrentIndex < ContentList.Length - 2) {
			CurrentIndex++;
			Debug.Log ("Left = "+CurrentIndex);
		}
		for (int x = 0; x < ContentList.Length; x++) { 
			Scroller (ContentList [x], x); 
		} 
	}

	void ScaleRect(RectTransform transform, Vector3 scaleVector){
		LeanTween.scale (transform, scaleVector, 0.15f);
	}
	// Update is called once per frame
	void Update () {
			}
}
