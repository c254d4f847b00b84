using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;

#if UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

public class ReadData : MonoBehaviour {
	public enum Store{
		Gamebook,
		BestFreeGames,
		ZennetoriOS
	}

	public Store StoreName;
	string StoreLinklocal;

	public string[] GameIcon, GameScreenshot, GameURL,Title;

	Texture2D []MoreGameImages;

	public Button []MoreGamesPanel;

	public GameObject[] LeftPanel;

	public GameObject[] PanelRect;


	public string URL;

	XmlDocument xmlDocLocal;	
	XmlNodeList AllGames;


	void OnApplicationQuit(){
		PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary ().ToString ());
		
	}
	
	System.DateTime currentDate, oldDate;
	
	double minutes;
	IEnumerator Start(){
		
		WWW www = new WWW (URL);
		
		yield return www;
		Debug.Log (www.text);
		xmlDocLocal = new XmlDocument ();
		xmlDocLocal.XmlResolver = null;
		xmlDocLocal.LoadXml (www.text);
		if (StoreName == Store.Gamebook) {
			
			AllGames = xmlDocLocal.SelectNodes ("MoreGames/Android/GameBookStudios/AllGames/Game");
		} else if (StoreName == Store.BestFreeGames) {
			AllGames = xmlDocLocal.SelectNodes ("MoreGames/Android/BestFreeGames/AllGames/Game");
		} else if (StoreName == Store.ZennetoriOS) {
			AllGames = xmlDocLocal.SelectNodes ("MoreGames/iOS/ZennetoriOS/AllGames/Game");
		}
		 GameIcon = new string[AllGames.Count];
		GameScreenshot = new string[AllGames.Count];
		GameURL = new string[AllGames.Count];
		Title = new string[AllGames.Count];
		MoreGameImages = new Texture2D[AllGames.Count];
		ProcessGames (AllGames, count);

	
	}
	int count = 0;


	void ProcessGames(XmlNodeList nodes, int index){
		
		foreach (XmlNode node in nodes)
		{
			try {
				
				if (count < AllGames.Count && count < MoreGamesPanel.Length) {
					Title [count] = node.SelectSingleNode ("Title").InnerText;
					GameScreenshot [count] = node.SelectSingleNode ("GameScreenshot").InnerText;
					GameIcon [count] = node.SelectSingleNode ("GameIcon").InnerText;
					GameURL [count] = node.SelectSingleNode ("PlayStoreLink").InnerText;
					
					StartCoroutine(GetGamesLinks(count,0));
					count++;
				}
				
			}
			catch (System.Exception) {
				Debug.Log ("Not Found");
			}
		}
	}

	IEnumerator GetGamesLinks(int index, int panel){
			
				string url = GameScreenshot[index];
				Texture2D texture = new Texture2D(1,1);
				WWW www = new WWW(url);
				
				yield return www;
				
				www.LoadImageIntoTexture(texture);
		
		MoreGameImages [index] = texture;
		

		MoreGamesPanel [index].GetComponent<Image> ().overrideSprite = Sprite.Create (MoreGameImages [index], new Rect (0, 0, MoreGameImages [index].width, MoreGameImages [index].height), new Vector2 (0,0), 100.0f);

		MoreGamesPanel [index].onClick.AddListener (delegate{
			OpenUrl(GameURL[index]);
		});


	}


	public void OpenUrl(string URL){
		Application.OpenURL (URL);

	}

	public Texture2D tex;

}
