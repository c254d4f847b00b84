// Stand-in for the minimap package: markers keep their sprite and size; the map keeps the player it follows.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public float markerSize;
}

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;

    public void setPlayer(Transform player)
    {
        playerTransform = player;
    }
}
