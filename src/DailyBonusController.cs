using UnityEngine;
using System.Collections;

/// <summary>
/// The spin wheel. ChoiceRandom picks an item by its probability, turns the wheel to that item's Angle, then reports
/// the item's ID to DailySpinUIController.spinComplete.
/// </summary>
public class DailyBonusController : MonoBehaviour {

	public BonusItem[] bonusItems;
	public Transform wheel;
	public int fullTurns = 5;
	public float spinTime = 3f;

	public void ChoiceRandom(bool val){
		// ProbabilityController sorts bonusItems in place, and the index refers to that order.
		int index = ProbabilityController.ChoiceRandom(bonusItems);
		StartCoroutine(Spin(bonusItems[index], val));
	}

	IEnumerator Spin(BonusItem item, bool val){
		float angle = 0;
		float target = 360f * fullTurns + item.Angle;
		while (angle < target) {
			angle = Mathf.MoveTowards(angle, target, target / spinTime * Time.deltaTime);
			wheel.localEulerAngles = new Vector3(0, 0, angle);
			yield return null;
		}
		FindObjectOfType<DailySpinUIController>().spinComplete(item.ID, val);
	}
}
