/*
 * Converts absolute world-space cut positions into fractions of a quad's world bounds along the
 * axis picked by sourceAxis. Positions that land on or outside the quad's extent are dropped.
 */
using Godot;
using System;
using System.Collections.Generic;


namespace Welnevio;

[Tool, GlobalClass]
public partial class ManualAbsoluteSubDivider:MeshAxisSubDivider
{
    public enum SourceAxis
    {
        X,Y,Z
    }


    [Export] public SourceAxis sourceAxis;
    [Export] public float[] subDivisions;

    public override List<float> GetSubDivisions( Transform3D quadTransform, Axis axis )
    {
        var min = GetWorldMin( quadTransform );
        var max = GetWorldMax( quadTransform );

        // X is the default; the Y and Z checks below replace it when selected.
        var valMin = min.X;
        var valMax = max.X;

        if( SourceAxis.Y == sourceAxis )
        {
            valMin = min.Y;
            valMax = max.Y;
        }
        if( SourceAxis.Z == sourceAxis )
        {
            valMin = min.Z;
            valMax = max.Z;
        }

        var divisions = new List<float>();

        for( var i = 0; i < subDivisions.Length; i ++ )
        {
            var div = MathX.Normalize( subDivisions[ i ], valMin, valMax );

            // Only values strictly between 0 and 1 are kept, so cuts on or beyond the quad's
            // boundary are skipped.
            if( div <= 0 || div >= 1 )
            {
                continue;
            }

            divisions.Add( div );
        }

        return divisions;
    }
}
