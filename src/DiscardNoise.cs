/*
 * Marks a point as inside where Perlin noise sampled at its position falls below insideTreshold,
 * giving the inherited discard logic noise-shaped patches.
 */
using Godot;
namespace Welnevio;

[ Tool ]
[ GlobalClass ]
public partial class DiscardNoise:Discarder
{
	[Export(PropertyHint.Range, "0,1")]  public float insideTreshold = 0.5f; 
	[Export] public float   noiseScale = 1.0f; 
	[Export] public Vector3 noiseOffset = Vector3.Zero; 
	[Export] public ScattererOwnPositionMode ownPositionMode; 

	public override bool IsInside( Vector3 position )
	{
		var ownOffset = ScattererOwnPosition.ComputeOffset( ownPositionMode, this ); 

		// Offsets are subtracted before scaling, so noiseScale 2 halves the size of the noise
		// features in world units.
		var p = (position - (noiseOffset + ownOffset)) * noiseScale; 

		var noiseValue = Noise.Perlin( p ); 

		return noiseValue < insideTreshold; 
	}
}
