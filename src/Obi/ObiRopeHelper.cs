/*
 * Sets up an ObiRope at Awake from an inspector-assigned solver, section and material, and lays a
 * straight Catmull-Rom path in local space between the start and end transforms. A coroutine then
 * builds the particles, adds the rope to the solver and pins both end particles so they stay fixed
 * while the rest simulates.
 */
using UnityEngine;
using System.Collections;
using Obi;
using System.Collections.Generic;
 
namespace Obi{
	[RequireComponent(typeof(ObiRope))]
	[RequireComponent(typeof(ObiCatmullRomCurve))]
	public class ObiRopeHelper : MonoBehaviour {

		public ObiSolver solver;
		public ObiRopeSection section;
		public Material material;
		public Transform start,end;

		private ObiRope rope;
		private ObiCatmullRomCurve path;

		void Awake(){

			rope = GetComponent<ObiRope>();
			path = GetComponent<ObiCatmullRomCurve>();

			rope.Solver = solver;
			rope.ropePath = path;
			rope.Section = section;
			GetComponent<MeshRenderer>().material = material;

			// create a simple path from start to end:
			Vector3 s = transform.InverseTransformPoint(start.position);
			Vector3 e = transform.InverseTransformPoint(end.position);
			Vector3 dir = (e-s).normalized;
			path.controlPoints.Clear();
			// Extra points one unit past each end give the spline neighbours to shape its first
			// and last segments.
			path.controlPoints.Add(s - dir);
			path.controlPoints.Add(s);
			path.controlPoints.Add(e);
			path.controlPoints.Add(e + dir);

			StartCoroutine(Setup());

		}

		private IEnumerator Setup(){

			// this could be done in editor for better performance:
			yield return StartCoroutine(rope.GeneratePhysicRepresentationForMesh());

			// Runs only after generation has finished, since particles must exist before joining
			// the solver.
			rope.AddToSolver(null);

			//Set "endpoints" of the rope to be non-simulated.
			Oni.SetParticleInverseMasses(solver.OniSolver,new float[]{0.0f},1,rope.particleIndices[0]);
			Oni.SetParticleInverseMasses(solver.OniSolver,new float[]{0.0f},1,rope.particleIndices[rope.particleIndices.Count-1]);

		}
		
	}

}
