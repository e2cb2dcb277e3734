using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// The curves AnimateTransform plays together on one node, on one timeline.
/// </summary>
[Tool]
[GlobalClass]
public partial class TransformAnimations:Resource
{
	[Export]
	public TimeLine timeline;

	[Export]
	public TransformCurve[] curves = new TransformCurve[0];

	/// <summary>
	/// The latest end time over all curves, each with its own randomization (same order as
	/// curves).
	/// </summary>
	public float GetMaxDuration( List<Vector3> randomizations )
	{
		var max = 0.0f;

		for ( int i = 0; i < curves.Length; i++ )
		{
			max = Mathf.Max( max, curves[ i ].GetRandomizedEndTime( randomizations[ i ] ) );
		}

		return max;
	}
}
