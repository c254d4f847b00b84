/*
 * A pop-up dialog that plays a sound when it starts, is filled by setPopUp with a title, message,
 * button label and action key, and on its button press runs the branch matching that key before
 * destroying itself. The key selects between doing nothing, recording policy consent, buying a
 * vehicle or missile pack, opening the store, showing a rewarded ad or starting a paid spin.
 * setPopUp must run before PopUpAction, because action is read with Equals and StartsWith and has
 * to be non-null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour {

        public Text title, msg, buttonText;
        public string action;
       	public AudioClip clicked, popupSound;

        void Start (){
                Sound(popupSound);
        }                
        /// <summary>
        /// Plays the clip only when Constants reports sound on, through this object's AudioSource.
        /// </summary>
        void Sound(AudioClip aud)
        {
            if (Constants.isSoundOn())
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(aud);
            }
        }

        public void setPopUp(string  label, string des, string btnText, string act)
        {
                action = act;
                title.text = label;
                msg.text = des;
                buttonText.text = btnText;
        }

        public void PopUpAction()
        {
            Sound(clicked);
            if (action.Equals("ok"))
            {
            }
            else if(action.Equals("PolicyYes"))
            {
                // Stores 1.0 under "PolicyAgreed" as the consent marker.
                PlayerPrefs.SetFloat("PolicyAgreed", 1.0f);

            }
            else if(action.StartsWith("Vehicle_"))
            {
                // Buys vehicle N at its shop price and shows it as owned.
                VehicleSelection vehicleSelection = FindObjectOfType<VehicleSelection>();
                // The index follows the prefix: "Vehicle_3" gives 3, so price entry 3 is charged
                // and "VehicleBuy_3" set to 0.
                int vehicleNum = int.Parse(action.Substring("Vehicle_".Length));
                Constants.SetTotalCash(-vehicleSelection.vehiclePrice_val[vehicleNum]);
                PlayerPrefs.SetInt("VehicleBuy_" + vehicleNum, 0);
                vehicleSelection.VehicleUI();
                vehicleSelection.TotalCoinsUI();
                FindObjectOfType<TopBarUI>().TotalCashUI();
            }
            else if(action.StartsWith("MissilePack"))
            {
                MissileScreenUI missileScreen = FindObjectOfType<MissileScreenUI>();
                // "MissilePack2" gives pack 2, charging missilePackList[2] and granting
                // missilePackSize[2] missiles.
                int pack = int.Parse(action.Substring("MissilePack".Length));
                Constants.SetTotalCash(-missileScreen.missilePackList[pack]);
                Constants.SetTotalMissile(missileScreen.missilePackSize[pack]);
                FindObjectOfType<TopBarUI>().TotalCashUI();
            }
            else if(action.Equals("StoreButton"))
            {
                FindObjectOfType<TopBarUI>().StoreBtnPressed();
            }
            else if(action.Equals("watch_video") || action.Equals("FreeSpinVideo"))
            {
                IntegrationManager.Instance.ShowUnityAds_RewardedVideo();
            }
            else if(action.Equals("playSpin"))
            {
                FindObjectOfType<DailySpinUIController>().ButtonPressed("buySpin");
            }
           
            // Every path reaches this, including keys that match no branch, so the dialog always
            // closes after a press.
            closePopUp();
        }

        public void closePopUp()
        {
           Destroy(gameObject);
        }
}
