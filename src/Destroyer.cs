/*
 * Wrecks an enemy as soon as the component starts. It disables the enemy's driving, AI, marker,
 * animation and camera scripts, fires the explosion, and throws the listed parts off with physics.
 * It then drops a cash pickup worth CashPrice, alerts every Gangster tagged Enemy and destroys the
 * enemy. EnemyController.TakeDamage enables this component when health runs out.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	public GameObject[] Obj;
	public GameObject explosionObj;
	public RCCCarControllerV2 rccCarControllerV2;
	public EnemyController enemyControlller;
	public MapMarker mapMarker;
	public RCCCharacterController rccCharacterController;
	public Animator anim;
	public RCCAICarController rccAICarController; //Disable ai for UI
	public RCCCarCameraConfig rccCameraConfig; //Disable camera for UI

	[HideInInspector]public GameSceneController gameSceneController;
	[HideInInspector]public UIManager uiManager;


	//For money...
	public GameObject cashPrefab;
	public int CashPrice;
	// Use this for initialization
	void Start () {

		gameSceneController=FindObjectOfType<GameSceneController>();
		uiManager=FindObjectOfType<UIManager>();
		DisableAllScripts();
		DestroyEnemy();

	}
	

	void DisableAllScripts()
	{
		//MONO BEHVAIRS....
		rccCarControllerV2.enabled=false;
		enemyControlller.enabled=false;
		mapMarker.enabled=false;
		rccCharacterController.enabled=false;
		anim.enabled=false;
		rccAICarController.enabled = false; //Disable ai for UI
		if(rccCameraConfig){rccCameraConfig.enabled = false;} //Disable camera for UI

	}

	public void DestroyEnemy()
	{
		// Unparenting keeps the explosion alive when this object is destroyed at the end.
		explosionObj.gameObject.transform.parent=null;
		explosionObj.GetComponent<Detonator>().enabled=true;
		explosionObj.GetComponent<DetonatorForce>().enabled=true;
		for(int i=0;i<Obj.Length;i++)
		{
			// Each part gets a collider and a 20-mass body and is pushed out from this object's
			// position within a 10-unit radius. It is unparented so it survives the final Destroy,
			// and is removed after five seconds.
			Obj[i].AddComponent<BoxCollider>();
			Obj[i].AddComponent<Rigidbody>();
			Obj[i].GetComponent<Rigidbody>().mass=20;
			Obj[i].GetComponent<Rigidbody>().AddExplosionForce (100, transform.position, 10f);
			Obj[i].transform.SetParent(null);
			Destroy(Obj[i],5);
		}
		uiManager.UITargetStatus(1);
		//Instalite money particles...
		GameObject money=Instantiate(cashPrefab);
		money.transform.position=Vector3.zero;
		// The pickup has no parent, so this local position acts as its world position.
		money.transform.localPosition=gameObject.transform.localPosition;
		money.transform.FindChild("MoneyStack").GetComponent<MoneyPack>().SpecificCarCash=CashPrice;
		Debug.Log("Before alert in kill....");
		GameObject[] EnemyList;
		EnemyList = GameObject.FindGameObjectsWithTag ("Enemy");
		for(int i=0;i<EnemyList.Length;i++){
			if(EnemyList[i].GetComponent<Gangster>()){
				EnemyList[i].GetComponent<Gangster>().getAlerted();//When one guy died all enemies getAlerted...
				Debug.Log("Enemy Alerted...");
			}
		}
		Destroy(gameObject);
	}
}
