/*
 * Gives each UIImage its own nine-patch material and writes the combined pixel offsets into that
 * material's borders. Materials are kept per image in a dictionary, filled by _Assign and emptied
 * by _Clear, and _ApplyChange reads from it. Every offset setter dispatches onChange.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/UIImage.svg" )]
public partial class NinePatchUIImageType:UIImageType
{
  /// <summary>
  /// Groups the exported offset properties below under one inspector heading.
  /// </summary>
  [ExportGroup("Nine Patch Pixel Offsets", "")]
  float _horizontalPixelOffset = 0.0f;
  float _leftPixelOffset = 0.0f;
  float _rightPixelOffset = 0.0f;
  float _verticalPixelOffset = 0.0f;
  float _topPixelOffset = 0.0f;
  float _bottomPixelOffset = 0.0f;

  /// <summary>
  /// Every set dispatches onChange, even when the value is unchanged.
  /// </summary>
  [Export] public float horizontalPixelOffset
  {
    get => _horizontalPixelOffset;
    set
    {
      _horizontalPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  [Export] public float leftPixelOffset
  {
    get => _leftPixelOffset;
    set
    {
      _leftPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  [Export] public float rightPixelOffset
  {
    get => _rightPixelOffset;
    set
    {
      _rightPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  [Export] public float verticalPixelOffset
  {
    get => _verticalPixelOffset;
    set
    {
      _verticalPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  [Export] public float topPixelOffset
  {
    get => _topPixelOffset;
    set
    {
      _topPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  [Export] public float bottomPixelOffset
  {
    get => _bottomPixelOffset;
    set
    {
      _bottomPixelOffset = value;
      onChange.DispatchEvent( null );
    }
  }

  /// <summary>
  /// Holds one material per assigned image; entries are added in _Assign and removed in _Clear.
  /// </summary>
  Dictionary<UIImage, UINinePatchMaterial> _materials = new Dictionary<UIImage, UINinePatchMaterial>();

  protected override void _Assign( UIImage image )
  {
    // Assigning the same image twice keeps its existing material, so border values already set on
    // it are not lost; it is attached again, as the image drops its material before each assign.
    if ( _materials.ContainsKey( image ) )
    {
      image.Material = _materials[ image ];
      return;
    }

    _materials[ image ] = new UINinePatchMaterial();
    image.Material = _materials[ image ];
  }

  protected override void _Clear( UIImage image )
  {
    // Detaches the material only if the image still holds the one made here, so a material set
    // elsewhere is left alone.
    if ( image != null && _materials.ContainsKey( image ) && image.Material == _materials[ image ] )
    {
      image.Material = null;
    }

    _materials.Remove( image );
  }

  protected override void _ApplyChange( UIImage image )
  {
    // The image must have been assigned first, or the dictionary lookup throws.
    var material = _materials[ image ];

    // Components run left, right, top, bottom. For example, horizontal 4 with left 2 and right 0
    // gives 6 and 4, and vertical 3 with top 1 and bottom 0 gives 4 and 3.
    var offset = new Vector4(
        horizontalPixelOffset + leftPixelOffset,
        horizontalPixelOffset + rightPixelOffset,
        verticalPixelOffset + topPixelOffset,
        verticalPixelOffset + bottomPixelOffset );

    material.borders.Set( offset );
  }
}
