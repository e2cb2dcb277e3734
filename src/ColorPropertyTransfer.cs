/*
 * Copies one color property from material a into a chosen color property on material b.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class ColorPropertyTransfer:Resource
	{
		[Export]
		public ColorPropertyName from;

		[Export]
		public ColorPropertyName to;

		public void Transfer( Material a, Material b )
		{
			var value = from.Get( a );
			to.Set( b, value );
		}
	}
}
