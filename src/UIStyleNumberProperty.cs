namespace Welnevio;

/// <summary>
/// The number properties a UI style can hold. FloatShaderProperty is a shader number, named
/// separately by its uniform.
/// </summary>
public enum UIStyleNumberProperty
{
    Left,
    Right,
    Top,
    Bottom,

    Width,
    Height,

    Margin,
    MarginLeft,
    MarginRight,
    MarginTop,
    MarginBottom,

    HorizontalAlignment,
    VerticalAlignment,
    VerticalPlacement,
    ElementSpacing,
    LineSpacing,

    FontSize,
    FontOutlineSize,
    FontShadowSize,
    FontShadowOffsetX,
    FontShadowOffsetY,

    PivotX,
    PivotY,
    Rotation,
    Scale,
    ScaleX,
    ScaleY,

    FloatShaderProperty,
    BorderWeight
}
