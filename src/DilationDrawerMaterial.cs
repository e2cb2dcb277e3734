using Godot;

namespace Welnevio;

/// <summary>
/// Draws a texture unshaded and gives its transparent pixels the colour of the nearest pixel
/// within maxRadius pixels whose alpha is above alphaTreshold, so filtering at cut-out edges
/// doesn't bleed the background in. Alpha thresholds are in 0..255.
/// </summary>
[Tool]
[GlobalClass]
public partial class DilationDrawerMaterial:CustomMaterial
{
	public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
	public readonly CustomMaterialProperty<Vector2> resolution;
	public readonly CustomMaterialProperty<float> maxRadius;
	public readonly CustomMaterialProperty<float> alphaTreshold;
	public readonly CustomMaterialProperty<float> assignedColorAlphaMinimum;
	public readonly CustomMaterialProperty<float> genericAlphaOffset;
	public readonly CustomMaterialProperty<float> amount;

	public DilationDrawerMaterial()
	{
		Shader = DilationDrawerShader.shader.Get();
		textureAlbedo = new CustomMaterialProperty<Texture2D>( this, DilationDrawerShader.textureAlbedo );
		resolution = new CustomMaterialProperty<Vector2>( this, DilationDrawerShader.resolution );
		maxRadius = new CustomMaterialProperty<float>( this, DilationDrawerShader.maxRadius );
		alphaTreshold = new CustomMaterialProperty<float>( this, DilationDrawerShader.alphaTreshold );
		assignedColorAlphaMinimum = new CustomMaterialProperty<float>( this, DilationDrawerShader.assignedColorAlphaMinimum );
		genericAlphaOffset = new CustomMaterialProperty<float>( this, DilationDrawerShader.genericAlphaOffset );
		amount = new CustomMaterialProperty<float>( this, DilationDrawerShader.amount );
	}
}
