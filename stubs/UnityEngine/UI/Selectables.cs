// Stand-in for Unity UI's Selectable, Button and Scrollbar: components that keep their values; Press is a touch.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // What a touch on the button does: nothing unless it is shown, enabled and interactable.
        public void Press()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class Scrollbar : Selectable
    {
        float barSize;
        float barValue;

        public float size
        {
            get { return barSize; }
            set { barSize = System.Math.Clamp(value, 0f, 1f); }
        }

        public float value
        {
            get { return barValue; }
            set { barValue = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
