using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// Node3D helpers. Forward is Godot's forward, the node's -Z axis. Rotations given as Vector3 are
  /// Euler angles in degrees, as typed in the inspector.
  /// </summary>
  public static class Node3DExtensions
  {
    public static Quaternion GlobalQuaternion( this Node3D node )
    {
      return node.GlobalBasis.GetRotationQuaternion();
    }

    /// <summary>
    /// Sets the global rotation and keeps the node's global scale.
    /// </summary>
    public static void SetGlobalQuaternion( this Node3D node, Quaternion q )
    {
      var scale = node.GlobalBasis.Scale;
      node.GlobalBasis = new Basis( q.Normalized() ) * Basis.FromScale( scale );
    }

    public static Vector3 GlobalForward( this Node3D node )
    {
      return -node.GlobalBasis.Z.Normalized();
    }

    public static Vector3 GlobalUp( this Node3D node )
    {
      return node.GlobalBasis.Y.Normalized();
    }

    /// <summary>
    /// Turns the node so its forward points along forward with its up towards up, then applies
    /// rotation on top of that (in the node's own frame).
    /// </summary>
    public static void LookTowards( this Node3D node, Vector3 forward, Vector3 up, Quaternion rotation )
    {
      var look = Basis.LookingAt( forward, up ).GetRotationQuaternion();
      SetGlobalQuaternion( node, look * rotation );
    }

    public static float DistanceTo( this Node3D node, Vector3 p )
    {
      return node.GlobalPosition.DistanceTo( p );
    }

    public static void SetLocalOrGlobalPosition( this Node3D node, Vector3 position, bool global )
    {
      if ( global )
      {
        node.GlobalPosition = position;
      }
      else
      {
        node.Position = position;
      }
    }

    public static void SetLocalOrGlobalRotation( this Node3D node, Vector3 rotation, bool global )
    {
      if ( global )
      {
        node.GlobalRotationDegrees = rotation;
      }
      else
      {
        node.RotationDegrees = rotation;
      }
    }

    public static void SetLocalX( this Node3D node, float x )
    {
      var p = node.Position;
      p.X = x;
      node.Position = p;
    }

    public static void SetLocalY( this Node3D node, float y )
    {
      var p = node.Position;
      p.Y = y;
      node.Position = p;
    }

    public static void SetLocalZ( this Node3D node, float z )
    {
      var p = node.Position;
      p.Z = z;
      node.Position = p;
    }

    /// <summary>
    /// An offset in the node's local axes, as a global vector (rotation and scale, no translation).
    /// </summary>
    public static Vector3 GetGlobalOffset( Node3D node, Vector3 offset )
    {
      return node.GlobalBasis * offset;
    }

    /// <summary>
    /// The rotation from a to b: a * GetDifference( a, b ) == b.
    /// </summary>
    public static Quaternion GetDifference( this Quaternion a, Quaternion b )
    {
      return a.Inverse() * b;
    }

    /// <summary>
    /// Moves the node to the center of its children. The center is that of the children's
    /// visual bounds when useBounds is set (their positions when there are none), else the
    /// average of the direct Node3D children's positions. With keepChildrenInPlace the children
    /// stay where they are in the world.
    /// </summary>
    public static void CenterOnChildren( Node3D node, bool useBounds, bool keepChildrenInPlace )
    {
      var center = node.GlobalPosition;

      if ( useBounds && GetChildrenBounds( node, out var bounds ) )
      {
        center = bounds.GetCenter();
      }
      else if ( ! GetAverageChildPosition( node, out center ) )
      {
        return;
      }

      MovePivot( node, center, keepChildrenInPlace );
    }

    /// <summary>
    /// Moves the node down (or up) to the bottom of its children's visual bounds, keeping its X
    /// and Z. With keepChildrenInPlace the children stay where they are in the world.
    /// </summary>
    public static void FloorPivot( Node3D node, bool keepChildrenInPlace )
    {
      if ( ! GetChildrenBounds( node, out var bounds ) )
      {
        return;
      }

      var pivot = node.GlobalPosition;
      pivot.Y = bounds.Position.Y;

      MovePivot( node, pivot, keepChildrenInPlace );
    }

    static void MovePivot( Node3D node, Vector3 globalPosition, bool keepChildrenInPlace )
    {
      var children = new List<Node3D>();
      var transforms = new List<Transform3D>();

      if ( keepChildrenInPlace )
      {
        Nodes.ForEachDirectChild<Node3D>( node, 
          c => 
          { 
            children.Add( c ); 
            transforms.Add( c.GlobalTransform ); 
          } 
        );
      }

      node.GlobalPosition = globalPosition;

      for ( int i = 0; i < children.Count; i++ )
      {
        children[ i ].GlobalTransform = transforms[ i ];
      }
    }

    static bool GetAverageChildPosition( Node3D node, out Vector3 average )
    {
      var sum = Vector3.Zero;
      var count = 0;

      Nodes.ForEachDirectChild<Node3D>( node, 
        c => 
        { 
          sum += c.GlobalPosition; 
          count++; 
        } 
      );

      average = count == 0 ? node.GlobalPosition : sum / count;

      return count > 0;
    }

    /// <summary>
    /// The global bounds of all visual instances below the node (the node itself not included).
    /// </summary>
    static bool GetChildrenBounds( Node3D node, out Aabb bounds )
    {
      var found = false;
      var merged = new Aabb();

      Nodes.ForEach<VisualInstance3D>( node, 
        v =>
        {
          if ( v == node )
          {
            return;
          }

          var box = v.GlobalTransform * v.GetAabb();
          merged = found ? merged.Merge( box ) : box;
          found = true;
        }
      );

      bounds = merged;

      return found;
    }
  }
}
