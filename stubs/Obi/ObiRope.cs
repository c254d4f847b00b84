// Stand-in for Obi's rope: samples particles along its path and adds them to a solver; no rope physics.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiRope : MonoBehaviour
    {
        public ObiSolver Solver;
        public ObiCatmullRomCurve ropePath;
        public ObiRopeSection Section;
        public float resolution = 0.5f;
        public List<int> particleIndices = new List<int>();
        public List<Vector3> positions;

        public IEnumerator GeneratePhysicRepresentationForMesh()
        {
            if (ropePath == null)
            {
                Debug.LogError("ObiRope " + name + " has no rope path");
                yield break;
            }

            float length = PathLength();
            float step = resolution > 0.01f ? resolution : 0.01f;
            int count = Mathf.RoundToInt(length / step) + 1;
            if (count < 2)
                count = 2;

            positions = new List<Vector3>();
            for (int i = 0; i < count; i++)
            {
                positions.Add(ropePath.Evaluate(i / (float)(count - 1)));
                if (i == count / 2 - 1)
                    yield return null;
            }
        }

        /// <summary>
        /// The info argument is ignored and only particle slots are reserved, while Obi's rope also
        /// adds its constraints to the solver.
        /// </summary>
        public bool AddToSolver(object info)
        {
            if (Solver == null)
            {
                Debug.LogError("ObiRope " + name + " has no solver");
                return false;
            }
            int count = positions == null ? 0 : positions.Count;
            int first = Solver.AddParticles(count);
            particleIndices.Clear();
            for (int i = 0; i < count; i++)
                particleIndices.Add(first + i);
            return true;
        }

        float PathLength()
        {
            int spans = ropePath.controlPoints.Count - 3;
            int samples = 16 * (spans > 1 ? spans : 1);
            float length = 0f;
            Vector3 previous = ropePath.Evaluate(0f);
            for (int i = 1; i <= samples; i++)
            {
                Vector3 point = ropePath.Evaluate(i / (float)samples);
                length += Vector3.Distance(previous, point);
                previous = point;
            }
            return length;
        }
    }
}
