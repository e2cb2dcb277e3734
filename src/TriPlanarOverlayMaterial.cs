/*
 * Binds a material to the triplanar overlay shader. The constructor sets Shader from
 * TriPlanarOverlayShader's cache and wraps a colour, a blend sharpness float, three Vector3 UV
 * settings and an albedo texture. Two static presets refer to saved shield resources of this type.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class TriPlanarOverlayMaterial:CustomMaterial
{	
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> uvBlendSharpness;
	/// <summary>
	/// uvScale, uvOffset and uvMovement are Vector3 wrappers, matching the Vector3PropertyName
	/// objects they are built from.
	/// </summary>
	public readonly CustomMaterialProperty<Vector3> uvScale;
	public readonly CustomMaterialProperty<Vector3> uvOffset;
	public readonly CustomMaterialProperty<Vector3> uvMovement;
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	
	public TriPlanarOverlayMaterial()
	{
		Shader = TriPlanarOverlayShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, TriPlanarOverlayShader.albedo );
		uvBlendSharpness = new CustomMaterialProperty<float>( this, TriPlanarOverlayShader.uvBlendSharpness );
		uvScale = new CustomMaterialProperty<Vector3>( this, TriPlanarOverlayShader.uvScale );
		uvOffset = new CustomMaterialProperty<Vector3>( this, TriPlanarOverlayShader.uvOffset );
		uvMovement = new CustomMaterialProperty<Vector3>( this, TriPlanarOverlayShader.uvMovement );
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this, TriPlanarOverlayShader.textureAlbedo );
	}

	/// <summary>
	/// Each preset is its own static CachedResource from CustomMaterial.Cached, pointing at a
	/// different saved resource.
	/// </summary>
	public static readonly CachedResource<TriPlanarOverlayMaterial> BlueShield = CustomMaterial.Cached<TriPlanarOverlayMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/TriPlanarOverlay/TriPlanarOverlay BlueShield.tres" );
	public static readonly CachedResource<TriPlanarOverlayMaterial> WhiteShield = CustomMaterial.Cached<TriPlanarOverlayMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/TriPlanarOverlay/TriPlanarOverlay WhiteShield.tres" );
}
