using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour {

        public Text title, msg, buttonText;
        public string action;
       	public AudioClip clicked, popupSound;

        void Start (){
                Sound(popupSound);
        }                
        void Sound(AudioClip aud)
        {
            // Sound plays only when the stored string is exactly "True"; a missing key gives none.
            if (PlayerPrefs.GetString("Sounds").Equals("True"))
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
                // Agreement is kept as the float flag 1.0; other actions leave it unchanged.
                PlayerPrefs.SetFloat("PolicyAgreed", 1.0f);

            }
           
            closePopUp();
        }

        public void closePopUp()
        {
           // The whole pop-up object is destroyed.
           Destroy(gameObject);
        }
}
