// Stand-in for Unity's Animator: keeps its parameters (bool, float, int, trigger); no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;

        // No clips play, so the current state is never a named one.
        public bool IsName(string name)
        {
            return false;
        }
    }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public float speed = 1f;

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is accepted and stored, whereas Unity warns about a parameter its
            // controller does not define.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            triggers[name] = true;
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        // Not in Unity: true while the trigger is set (no transition consumes it here).
        public bool GetTrigger(string name)
        {
            bool value;
            return triggers.TryGetValue(name, out value) && value;
        }

        public void Rebind()
        {
            bools.Clear();
            floats.Clear();
            ints.Clear();
            triggers.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // This always gives a default state with normalizedTime 0 because no clip advances,
            // whereas Unity reports the playing state's progress.
            return new AnimatorStateInfo();
        }
    }
}
