/*
 * Assigns a material to a slot of the target's surface at index, or clears that slot when no
 * material is given.
 */
using Godot;
using System;

namespace Welnevio
{
	[Tool, GlobalClass]	
	public partial class SetMaterial : Action
	{
		[Export] public Node3D target;
		[Export] public Godot.Material material;
		[Export] public MaterialSlot slot;
		[Export] public int index;

		protected override void _OnTrigger()
		{
			if( target == null )
			{
				return;
			}

			var sc = MaterialSurfaceContainer.From( target, index ); 
			
			if( material == null )
			{
				sc.RemoveMaterialInSlot( slot );
				return;
			}

			sc.SetMaterialInSlot( slot, material );
		}
	}
}
