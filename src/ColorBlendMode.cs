using Godot;

namespace Welnevio
{
	public static class ColorBlendMode
	{
		/// <summary>
		/// Combines a with b in the given mode; Multiply multiplies every channel.
		/// </summary>
		public static Color Blend( ColorBlendModeType mode, Color a, Color b )
		{
			switch ( mode )
			{
				case ColorBlendModeType.Multiply: return a * b;
			}

			return a;
		}
	}
}
