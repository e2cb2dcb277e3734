/*
 * Builds icon pieces for a directional control: a background, an optional fixed label shared by
 * every icon, and, for gamepad axis or button icons, an arrow overlay pointing in the icon's
 * direction. Directions are angles in 90-degree steps, with right 0, down 90, left 180 and up 270,
 * matching the order of the four direction textures. When the texture for the exact angle is not
 * assigned, the first assigned texture is reused and rotated by the difference. A single arrow
 * texture can therefore cover all four directions.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Sensor.svg" )]
public partial class DirectionalInputIconDefinition:InputIconDefinition
{
    [Export] public Texture2D backgroundTexture;

    [ExportGroup("Directions")]
    [Export] public Texture2D directionRightTexture;
    [Export] public Texture2D directionDownTexture;
    [Export] public Texture2D directionLeftTexture;
    [Export] public Texture2D directionUpTexture;
    [Export] public float directionalOffset;

    [ExportGroup("Overlays")]
    [Export] public LocaleText label;
    [Export] public float fontSizeScale = 1;
    [Export] public bool isUpperCase = true;

    [Export] public Texture2D buttonPressTexture;
    /// <summary>
    /// Turns the position of value within values into an angle: positions 0 to 3 give 0, 90, 180
    /// and 270, while -1 is passed back unchanged as the no-direction result.
    /// </summary>
    static int GetAngle<T>( T value, params T[] values )
    {
        var index =  Arrays.IndexOf<T>( values, value );

        if ( index == -1 )
        {
            return index;
        }

        return index * 90;
    }

    /// <summary>
    /// The direction an icon points to, in the angles of GetAllTextures: right 0, down 90, left
    /// 180, up 270. Stick halves map by axis and sign (Y grows downward), D-pad buttons by their
    /// direction. Icons without a direction give -1.
    /// </summary>
    int GetAngleOfIcon( InputIcon icon )
    {
        if ( icon is GamePadButtonIcon buttonIcon )
        {
            return GetAngle( buttonIcon.button, JoyButton.DpadRight, JoyButton.DpadDown, JoyButton.DpadLeft, JoyButton.DpadUp );
        }

        if ( icon is GamePadAxisIcon axisIcon )
        {
            var isX = axisIcon.axis == JoyAxis.LeftX || axisIcon.axis == JoyAxis.RightX;
            var isY = axisIcon.axis == JoyAxis.LeftY || axisIcon.axis == JoyAxis.RightY;

            if ( ! isX && ! isY )
            {
                return -1;
            }

            // The tuple pairs "is horizontal" with the axis sign; LeftY Negative matches the
            // fourth entry, index 3, giving 270 (up), and RightX Positive matches the first,
            // giving 0 (right).
            return GetAngle( ( isX, axisIcon.type ),
                ( true, GamePadAxisType.Positive ), ( false, GamePadAxisType.Positive ),
                ( true, GamePadAxisType.Negative ), ( false, GamePadAxisType.Negative ) );
        }

        return -1;
    }

    public override List<IconElement> GetIconElementsForIcon( InputIcon icon )
    {
        var elements = new List<IconElement>();

        var bgElement = TextureIconElement.Create( backgroundTexture, 1 );
        elements.Add( bgElement );

        // Unlike the default definition, the label text is fixed here and its size does not depend
        // on the text's length.
        if ( label != null )
        {
            var locale = LabelIconElement.Create( label, fontSizeScale, isUpperCase );
            elements.Add( locale );
        }

        if ( icon is GamePadAxisIcon || icon is GamePadButtonIcon )
        {
            var axisIcon = icon as GamePadAxisIcon;
            var buttonIcon = icon as GamePadButtonIcon;

            var angle = axisIcon != null ? GetAngleOfIcon(axisIcon) : GetAngleOfIcon( buttonIcon );

            float rotation = 0;
            // rotation is filled in by GetDirectionTexture and stays 0 when the texture for the
            // exact direction is assigned.
            var directionTexture = GetDirectionTexture( angle, out rotation  );

            var overlayElement = TextureIconElement.Create( directionTexture );
            overlayElement.alignment = TextureIconOverlayAlignment.Left;
            overlayElement.rotation = rotation;

            elements.Add( overlayElement );
        }

        return elements;
    }
 
    /// <summary>
    /// The order must stay right, down, left, up, because GetDirectionTexture treats list index
    /// times 90 as each texture's angle.
    /// </summary>
    private List<Texture2D> GetAllTextures()
    {
        return new List<Texture2D>()
            { directionRightTexture, directionDownTexture, directionLeftTexture, directionUpTexture };
    }

    Texture2D GetDirectionTexture( int angle, out float rotation )
    {
        var allTexture = GetAllTextures();

        var matchingIndex = -1;

        rotation = 0;
        
        for ( var i = 0; i < allTexture.Count; ++i )
        {
            var texture = allTexture[ i ];

            if ( texture == null )
            {
                continue;
            }

            var currentAngle = i * 90;

            if ( currentAngle == angle )
            {
                return texture;
            }

            // Remembers the first assigned texture as the fallback for an angle whose own texture
            // is unset.
            if ( matchingIndex == -1 )
            {
                matchingIndex = i;
            }
        }

        // With no direction texture assigned at all, null is returned and rotation stays 0.
        if ( matchingIndex == -1 )
        {
            return null;
        }

        // Rotates the fallback from its own angle to the requested one: with only the down texture
        // set (index 1) and angle 0, rotation is 0 - 90 = -90.
        rotation = angle - matchingIndex * 90;
        return allTexture[ matchingIndex ];
    }
}
