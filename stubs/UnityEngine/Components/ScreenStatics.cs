// Stand-in for Unity's Screen, Cursor, Gizmos and RenderSettings: plain values; nothing is shown.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Cursor
    {
        public static bool visible = true;

        static Cursor()
        {
            Engine.OnReset += () => { visible = true; };
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        static Gizmos()
        {
            Engine.OnReset += () => { color = Color.white; };
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;

        static RenderSettings()
        {
            Engine.OnReset += () => { skybox = null; };
        }
    }
}
