/*
 * Copies a 2D sampler texture from material a to material b.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class Texture2DPropertyTransfer:Resource
	{
		[Export]
		public Sampler2DPropertyName from;

		[Export]
		public Sampler2DPropertyName to;

		public void Transfer( Material a, Material b )
		{
			var value = from.Get( a );

			// When a has no texture, b keeps whatever texture it already had.
			if ( value == null )
			{
				return;
			}

			to.Set( b, value );
		}
	}
}
