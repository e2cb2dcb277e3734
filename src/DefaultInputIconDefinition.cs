/*
 * Builds the list of drawable pieces for one input icon from a resource edited in the Godot
 * inspector. A background texture element comes first for every icon and carries this definition's
 * width scale and its four border values. Key, gamepad button and gamepad axis icons then receive
 * a text label, sized by the length of their localized text. Keys located on the left or right
 * side can also get a side indicator overlay. Icons of any other type end up with the background
 * alone.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg" )]
public partial class DefaultInputIconDefinition:InputIconDefinition
{
    [Export] public Texture2D backgroundTexture;

    [Export] public float widthScale = 1;

    [ExportGroup("Font")]
    [Export] public float fontSizeScale = 1;
    [Export] public float fontSizeCharacterMultiply = 0.9f;
    [Export] public bool fontIsUpperCase = true;
    [Export] public bool hasLabel = true;

    [ExportGroup("Borders")]
    [Export] public float borderLeft = 0;
    [Export] public float borderRight = 0;
    [Export] public float borderTop = 0;
    [Export] public float borderBottom = 0;

    /// <summary>
    /// True when the four exported borders add up to more than zero; TextureIconElement repeats the
    /// same sum test after SetBorders copies these values.
    /// </summary>
    public bool hasBorders => ( borderLeft + borderRight + borderTop + borderBottom ) > 0;

    [ExportGroup("Overlays")]
    [Export] public Texture2D leftIndicatorTexture;
    [Export] public Texture2D rightIndicatorTexture;

    public override List<IconElement> GetIconElementsForIcon( InputIcon icon )
    {
        var elements = new List<IconElement>();

        var bgElement = TextureIconElement.Create( backgroundTexture, widthScale );
        // Copies the four border values onto the background element, so the indicator overlay
        // added later keeps its borders at zero.
        bgElement.SetBorders( this );
        elements.Add( bgElement );
        
        var keyIcon = icon as KeyIcon;

        if ( keyIcon != null )
        {
            if ( hasLabel )
            {
                var locale = keyIcon.GetIconLocale();
                
                // Each character after the first shrinks the label by another factor: with scale 1
                // and multiply 0.9, a three-letter text such as "Tab" gets 0.9 squared, which is
                // 0.81.
                var fontSize = fontSizeScale * Mathf.Pow( fontSizeCharacterMultiply, locale.currentValue.Length - 1 );
        
                var keyLabelElement = LabelIconElement.Create( locale, fontSize, fontIsUpperCase );
                elements.Add( keyLabelElement );
            }

            if ( keyIcon.location != KeyLocation.Unspecified )
            {
                // Only Left and Right pick a texture; any other location yields null, so no
                // indicator is added, and an unassigned texture likewise suppresses the overlay.
                var locationTexture =
                    ( keyIcon.location == KeyLocation.Left ? leftIndicatorTexture :
                    ( keyIcon.location == KeyLocation.Right ? rightIndicatorTexture : null ) );

                if ( locationTexture != null )
                {
                    // The indicator shares the background's width scale and is aligned to the side
                    // its location names.
                    var indicatorElement = TextureIconElement.Create( locationTexture, widthScale );
                    indicatorElement.alignment = ( keyIcon.location == KeyLocation.Left ? TextureIconOverlayAlignment.Left :
                    ( keyIcon.location == KeyLocation.Right ? TextureIconOverlayAlignment.Right :
                    TextureIconOverlayAlignment.Unspecified ) );
                    
                    elements.Add(indicatorElement);
                }
            }
        }

        
        var buttonIcon = icon as GamePadButtonIcon;

        // Same label sizing rule as for keys; button and axis icons never get a location
        // indicator.
        if ( buttonIcon != null && hasLabel )
        {
            var locale = buttonIcon.GetIconLocale();
            var fontSize = fontSizeScale * Mathf.Pow( fontSizeCharacterMultiply, locale.currentValue.Length - 1 );

            var keyLabelElement = LabelIconElement.Create( locale, fontSize, fontIsUpperCase );
            elements.Add( keyLabelElement );
        }

        var axisIcon = icon as GamePadAxisIcon;

        if ( axisIcon != null && hasLabel )
        {
            var locale = axisIcon.GetIconLocale();
            var fontSize = fontSizeScale * Mathf.Pow( fontSizeCharacterMultiply, locale.currentValue.Length - 1 );

            var keyLabelElement = LabelIconElement.Create( locale, fontSize, fontIsUpperCase );
            elements.Add( keyLabelElement );
        }

        return elements;
    }
}
