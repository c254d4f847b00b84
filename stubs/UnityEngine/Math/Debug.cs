// Stand-in for Unity's Debug: log lines go to standard error (the game's log); drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message)
        {
            if (message == null)
            {
                return "Null";
            }
            return message.ToString() ?? "Null";
        }

        public static void Log(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        /// <summary>
        /// The context argument is ignored here, whereas Unity uses it to link the console entry to
        /// that object in the editor.
        /// </summary>
        public static void Log(object message, UnityEngine.Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(Text(exception));
        }

        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
