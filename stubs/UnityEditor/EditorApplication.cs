// Stand-in for the Unity editor's EditorApplication: its update callbacks run once a frame.
using UnityEngine;

namespace UnityEditor
{
    public static class EditorApplication
    {
        public delegate void CallbackFunction();

        public static CallbackFunction update;

        static EditorApplication()
        {
            Engine.FrameUpdated += () =>
            {
                if (update != null)
                    update();
            };
            Engine.OnReset += () => update = null;
        }
    }
}
