// Stand-in for Unity's UnityEvent and UnityAction: a plain list of runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        // Runtime listeners only; a copied event starts with none, as in Unity.
        [System.NonSerialized] List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            if (listeners == null)
            {
                listeners = new List<UnityAction>();
            }
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (listeners != null)
            {
                listeners.Remove(call);
            }
        }

        public void RemoveAllListeners()
        {
            if (listeners != null)
            {
                listeners.Clear();
            }
        }

        public void Invoke()
        {
            if (listeners == null)
            {
                return;
            }
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
