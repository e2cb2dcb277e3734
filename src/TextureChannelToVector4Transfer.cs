/*
 * Reads a texture channel choice from material a, turns it into a Vector4 weight mask, and writes
 * the mask to a vector property on material b.
 */
using Godot;
using System.Dynamic;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class TextureChannelToVector4Transfer:CustomMaterialTransfer
	{
		[Export]
		public TextureChannelPropertyName from;

		[Export]
		public Vector4PropertyName to;

		public override void Transfer( Material a, Material b )
		{
			var channel = from.Get( a );

			// Any channel not matched below is written as an all-zero mask.
			var v = Vector4.Zero;

			if ( channel == BaseMaterial3D.TextureChannel.Alpha )
			{
				v = new Vector4( 0,0,0,1 );
			}
			else if ( channel == BaseMaterial3D.TextureChannel.Red )
			{
				v = new Vector4( 1,0,0,0 );
			}
			else if ( channel == BaseMaterial3D.TextureChannel.Green )
			{
				v = new Vector4( 0,1,0,0 );
			}
			else if ( channel == BaseMaterial3D.TextureChannel.Blue )
			{
				v = new Vector4( 0,0,1,0 );
			}
			else if ( channel == BaseMaterial3D.TextureChannel.Grayscale )
			{
				// Grayscale weights red, green and blue at one third each, so (1,1,1) averages to
				// 1, and alpha is ignored.
				v = new Vector4( 1F/3F,1F/3F,1F/3F,0 );
			}

			to.Set( b, v );

		}
	}
}
