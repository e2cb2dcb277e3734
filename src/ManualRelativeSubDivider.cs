/*
 * Returns the exported fractions as a list, without range filtering or any use of the transform or
 * axis.
 */
using Godot;
using System.Collections.Generic;


namespace Welnevio;

[Tool, GlobalClass]
public partial class ManualRelativeSubDivider:MeshAxisSubDivider
{
    [Export] public float[] subDivisions;

    public override List<float> GetSubDivisions( Transform3D quadTransform, Axis axis )
    {
        return Lists.From( subDivisions );
    }
}
