// Stand-in for Unity's Camera: nothing renders; it gives rays through the viewport from its transform.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        // The enabled Camera on the first active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                foreach (GameObject go in tagged)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // Viewport (0.5, 0.5) is straight ahead; y = 1 is fieldOfView/2 up, x = 1 the matching angle right.
        public Ray ViewportPointToRay(Vector3 position)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            float x = (position.x * 2f - 1f) * tanHalf * aspect;
            float y = (position.y * 2f - 1f) * tanHalf;
            Vector3 local = new Vector3(x, y, 1f).normalized;
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
