// Stand-in for Obi's native solver interface: handles map to solver components; only inverse masses are set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public static class Oni
    {
        public struct FluidMaterial
        {
            public float smoothingRadius;
            public float relaxationFactor;
            public float restDensity;
            public float viscosity;
            public float cohesion;
            public float surfaceTension;
            public float buoyancy;
            public float atmosphericDrag;
            public float atmosphericPressure;
            public float vorticity;
        }

        static readonly Dictionary<IntPtr, ObiSolver> solvers = new Dictionary<IntPtr, ObiSolver>();
        static long nextHandle = 1;

        static Oni()
        {
            Engine.OnReset += solvers.Clear;
        }

        internal static IntPtr Register(ObiSolver solver)
        {
            // Handles are counters kept in this table, not pointers into native solver memory as
            // in Obi's native library.
            IntPtr handle = new IntPtr(nextHandle++);
            solvers[handle] = solver;
            return handle;
        }

        public static void SetParticleInverseMasses(IntPtr solver, float[] invMasses, int num, int destOffset)
        {
            ObiSolver target;
            if (!solvers.TryGetValue(solver, out target) || target == null)
            {
                Debug.LogError("Oni: unknown solver handle");
                return;
            }
            Array.Copy(invMasses, 0, target.invMasses, destOffset, num);
        }
    }
}
