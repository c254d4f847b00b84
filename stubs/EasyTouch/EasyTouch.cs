// Stand-in for the EasyTouch touch input package: a host tap picks the object under it and raises On_SimpleTap.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public static class EasyTouch
    {
        public delegate void SimpleTapHandler(Gesture gesture);

        public static event SimpleTapHandler On_SimpleTap;

        static readonly List<Camera> cameras = new List<Camera>();
        static bool enableAutoSelect;
        static bool autoUpdatePickedObject;
        static LayerMask pickableLayer;

        static EasyTouch()
        {
            Reset();
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            On_SimpleTap = null;
            cameras.Clear();
            enableAutoSelect = true;
            autoUpdatePickedObject = true;
            pickableLayer = 1;
        }

        public static void AddCamera(Camera cam)
        {
            if (cam != null && !cameras.Contains(cam))
                cameras.Add(cam);
        }

        public static void RemoveCamera(Camera cam)
        {
            cameras.Remove(cam);
        }

        public static void SetEnableAutoSelect(bool enable)
        {
            enableAutoSelect = enable;
        }

        public static bool GetEnableAutoSelect()
        {
            return enableAutoSelect;
        }

        public static void SetAutoUpdatePickedObject(bool value)
        {
            autoUpdatePickedObject = value;
        }

        public static bool GetAutoUpdatePickedObject()
        {
            return autoUpdatePickedObject;
        }

        public static LayerMask Get3DPickableLayer()
        {
            return pickableLayer;
        }

        public static void Set3DPickableLayer(LayerMask mask)
        {
            pickableLayer = mask;
        }

        // Host-facing: one finger taps the screen at a viewport point (0..1 on each axis).
        public static void Tap(Vector3 viewportPoint)
        {
            Gesture gesture = new Gesture();
            // Position is a viewport point (0 to 1) in this stub, whereas EasyTouch reports
            // gesture positions in screen pixels.
            gesture.position = new Vector2(viewportPoint.x, viewportPoint.y);
            if (enableAutoSelect)
                gesture.pickedObject = Pick(viewportPoint);
            SimpleTapHandler handler = On_SimpleTap;
            if (handler != null)
                handler(gesture);
        }

        static GameObject Pick(Vector3 viewportPoint)
        {
            List<Camera> from = new List<Camera>();
            if (cameras.Count > 0)
                from.AddRange(cameras);
            else if (Camera.main != null)
                from.Add(Camera.main);

            foreach (Camera cam in from)
            {
                if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy)
                    continue;
                Ray ray = cam.ViewportPointToRay(viewportPoint);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, pickableLayer))
                    return hit.collider.gameObject;
            }
            return null;
        }
    }
}
