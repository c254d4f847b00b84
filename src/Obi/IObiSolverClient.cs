/*
 * Contract for objects that a solver can add, remove and exchange data with.
 */
using UnityEngine;

namespace Obi{
	public interface IObiSolverClient{
		bool AddToSolver(object info);
		bool RemoveFromSolver(object info); 

		void PushDataToSolver(ObiSolverData data);
		void PullDataFromSolver(ObiSolverData data);

	}

}
