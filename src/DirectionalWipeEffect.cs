/*
 * Sets up a directional wipe node at construction and, for each view, passes the angle, the fade
 * and a direction flag as shader constants.
 */
using System;
using Godot;

namespace Welnevio{
	[Tool]
	[GlobalClass]
	public partial class DirectionalWipeEffect:WipeCompositorEffect
	{
		[ExportGroup("Directional", "")]
		[Export(PropertyHint.Range, "0,360")] public float angle;
		[Export] public DirectionType directionType;
		[Export(PropertyHint.Range, "0,0.5")] public float fade = 0.1f;
		public enum DirectionType
		{
			Single,
			Double
		}
		public DirectionalWipeEffect()
		{
			InitializeWipe( new RG_DirectionalWipe(graph));
		}
		protected override void ForAllViews()
		{
			// Single maps to 0 and Double to 1 because the constants are numeric.
			SetWipeConstants( angle, fade, directionType == DirectionType.Single ? 0f : 1f );
		}
	}
}
