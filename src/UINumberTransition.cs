using Godot;

namespace Welnevio;

/// <summary>
/// Gives one number property its own transition settings. For FloatShaderProperty the shader
/// uniform name must match too.
/// </summary>
[Tool]
[GlobalClass]
public partial class UINumberTransition:Resource
{
    [Export] public UIStyleNumberProperty property;
    [Export] public string shaderPropertyName = "";
    [Export] public TransitionSettings settings;

    public bool Matches( UIStyleNumberProperty property, string shaderPropertyName )
    {
        if ( this.property != property )
        {
            return false;
        }

        return property != UIStyleNumberProperty.FloatShaderProperty || this.shaderPropertyName == shaderPropertyName;
    }
}
