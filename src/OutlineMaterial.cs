/*
 * Binds a material to the outline shader. The constructor sets Shader from OutlineShader's cache
 * and wraps the colour plus seven float uniforms in typed properties on this instance. Two static
 * presets reference saved resources of this type, so shared outline looks can be reached without
 * building a new material.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class OutlineMaterial:CustomMaterial
{	
	/// <summary>
	/// These fields mirror OutlineShader member for member, and each gets its wrapper in the
	/// constructor. Readonly fields can only be set there, so a missing assignment would leave that
	/// field null.
	/// </summary>
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> size;
	public readonly CustomMaterialProperty<float> sizeCloseScale;
	public readonly CustomMaterialProperty<float> sizeFarScale;
	public readonly CustomMaterialProperty<float> closeDistance;
	public readonly CustomMaterialProperty<float> farDistance;
	public readonly CustomMaterialProperty<float> opacityModulationStrength;
	public readonly CustomMaterialProperty<float> opacityModulationDuration;
	
	public OutlineMaterial()
	{
		Shader = OutlineShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, OutlineShader.albedo );
		size = new CustomMaterialProperty<float>( this, OutlineShader.size );
		sizeCloseScale = new CustomMaterialProperty<float>( this, OutlineShader.sizeCloseScale );
		sizeFarScale = new CustomMaterialProperty<float>( this, OutlineShader.sizeFarScale );
		closeDistance = new CustomMaterialProperty<float>( this, OutlineShader.closeDistance );
		farDistance = new CustomMaterialProperty<float>( this, OutlineShader.farDistance );
		opacityModulationStrength = new CustomMaterialProperty<float>( this, OutlineShader.opacityModulationStrength );
		opacityModulationDuration = new CustomMaterialProperty<float>( this, OutlineShader.opacityModulationDuration );
	}

	/// <summary>
	/// Both presets go through CustomMaterial.Cached with a path to a saved resource, and each
	/// static field holds its own CachedResource.
	/// </summary>
	public static readonly CachedResource<OutlineMaterial> BoldYellow = CustomMaterial.Cached<OutlineMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/Outline/Outline Bold Yellow.tres" );
	public static readonly CachedResource<OutlineMaterial> ThinWhite = CustomMaterial.Cached<OutlineMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/Outline/Outline Thin White.tres" );
}
