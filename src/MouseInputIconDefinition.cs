/*
 * Maps a mouse-button input icon to a single texture element, picked from seven exported textures:
 * three buttons and four wheel directions. GetIconElementsForIcon returns null for any icon that
 * isn't a mouse icon. For a mouse icon it returns one element: either the texture or a
 * missing-icon placeholder. HasIconFor calls it and accepts only a single element that isn't the
 * placeholder.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class MouseInputIconDefinition : InputIconDefinition
{
  [Export]
  public Texture2D leftButtonTexture;

  [Export]
  public Texture2D middleButtonTexture;

  [Export]
  public Texture2D rightButtonTexture;

  [Export]
  public Texture2D wheelUpTexture;

  [Export]
  public Texture2D wheelDownTexture;

  [Export]
  public Texture2D wheelLeftTexture;

  [Export]
  public Texture2D wheelRightTexture;

  public override List<IconElement> GetIconElementsForIcon( InputIcon icon )
  {
    MouseInputIcon mii = icon as MouseInputIcon;

    if ( mii == null )
    {
      return null;
    }

    List<IconElement> elements = new List<IconElement>();

    var bt = mii.button;

    Texture2D texture = null;

    if ( bt == MouseButton.Left )
    {
      texture = leftButtonTexture;
    }
    else if ( bt == MouseButton.Middle )
    {
      texture = middleButtonTexture;
    }
    else if ( bt == MouseButton.Right )
    {
      texture = rightButtonTexture;
    }
    else if ( bt == MouseButton.WheelUp )
    {
      texture = wheelUpTexture;
    }
    else if ( bt == MouseButton.WheelDown )
    {
      texture = wheelDownTexture;
    }
    else if ( bt == MouseButton.WheelLeft )
    {
      texture = wheelLeftTexture;
    }
    else if ( bt == MouseButton.WheelRight )
    {
      texture = wheelRightTexture;
    }

    // A button with no texture assigned, and any button outside the seven checked above, both
    // leave texture null and get the placeholder.
    if ( texture == null )
    {
      elements.Add( new MissingIconElement() );
    }
    else
    {
      elements.Add( TextureIconElement.Create( texture, 1.0f, TextureIconOverlayAlignment.None ) );
    }
    return elements;
  }

  public override bool HasIconFor( InputIcon icon )
  {
    if ( !( icon is MouseInputIcon ) )
    {
      return false;
    }

    var elements = GetIconElementsForIcon( icon );

    // The null check also covers subclasses that override GetIconElementsForIcon and return null.
    return ( elements != null && elements.Count == 1 && !( elements[ 0 ] is MissingIconElement ) );
  }
}
