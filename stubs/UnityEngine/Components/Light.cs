// Stand-in for Unity's Light: keeps its color and intensity; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}
