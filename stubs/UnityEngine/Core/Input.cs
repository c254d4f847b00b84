// Stand-in for Unity's Input: keys (mouse buttons are Mouse0..Mouse2) and axes that the host sets through
// Engine.SetKey and Engine.SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> requested = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis the host never set reads 0 here, and a set value comes back unsmoothed,
            // unlike Unity, which throws for an axis that is not set up and smooths keyboard axes.
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
                requested.Add(key);
            else
                requested.Remove(key);
        }

        internal static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // Keys pressed or released since the last frame count as down or up for this whole frame.
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in requested)
                if (!held.Contains(k))
                    down.Add(k);
            foreach (KeyCode k in held)
                if (!requested.Contains(k))
                    up.Add(k);
            held.Clear();
            held.UnionWith(requested);
        }

        internal static void Reset()
        {
            requested.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
