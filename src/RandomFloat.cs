/*
 * Holds exported settings for a random float, including static scale and offset, a curve, and
 * Perlin scale and offset. It has no logic of its own.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass] 
public partial class RandomFloat:Resource
{
    [Export] public float staticScale; 
    [Export] public float staticOffset; 

    [Export] public Curve seedCurveMultiply = MathX.Curve(1,1,0,1,0,1); 

    [Export] public float perlinScale = 1; 
    [Export] public Vector3 perlinOffset = Vector3.Zero; 
}
