using Godot;

namespace Welnevio
{
	/// <summary>
	/// How many in-between levels an LOD mesh gets between two neighbouring levels, and which
	/// share of each level's triangles they keep over the step fraction (0..1).
	/// </summary>
	public class LODLerpingData
	{
		public int lerpSteps;
		public Curve lowerLevelWeights;
		public Curve higherLevelWeights;
	}
}
