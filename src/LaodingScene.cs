/*
 * Loads a scene asynchronously and mirrors its progress in LoadingBar. Once progress reaches 0.5
 * with an ad allowed, it shows one ad of the SelectAd kind through IntegrationManager, then clears
 * the flag so the ad is not shown again. startScene removes the banner when loading GamePlayScene
 * and shows it for any other scene. With OnStart set, enabling the object starts loading
 * LoadSceneName at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LaodingScene : MonoBehaviour
{
	[SerializeField]
	public Image LoadingBar;
	public bool isLoading;
	AsyncOperation asop;

	public string LoadSceneName = "MainMenu";

	public bool isAddShowing;

	public bool OnStart;
	public MyAds SelectAd;

	void OnEnable()
	{
		if (OnStart) 
		{ 
			startScene (LoadSceneName, true, "GamePlayScene");
		}
	}


	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Picks which IntegrationManager call Update makes when the ad moment arrives.
	/// </summary>
	public enum MyAds
	{

		UnityVideoAds,
		HeyzapVideoAds,
		AdmobInterstitial
	}
	// Update is called once per frame
	void Update () 
	{
		// Nothing happens until startScene has created the load operation.
		if (isLoading && asop != null) 
		{
			LoadingBar.fillAmount = asop.progress;

			if (asop.progress >= 0.5f && isAddShowing) {

				if (SelectAd == MyAds.UnityVideoAds) 
				{
					IntegrationManager.Instance.ShowUnity_SkipableVideo ();
				}
				else if (SelectAd == MyAds.HeyzapVideoAds) 
				{
					IntegrationManager.Instance.ShowChartBoost_Interstitial ();
				}
				else if (SelectAd == MyAds.AdmobInterstitial) 
				{
					IntegrationManager.Instance.ShowAdmobInterstetials ();
				}

				isAddShowing = false;
			}
		}
	}

	public void startScene (string SceneName, bool canAdShow, string AdType)
	{
		print ("Loading Scene : " + SceneName);
		LoadSceneName = SceneName;
		isAddShowing = canAdShow;
		// The default single-mode load replaces the current scene when it finishes.
		asop = SceneManager.LoadSceneAsync (LoadSceneName);
		isLoading = true;

		if (LoadSceneName == "GamePlayScene") {
			IntegrationManager.Instance.DestroyBanner ();
		} else {			
			IntegrationManager.Instance.ShowBanner ();			
		}
	}
}
