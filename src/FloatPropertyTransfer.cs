/*
 * Copies one float property from material a into a chosen float property on material b.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class FloatPropertyTransfer:Resource
	{
		[Export]
		public FloatPropertyName from;

		[Export]
		public FloatPropertyName to;

		public void Transfer( Material a, Material b )
		{
			var value = from.Get( a );
			to.Set( b, value );
		}
	}
}
