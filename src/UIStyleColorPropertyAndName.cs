namespace Welnevio;

/// <summary>
/// Names a colour property of a style container; shader colours are also told apart by
/// their uniform name.
/// </summary>
public class UIStyleColorPropertyAndName
{
    public UIStyleColorProperty property;
    public string shaderPropertyName;

    public static UIStyleColorPropertyAndName Create( UIStyleColorProperty property, string shaderPropertyName )
    {
        return new UIStyleColorPropertyAndName(){ property = property, shaderPropertyName = shaderPropertyName };
    }

    public bool Matches( UIStyleColorProperty property, string shaderPropertyName )
    {
        if ( this.property != property )
        {
            return false;
        }

        return property != UIStyleColorProperty.ColorShaderProperty || this.shaderPropertyName == shaderPropertyName;
    }
}
