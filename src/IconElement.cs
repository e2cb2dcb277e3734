/*
 * Plain data classes describe the pieces of an input icon: textures with scale, borders, rotation
 * and alignment, and localized labels with font settings. Definitions create them through the
 * static Create helpers and set the remaining fields afterwards.
 */
using Godot;

namespace Welnevio;

public class IconElement
{}

public class MissingIconElement:IconElement
{}

/// <summary>
/// Unless Create or the caller changes them, fields start at widthScale 1, rotation 0, zero borders
/// and alignment None.
/// </summary>
public class TextureIconElement:IconElement
{
    public Texture2D texture;
    public float widthScale = 1;
    public float borderLeft;
    public float borderRight;
    public float borderTop;
    public float borderBottom;

    public float rotation = 0;

    public TextureIconOverlayAlignment alignment;

    public static TextureIconElement Create
    (
        Texture2D texture,
        float widthScale = 1,
        TextureIconOverlayAlignment alignment = TextureIconOverlayAlignment.None
    )
    {
        return new TextureIconElement()
        {
            texture = texture,
            widthScale = widthScale,
            alignment = alignment
        };
    }

    public void SetBorders( DefaultInputIconDefinition definition )
    {
        borderLeft = definition.borderLeft;
        borderRight = definition.borderRight;
        borderTop = definition.borderTop;
        borderBottom = definition.borderBottom;
    }

    /// <summary>
    /// Same sum test as the definition's hasBorders; all four borders at zero give false.
    /// </summary>
    public bool hasBorders => (borderLeft + borderRight + borderTop + borderBottom) > 0 ;
}

public class LabelIconElement:IconElement
{
    public LocalizedString locale;
    public float fontScale = 1;
    public bool fontIsUpperCase = true;

    public static LabelIconElement Create
    (
       LocalizedString locale,
       float fontScale = 1,
       bool upperCase = true
    )
    {
        return new LabelIconElement()
        {
            locale = locale,
            fontScale = fontScale,
            fontIsUpperCase = upperCase
        };
    }
}
