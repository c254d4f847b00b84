// Stand-in for Obi's Catmull-Rom path: the curve runs through the inner control points (1 to count-2).
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiCatmullRomCurve : MonoBehaviour
    {
        public List<Vector3> controlPoints = new List<Vector3>();

        // mu from 0 (point 1) to 1 (point count-2).
        public Vector3 Evaluate(float mu)
        {
            int count = controlPoints.Count;
            if (count == 0)
                return Vector3.zero;
            if (count < 4)
                return Vector3.Lerp(controlPoints[0], controlPoints[count - 1], mu);

            int spans = count - 3;
            float t = Mathf.Clamp(mu, 0f, 1f) * spans;
            int i = (int)t;
            if (i > spans - 1)
                i = spans - 1;
            t -= i;

            float t2 = t * t;
            float t3 = t2 * t;
            float b0 = 0.5f * (-t3 + 2f * t2 - t);
            float b1 = 0.5f * (3f * t3 - 5f * t2 + 2f);
            float b2 = 0.5f * (-3f * t3 + 4f * t2 + t);
            float b3 = 0.5f * (t3 - t2);
            return controlPoints[i] * b0 + controlPoints[i + 1] * b1 + controlPoints[i + 2] * b2 + controlPoints[i + 3] * b3;
        }
    }
}
