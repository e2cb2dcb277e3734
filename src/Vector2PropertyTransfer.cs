/*
 * Copies one Vector2 property from material a into a chosen Vector2 property on material b.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class Vector2PropertyTransfer:Resource
	{
		[Export]
		public Vector2PropertyName from;

		[Export]
		public Vector2PropertyName to;

		public void Transfer( Material a, Material b )
		{
			var value = from.Get( a );
			to.Set( b, value );
		}
	}
}
