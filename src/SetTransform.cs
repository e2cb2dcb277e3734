/*
 * Copies the configured position, rotation and scale onto a target node when triggered. Each part
 * is chosen on its own: Ignore skips it, and the others pick local or global space, while scale
 * offers only local. A missing target makes the trigger do nothing.
 */
using System;
using Godot;

namespace Welnevio;

[GlobalClass]
[Tool]
public partial class SetTransform:Action
{
  public enum IgnoreGlobalLocal
  {
    Ignore, Global, Local
  }

  public enum IgnoreLocal
  {
    Ignore, Local
  }

  [Export]
  public Node3D target;
  
  [ExportGroup("Position")]

  [Export]
  public IgnoreGlobalLocal positionMode;

  [Export]
  public Vector3 position = Vector3.Zero;

  [ExportGroup("Rotation")]

  [Export]
  public IgnoreGlobalLocal rotationMode;

  [Export]
  public Vector3 rotation = Vector3.Zero;

  [ExportGroup("Scale")]

  [Export]
  public IgnoreLocal scaleMode;

  [Export]
  public Vector3 scale = Vector3.One;



  protected override void _OnTrigger()
  {
    if( target == null )
      return;

    // The second argument is true only for Global, so Local applies the value in local space.
    if ( positionMode != IgnoreGlobalLocal.Ignore )
    {
      target.SetLocalOrGlobalPosition( position, positionMode == IgnoreGlobalLocal.Global);
    }

    if ( rotationMode != IgnoreGlobalLocal.Ignore )
    {
      target.SetLocalOrGlobalRotation( rotation, rotationMode == IgnoreGlobalLocal.Global);
    }

    if ( scaleMode != IgnoreLocal.Ignore )
    {
      target.Scale = scale;
    }
  }
}
