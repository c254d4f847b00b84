// Stand-in for the Obi particle solver: holds the particles' inverse masses under a handle known to Oni; no simulation.
using System;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
        public float[] invMasses = new float[0];
        public int particleCount;

        [NonSerialized]
        IntPtr handle = IntPtr.Zero;

        public IntPtr OniSolver
        {
            get
            {
                if (handle == IntPtr.Zero)
                    handle = Oni.Register(this);
                return handle;
            }
        }

        // Appends count particles (inverse mass 1) and returns the index of the first.
        internal int AddParticles(int count)
        {
            int first = particleCount;
            particleCount += count;
            if (invMasses == null)
                invMasses = new float[0];
            if (invMasses.Length < particleCount)
                Array.Resize(ref invMasses, particleCount);
            for (int i = first; i < particleCount; i++)
                invMasses[i] = 1f;
            return first;
        }
    }

    public class ObiSolverData
    {
    }

    public class ObiRopeSection : ScriptableObject
    {
    }
}
