/*
 * Spherical bake mode that counts its views as sides times rows, for example 4 × 3 = 12, with
 * exported pitch limits. Its material and baker overrides have empty bodies.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class _XX_Spherical_Baker:_XX_MultiBakeMode
{
    public static readonly string sphericalShader = "res://addons/welnevio_action_library/External/Imposter/materials/shaders/ImpostorShader.gdshader";
    [Export] public int sphericalSides = 4;
    [Export] public int sphericalRows = 3;
    [Export] public float minPitch = -30.0f;
    [Export] public float maxPitch = 30.0f;


    public override int GetNumViews()
    {
        return this.sphericalSides *  this.sphericalRows;
    }

    public override void CreateMaterial( List<_XX_BakingPass> passes )
    {
        
    }

    public override void AssignMaterial( List<_XX_BakingPass> passes )
    {
        
    }

    public override void CreateBakers()
    {
        
    }
}
