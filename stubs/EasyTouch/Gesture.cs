// Stand-in for EasyTouch's gesture: what a touch hit and where (a viewport point).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
        public Vector2 position;
    }
}
