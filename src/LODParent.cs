using Godot;

namespace Welnevio
{
	/// <summary>
	/// Shows one of its lods at a time by the distance of the active camera: lods[0] up to
	/// firstLevelDistance, then each next level up to twice the distance of the level before;
	/// the last level stays beyond.
	/// </summary>
	[Tool]
	[GlobalClass]
	public partial class LODParent:Node3D
	{
		[Export]
		public Node3D[] lods = new Node3D[ 0 ];

		[Export]
		public float firstLevelDistance = 100;

		public override void _Process( double delta )
		{
			var camera = GetViewport().GetCamera3D();

			if ( camera == null || lods == null || lods.Length == 0 )
			{
				return;
			}

			var distance = ( camera.GlobalPosition - GlobalPosition ).Length();
			var level = 0;

			for ( var levelDistance = firstLevelDistance; distance > levelDistance && level < lods.Length - 1; levelDistance *= 2 )
			{
				level++;
			}

			for ( int i = 0; i < lods.Length; i++ )
			{
				if ( lods[ i ] != null )
				{
					lods[ i ].Visible = i == level;
				}
			}
		}
	}
}
