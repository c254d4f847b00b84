/*
 * A ScriptableObject asset that holds tuning values for emitted particles, mostly fluid parameters
 * described by inspector tooltips. GetEquivalentOniMaterial reads the asset's current values into
 * a new Oni.FluidMaterial on each call. Later edits to the asset do not change a material that was
 * already returned.
 */
using UnityEngine;

namespace Obi
{
	public class ObiEmitterMaterial : ScriptableObject{

		public bool isFluid = true;

		/// <summary>
		/// With the defaults, the kernel radius of 0.2 is twice the rest radius of 0.1.
		/// </summary>
		[Tooltip("Radius (h) of the spherical kernel use to evaluate particle properties.")]
		public float smoothingRadius = 0.2f;

		[Tooltip("Relaxation factor for the constraint solver.")]
		public float relaxationFactor = 600;

		[Tooltip("Interaction radius (r0) at rest. Represents the distance at which two particles will naturally rest from each other. " +
			"It should be less or equal than the particle effective radius.")]
		public float restRadius = 0.1f;

		[Tooltip("Density (ρ) at which the fluid tends to naturally rest at, in kilograms per cubic meter, at the particle level.")]
		public float restDensity = 1000;

		[Tooltip("Viscosity (µ), in pascal-seconds, of the fluid at the particle level.")]
		public float viscosity = 0.01f;

		[Tooltip("Controls how strong the fluid sticks to the actor's surface (adhesion).")]
		public float cohesion = 0.1f;

		[Tooltip("Controls how much particles naturally try stick to each other")]
		public float surfaceTension = 0.1f;

		/// <summary>
		/// The default of -1 is negative, so the tooltip's rule makes default particles fall
		/// instead of float.
		/// </summary>
		[Tooltip("Buoyancy constant.Determines how particles react to gravity. Use negative " +
			"values for particles that fall downwards instead of floating. Note that the fluid can only simulate one phase, i.e. an actor is " +
			"either made of buoyant or non buoyant particles.")]
		public float buoyancy = -1;

		[Tooltip("Atmospheric drag coefficient. How much the particles are slowed down by the surrounding atmosphere.")]
		public float atmosphericDrag;

		[Tooltip("Atmospheric pressure. Which amount of pressure does the atmosphere exert over this fluid.")]
		public float atmosphericPressure;

		[Tooltip("Vorticity. Intensity of the vortex particle confinement.")]
		public float vorticity;

		[Tooltip("Elastic range. Determines how long elastic influence between particles lasts.")]
		public float elasticRange;

		[Tooltip("Plastic creep. Determines how particles deform to rest shape.")]
		public float plasticCreep;

		[Tooltip("Plastic threshold. Minimum amount of deformation needed before creep activates.")]
		public float plasticThreshold;

		/// <summary>
		/// Returns a new material on every call. isFluid, restRadius and the elastic and plastic
		/// fields are not copied into it.
		/// </summary>
		public Oni.FluidMaterial GetEquivalentOniMaterial(){

			Oni.FluidMaterial oniMat = new Oni.FluidMaterial();

			oniMat.smoothingRadius = smoothingRadius;
			oniMat.relaxationFactor = relaxationFactor;
		    oniMat.restDensity = restDensity;
			oniMat.viscosity = viscosity;
			oniMat.cohesion = cohesion;
			oniMat.surfaceTension = surfaceTension;
			oniMat.buoyancy = buoyancy;

			// These three fields have no initializer, so they default to zero unless set on the
			// asset.
			oniMat.atmosphericDrag = atmosphericDrag;
			oniMat.atmosphericPressure = atmosphericPressure;
			oniMat.vorticity = vorticity;

			return oniMat;
		}
	}
}
