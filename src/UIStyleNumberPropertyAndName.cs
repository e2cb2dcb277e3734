namespace Welnevio;

/// <summary>
/// Names a number property of a style container; shader numbers are also told apart by
/// their uniform name.
/// </summary>
public class UIStyleNumberPropertyAndName
{
    public UIStyleNumberProperty property;
    public string shaderPropertyName;

    public static UIStyleNumberPropertyAndName Create( UIStyleNumberProperty property, string shaderPropertyName )
    {
        return new UIStyleNumberPropertyAndName(){ property = property, shaderPropertyName = shaderPropertyName };
    }

    public bool Matches( UIStyleNumberProperty property, string shaderPropertyName )
    {
        if ( this.property != property )
        {
            return false;
        }

        return property != UIStyleNumberProperty.FloatShaderProperty || this.shaderPropertyName == shaderPropertyName;
    }
}
