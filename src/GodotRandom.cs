using Godot;

namespace Welnevio
{
	/// <summary>
	/// The engine's global random number generator (GD.Randf) as a RandomEngine.
	/// </summary>
	public class GodotRandom : RandomEngine
	{
		static GodotRandom _instance;

		public static GodotRandom Get()
		{
			if ( _instance == null )
			{
				_instance = new GodotRandom();
			}

			return _instance;
		}

		public override float Next()
		{
			// GD.Randf includes 1, which Next excludes.
			var value = GD.Randf();
			return value >= 1f ? 0f : value;
		}
	}
}
