/*
 * Maps sequences of input icons onto single combined textures, each shown with an optional text
 * label. ResolveIcons and GetIconFor scan the combined entries against the icon list starting at
 * an offset. ResolveIcons reports how many list entries the matching entry covers.
 * GetIconElementsForIcon and HasIconFor accept only a CombinedIcon and match its icons from offset
 * zero.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class CombinedIconsDefinition :
InputIconDefinition
{
    [Export] public CombinedInputIconsTexture[] combined = [];

    public override int ResolveIcons(int offset, List<InputIcon> icons)
    {
        // A result of -1 tells the caller that nothing matched at this offset.
        var result = GetIconFor( offset, icons );
        if( result == null)
        {            
            return -1;
        }
        // A match covers exactly as many list entries as the entry has icons, so a two-icon entry
        // matched at offset 3 consumes positions 3 and 4.
        return result.icons.Length;
    }

    public CombinedInputIconsTexture GetIconFor(int offset, List<InputIcon> icons)
    {
        // The first matching entry in array order wins, so more specific combinations must be
        // listed before looser ones.
        for( int i = 0; i < combined.Length; i++ )
        {
            if( combined[i].IsIcon( offset, icons) )
            {
                return combined[i];
            }
        }
        return null;
    }

    public override List<IconElement> GetIconElementsForIcon( InputIcon icon )
    {
        var combinedIcon = icon as CombinedIcon;
        if( combinedIcon == null )
        {
            return null;
        }
        
        var icons = combinedIcon.icons;
        var combinedIconsTexture = GetIconFor( 0, Lists.From<InputIcon>( icons) );
        
        if (combinedIconsTexture == null)
        {
            return null;
        }

        var iconElements = new List<IconElement>();
        // The texture element always comes first, and the label is overlaid after it only when a
        // label is set.
        iconElements.Add( TextureIconElement.Create( combinedIconsTexture.texture, combinedIconsTexture.widthScale, TextureIconOverlayAlignment.None ) );
        if (combinedIconsTexture.label != null)
        {
            var labelElement = LabelIconElement.Create( combinedIconsTexture.label, combinedIconsTexture.fontSizeScale, combinedIconsTexture.isUpperCase );
            iconElements.Add( labelElement );
        }

        return iconElements;
    }

    public override bool HasIconFor( InputIcon icon )
    {
        var combinedIcon = icon as CombinedIcon;
        if( combinedIcon == null )
        {
            return false;
        }
        return GetIconFor( 0, Lists.From< InputIcon >( combinedIcon.icons) ) != null;
    }
}
