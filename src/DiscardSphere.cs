/*
 * Marks a point as inside when it is closer than radius to this node's origin.
 */
using Godot;
namespace Welnevio;

[ Tool ]
[ GlobalClass ]
public partial class DiscardSphere:Discarder
{
	[Export] public float radius; 

	public override bool IsInside( Vector3 position )
	{
		// Comparing squared lengths avoids a square root, and ToLocal makes node scale stretch the
		// sphere.
		return ToLocal(position).LengthSquared() < ( radius * radius ); 
	}		
}
