// Stand-in for Unity's CanvasGroup: keeps its values; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
