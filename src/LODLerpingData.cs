using Godot;

namespace Welnevio
{
	/// <summary>
	/// How many in-between levels an LOD mesh gets between two neighbouring levels, and which
	/// share of each level's triangles they keep: each curve maps the nearness to its level
	/// (0..1, 1 at the level) to that share.
	/// </summary>
	public class LODLerpingData
	{
		public int lerpSteps;
		public Curve lowerLevelWeights;
		public Curve higherLevelWeights;
	}
}
