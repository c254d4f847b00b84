// Stand-in for Unity's Material, Texture, Texture2D and Sprite: assets that keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        // Never changed in place, so a copy that shares it (however Instantiate copies) stays separate.
        Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            textureOffsets = source.textureOffsets;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(textureOffsets);
            offsets[propertyName] = offset;
            textureOffsets = offsets;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return textureOffsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        // Nothing is drawn, so there are no screen pixels to read.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // For the WWW loader: an image loaded into this texture gives it its size.
        internal void Resize(int w, int h)
        {
            width = w;
            height = h;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.pixelsPerUnit = pixelsPerUnit;
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }
}
