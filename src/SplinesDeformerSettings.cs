namespace Welnevio
{
	/// <summary>
	/// How SplinesDeformModifier maps vertices onto splines: the closest-point search (samples per
	/// level and refinement depth), the distances over which a spline's weight falls from 1 to 0,
	/// and the smoothing of the target poses (0 for none).
	/// </summary>
	public class SplinesDeformerSettings
	{
		public float splineMaxDistance = 1000.0f;
		public float splineMinDistance = 0.0f;
		public int splineMappingResolution = 40;
		public int splineMappingDepth = 3;
		public float targetSmoothing = 0.0f;
	}
}
