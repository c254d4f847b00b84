/*
 * Builds scene content from code. Obj and Ui create a plain or RectTransform object and hand it to
 * Place, which parents it and deactivates it when asked; Label, Btn, Img and Bar add UI components
 * to a Ui object. Prefab passes an unparented object to Engine.MakePrefab, and the rest add an
 * audio source or a collider to a given object or create small named placeholder assets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // What a scene file holds, made in code: objects, UI pieces, prefabs and blank placeholder assets.
    public static class Make
    {
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            return Place(new GameObject(name), parent, active);
        }

        public static GameObject Ui(string name, GameObject parent = null, bool active = true)
        {
            return Place(new GameObject(name, typeof(RectTransform)), parent, active);
        }

        /// <summary>
        /// SetParent with false keeps the local values a new object starts with rather than
        /// adjusting them to hold its world pose; a null parent leaves it at the scene root.
        /// </summary>
        static GameObject Place(GameObject go, GameObject parent, bool active)
        {
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            if (!active)
                go.SetActive(false);
            return go;
        }

        public static GameObject Prefab(string name, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            Engine.MakePrefab(go);
            return go;
        }

        public static Text Label(string name, GameObject parent, string text = "", bool active = true)
        {
            Text t = Ui(name, parent, active).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Btn(string name, GameObject parent, bool active = true)
        {
            GameObject go = Ui(name, parent, active);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        public static Image Img(string name, GameObject parent, bool active = true)
        {
            return Ui(name, parent, active).AddComponent<Image>();
        }

        public static Scrollbar Bar(string name, GameObject parent)
        {
            Scrollbar bar = Ui(name, parent).AddComponent<Scrollbar>();
            bar.size = 0;
            return bar;
        }

        public static AudioSource Source(GameObject go, AudioClip clip, bool playOnAwake = false)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.playOnAwake = playOnAwake;
            return source;
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip(name);
        }

        public static Texture2D Tex(string name)
        {
            Texture2D tex = new Texture2D(4, 4);
            tex.name = name;
            return tex;
        }

        public static Sprite Sprite(string name)
        {
            // The rect covers the whole fresh 4 by 4 texture with its pivot at the bottom-left
            // corner; at 100 pixels per unit the sprite is 0.04 units wide.
            Sprite sprite = UnityEngine.Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), Vector2.zero, 100f);
            sprite.name = name;
            return sprite;
        }

        public static Material Mat(string name)
        {
            Material mat = new Material();
            mat.name = name;
            return mat;
        }

        public static T Collider<T>(GameObject go, Vector3 size, bool trigger = false) where T : Collider
        {
            T c = go.AddComponent<T>();
            c.isTrigger = trigger;
            // Only box and sphere take a size: (2, 4, 6) gives a 2 by 4 by 6 box or, from size.x,
            // a sphere of radius 2; other types get just the trigger flag.
            if (c is BoxCollider box)
                box.size = size;
            else if (c is SphereCollider sphere)
                sphere.radius = size.x;
            return c;
        }
    }
}
