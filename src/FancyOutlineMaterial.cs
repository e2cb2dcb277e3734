/*
 * Defines a material type bound to the fancy outline shader. Its constructor takes the shared
 * shader from FancyOutlineShader and wraps each of that class's uniform names in a typed property
 * tied to this instance. As a result, every uniform is reachable through a typed field instead of
 * a name string. A static cached preset refers to a saved resource of the same type.
 */
using Godot;

namespace Welnevio;

[Tool]
public partial class FancyOutlineMaterial:CustomMaterial
{	
	/// <summary>
	/// Each readonly field is created once in the constructor and pairs this material with the
	/// same-named member of FancyOutlineShader. The generic argument agrees with that member's
	/// kind: Color for the ColorPropertyName and float for each FloatPropertyName.
	/// </summary>
	public readonly CustomMaterialProperty<Color> albedo;
	public readonly CustomMaterialProperty<float> size;
	public readonly CustomMaterialProperty<float> sizeCloseScale;
	public readonly CustomMaterialProperty<float> sizeFarScale;
	public readonly CustomMaterialProperty<float> closeDistance;
	public readonly CustomMaterialProperty<float> farDistance;
	public readonly CustomMaterialProperty<float> opacityModulationStrength;
	public readonly CustomMaterialProperty<float> opacityModulationDuration;
	public readonly CustomMaterialProperty<float> scanLineAmount;
	public readonly CustomMaterialProperty<float> scanLineDivisions;
	public readonly CustomMaterialProperty<float> scanLineSpeed;
	
	public FancyOutlineMaterial()
	{
		// The shader comes from a static cache shared by every FancyOutlineMaterial and is
		// assigned before any property wrapper is built.
		Shader = FancyOutlineShader.shader.Get();
		albedo = new CustomMaterialProperty<Color>( this, FancyOutlineShader.albedo );
		size = new CustomMaterialProperty<float>( this, FancyOutlineShader.size );
		sizeCloseScale = new CustomMaterialProperty<float>( this, FancyOutlineShader.sizeCloseScale );
		sizeFarScale = new CustomMaterialProperty<float>( this, FancyOutlineShader.sizeFarScale );
		closeDistance = new CustomMaterialProperty<float>( this, FancyOutlineShader.closeDistance );
		farDistance = new CustomMaterialProperty<float>( this, FancyOutlineShader.farDistance );
		opacityModulationStrength = new CustomMaterialProperty<float>( this, FancyOutlineShader.opacityModulationStrength );
		opacityModulationDuration = new CustomMaterialProperty<float>( this, FancyOutlineShader.opacityModulationDuration );
		scanLineAmount = new CustomMaterialProperty<float>( this, FancyOutlineShader.scanLineAmount );
		scanLineDivisions = new CustomMaterialProperty<float>( this, FancyOutlineShader.scanLineDivisions );
		scanLineSpeed = new CustomMaterialProperty<float>( this, FancyOutlineShader.scanLineSpeed );
	}
	
	/// <summary>
	/// A preset material loaded through CustomMaterial.Cached from a saved resource of this type.
	/// Because the field is static, this one CachedResource is shared by all code that reads it.
	/// </summary>
	public static readonly CachedResource<FancyOutlineMaterial> ScanWhite500Ms20x = CustomMaterial.Cached<FancyOutlineMaterial>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Effects/FancyOutline/FancyOutline Scan White 500ms 20x.tres" ); 
}
