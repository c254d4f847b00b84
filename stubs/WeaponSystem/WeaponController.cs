// Stand-in for the weapon system's controller: a plain component the game switches on and off.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
}
