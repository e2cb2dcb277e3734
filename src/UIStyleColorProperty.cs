namespace Welnevio;

/// <summary>
/// The colour properties a UI style can hold. ColorShaderProperty is a shader colour, named
/// separately by its uniform.
/// </summary>
public enum UIStyleColorProperty
{
    FontColor,
    FontOutlineColor,
    FontShadowColor,
    ModulationColor,
    SelfModulationColor,
    ColorShaderProperty
}
