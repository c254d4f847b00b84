/*
 * Scrolls the main texture sideways. The offset grows by scrollSpeed per second, jumps from 1 back
 * to -1, and is applied negated.
 */
using UnityEngine;

public class Tiling : MonoBehaviour {
    public Renderer rend;
    public float scrollSpeed=0.6f;
    float offset;

    // Update is called once per frame
    void Update ()
    {
        offset += scrollSpeed * Time.deltaTime;
        if (offset >= 1)
            offset = -1f;
        rend.material.SetTextureOffset("_MainTex", new Vector2(-offset, 0) );

    }
}
