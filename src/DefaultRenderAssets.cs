/*
 * Editor-usable Godot resource storing an exported string prefix and three noise sampler
 * properties, which the inspector groups under Noise.
 */
using Godot;


namespace Welnevio
{
	[Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/RenderingManager.svg" )]
	public partial class DefaultRenderAssets:Resource
	{
		[Export] public string prefix = "RJ_";
		[ExportGroup("Noise")]
		[Export] public Sampler2DProperty noise;
		[Export] public Sampler2DProperty perlin;
		[Export] public Sampler2DProperty voronoi;

		
	}
}
