using Godot;

namespace Welnevio
{
	/// <summary>
	/// A node whose visibility its LOD level rule decides every frame; without a rule it keeps
	/// its visibility.
	/// </summary>
	[Tool]
	[GlobalClass]
	public partial class LODNode:Node3D
	{
		[Export]
		public LODLevelVisibilityRule visibilityRule;

		public override void _Process( double delta )
		{
			if ( visibilityRule == null )
			{
				return;
			}

			Visible = visibilityRule.Evaluate( this );
		}
	}
}
