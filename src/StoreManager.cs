using UnityEngine;

/// <summary>
/// Spin, cash and missile stock. Spins are kept in the "TotalSpins" pref and never drop below 0.
/// </summary>
public class StoreManager : MonoBehaviour {

	public int GetTotalSpins(){
		return PlayerPrefs.GetInt("TotalSpins", 0);
	}

	public void addSpins(int val){
		PlayerPrefs.SetInt("TotalSpins", GetTotalSpins() + val);
	}

	public void consumeSpin(){
		int spins = GetTotalSpins() - 1;
		if (spins < 0)
			spins = 0;
		PlayerPrefs.SetInt("TotalSpins", spins);
	}

	public void addCash(int val){
		Constants.SetTotalCash(val);
	}

	public void addMissile(int val){
		Constants.SetTotalMissile(val);
	}
}
