// Stand-in for Unity's coroutine and loading types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame,
// AsyncOperation. The engine loop (Engine.cs) resumes the coroutines.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool isDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        public bool allowSceneActivation = true;

        public float progress
        {
            get { return progressValue; }
        }

        public bool isDone
        {
            get { return done; }
        }
    }
}
