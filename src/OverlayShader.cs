/*
 * Holds the static shader cache and the three uniform names of the overlay shader, which
 * OverlayMaterial uses. The opacity modulation strings match those in the outline shader classes.
 */
using Godot;

namespace Welnevio;

public class OverlayShader
{	
	public static readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/Overlay/Overlay.gdshader" );
	public static readonly ColorPropertyName albedo = ColorPropertyName.Create( "albedo" );
	public static readonly FloatPropertyName opacityModulationStrength = FloatPropertyName.Create( "opacityModulationStrength" );
	public static readonly FloatPropertyName opacityModulationDuration = FloatPropertyName.Create( "opacityModulationDuration" );
}
