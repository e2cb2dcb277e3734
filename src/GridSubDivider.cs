/*
 * Splits a quad axis into equal parts, ignoring both the quad transform and the axis.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool,GlobalClass]
public partial class GridSubDivider:MeshAxisSubDivider
{
	[Export]
	public int numSubDivisions = 1;

	public override List<float> GetSubDivisions( Transform3D quadTransform, MeshAxisSubDivider.Axis axis )
	{
		var res = new List<float>();

		for ( var i = 0; i < numSubDivisions; i++ )
		{
			// Interior cut fractions, so 3 gives 0.25, 0.5 and 0.75, and 0 or less gives an empty
			// list.
			var f = (float)(i + 1 ) / (float)(numSubDivisions + 1);
			res.Add( f );
		}


		return res;
	}
}
