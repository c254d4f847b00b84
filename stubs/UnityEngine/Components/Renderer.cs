// Stand-in for Unity's Renderer family (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer):
// they keep their materials and values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        Material[] slots = new Material[0];

        // Materials this renderer made for itself through material/materials (not copied by Instantiate,
        // so a copy makes its own instances on first use, as in Unity).
        [System.NonSerialized] List<Material> ownInstances;

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set
            {
                if (slots.Length == 0)
                {
                    slots = new Material[1];
                }
                slots[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // The first read replaces the shared material with this renderer's own copy.
        public Material material
        {
            get
            {
                if (slots.Length == 0)
                {
                    slots = new Material[1];
                }
                if (slots[0] == null)
                {
                    slots[0] = new Material();
                    slots[0].name = "Default-Material";
                }
                slots[0] = OwnCopy(slots[0]);
                return slots[0];
            }
            set
            {
                sharedMaterial = value;
                Own(value);
            }
        }

        // Every slot gets this renderer's own copy once; the array itself is a copy, as in Unity.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots[i] != null)
                    {
                        slots[i] = OwnCopy(slots[i]);
                    }
                }
                return (Material[])slots.Clone();
            }
        }

        Material OwnCopy(Material source)
        {
            if (ownInstances != null && ownInstances.Contains(source))
            {
                return source;
            }
            Material copy = Object.Instantiate(source);
            copy.name = source.name + " (Instance)";
            Own(copy);
            return copy;
        }

        void Own(Material m)
        {
            if (m == null)
            {
                return;
            }
            if (ownInstances == null)
            {
                ownInstances = new List<Material>();
            }
            if (!ownInstances.Contains(m))
            {
                ownInstances.Add(m);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = { Vector3.zero, Vector3.zero };
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get { return positions.Length; }
            set
            {
                int count = value < 0 ? 0 : value;
                System.Array.Resize(ref positions, count);
            }
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        // Copies as many points as both the line and the array have.
        public void SetPositions(Vector3[] points)
        {
            int n = System.Math.Min(points.Length, positions.Length);
            for (int i = 0; i < n; i++)
            {
                positions[i] = points[i];
            }
        }

        // Out of range is ignored, as Unity only logs it.
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length)
            {
                positions[index] = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            if (index >= 0 && index < positions.Length)
            {
                return positions[index];
            }
            return Vector3.zero;
        }
    }
}
