/*
 * Player car health and state. Start takes the health bar from UIManager and fills it, and
 * TakeDamage lowers health only while the car is attached and ends the game at zero. Trigger zones
 * update the respawn marker or finish the level, and RefreshClicked moves the car back to the last
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerController : MonoBehaviour
{

    public WeaponLauncher[] weaponLauncher;
    public int startingHealth = 100;
    public int currentHealth;
    public Image healthBar;


    bool isDead;
    public RCCCarControllerV2 rccCarController;
    public WeaponController weaponController;

    GameObject resetPosList;

    UIManager uiManager;

    GameObject boundryWall;
    public GameObject player;
    /// <summary>
    /// Set by Attach and cleared by Detach; while it is false, TakeDamage ignores all damage.
    /// </summary>
    bool isAttached;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
        healthBar = uiManager.PlayerHealthBar_Car;
        InitializeHealth();
        // Starts as the car itself, so a refresh before any ResetPlayerPos trigger leaves the car
        // where it is.
        resetPosList = gameObject;
    }
    public void Attach()
    {
        rccCarController.Attach();
        rccCarController.KillOrStartEngine();
        isAttached = true;
        print("Attached Car True");
    }

    public void Detach()
    {
        rccCarController.Detach();
        isAttached = false;
        print("Detached Car False");
    }

    void InitializeHealth()
    {
        currentHealth = startingHealth;
        // The fill is health over 100 regardless of startingHealth; 70 health gives 0.7.
        healthBar.fillAmount = currentHealth / 100f;
    }

    void InitializePlayerResetPosition()
    {
    }

    public void TakeDamage(int amount)
    {
        if (!isAttached)
            return;
        print("Explosion damage : " + amount);
        if (isDead == false)
        {
            currentHealth -= amount;

            healthBar.fillAmount = currentHealth / 100f;
        }
        // isDead limits GameOver and Destroy to one call. With 100 health and 10 damage per hit,
        // the tenth hit reaches 0 and ends the game.
        if (currentHealth <= 0 && isDead == false)
        {
            isDead = true;
            healthBar.fillAmount = 0;
            uiManager.GameOver();

            Destroy(gameObject);

        }
    }

    public void DisableAllScripts()
    {
        rccCarController.enabled = false;
        weaponController.enabled = false;
        gameObject.GetComponent<Rigidbody>().mass = 100f;
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        // Velocities are cleared first, so the 12-unit upward impulse and the torque about z start
        // from rest.
        gameObject.GetComponent<Rigidbody>().AddForce(0, 12, 0, ForceMode.Impulse);
        gameObject.GetComponent<Rigidbody>().AddTorque(0, 0, 640);
        gameObject.GetComponent<PlayerController>().enabled = false;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag.Equals("ResetPlayerPos"))
        {
            resetPosList = coll.gameObject;
        }

        if (coll.gameObject.tag == "EndPoint")
        {
            GameObject.FindObjectOfType<UIManager>().GameCompleted();
            // Deactivating the end point keeps GameCompleted from firing again on a later entry.
            coll.gameObject.SetActive(false);
        }
    }

    public void RefreshClicked()
    {
        // Copies the marker's local position and Euler angles, not its world ones.
        gameObject.transform.localPosition = new Vector3(resetPosList.transform.localPosition.x, resetPosList.transform.localPosition.y, resetPosList.transform.localPosition.z);
        gameObject.transform.localEulerAngles = new Vector3(resetPosList.transform.localEulerAngles.x, resetPosList.transform.localEulerAngles.y, resetPosList.transform.localEulerAngles.z);
    }
}
