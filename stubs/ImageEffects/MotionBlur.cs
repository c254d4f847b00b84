// Stand-in for the standard assets motion blur effect: keeps its amount; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount = 0.8f;
    }
}
