using Godot;

namespace Welnevio.Reallusion;

/// <summary>
/// Which Character Creator shader a material uses; Pbr stands for plain PBR materials and shaders
/// without a dedicated material.
/// </summary>
[Tool]
[GlobalClass]
public partial class CCMaterialType:Resource
{
	public enum CCShaderType
	{
		Pbr,
		RLHair,
		RLHead,
		RLSkin
	}

	[Export] public CCShaderType shaderType = CCShaderType.Pbr;
}
