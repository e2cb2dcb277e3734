/*
 * Copies one integer property from material a into a chosen integer property on material b.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class IntPropertyTransfer:Resource
	{
		[Export]
		public IntPropertyName from;

		[Export]
		public IntPropertyName to;

		public void Transfer( Material a, Material b )
		{
			var value = from.Get( a );
			to.Set( b, value );
		}
	}
}
