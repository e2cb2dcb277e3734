using Godot;

namespace Welnevio;

/// <summary>
/// Gives one colour property its own transition settings. For ColorShaderProperty the shader
/// uniform name must match too.
/// </summary>
[Tool]
[GlobalClass]
public partial class UIColorTransition:Resource
{
    [Export] public UIStyleColorProperty property;
    [Export] public string shaderPropertyName = "";
    [Export] public TransitionSettings settings;

    public bool Matches( UIStyleColorProperty property, string shaderPropertyName )
    {
        if ( this.property != property )
        {
            return false;
        }

        return property != UIStyleColorProperty.ColorShaderProperty || this.shaderPropertyName == shaderPropertyName;
    }
}
