/*
 * Casts a ray from the node's global position along its global forward direction and collects up
 * to maxHits objects it passes through, not only the first. Each physics query excludes the
 * objects already hit, so the next query finds the next object further along. Hits accepted by
 * IsSelected fill a reused list, and _noCollisions counts the valid entries. Update runs from
 * either _Process or _PhysicsProcess, as chosen by updateMode. It fires beforeProcess, casts and
 * sorts, tracks the entry in slot 0, then fires afterProcess.
 */
using Godot;

namespace Welnevio
{
  using System.Collections.Generic;

  [Tool]
  [GlobalClass]
  public partial class MultiRayCaster:Caster
  {
    [Export]
    public float rayLength = 10;

    [Export]
    public int maxHits = 3;

    public enum UpdateMode
    {
      Process,
      Physics_Process,
    }

    [Export]
    public UpdateMode updateMode = UpdateMode.Physics_Process;

    /// <summary>
    /// Both engine callbacks exist, but only the one matching updateMode calls Update, so each
    /// frame is processed once.
    /// </summary>
    public override void _PhysicsProcess( double delta )
    {
      if( UpdateMode.Physics_Process != updateMode )
      {
        return;
      }

      Update( delta );
    }


    public override void _Process( double delta )
    {
      if( UpdateMode.Process != updateMode )
      {
        return;
      }

      Update( delta );
    }
    
    [Export]
    public Vector3 to;
    
    [Export]
    public Action beforeProcess;

    [Export]
    public Action afterProcess;

    [ExportGroup("Debugging")]
    [Export]
    public Node collider;

    [Export]
    public bool printColliderNames;

    /// <summary>
    /// In the editor this does nothing unless runInEditor is set.
    /// </summary>
    private void Update( double delta )
    {
      if( Engine.IsEditorHint() && !runInEditor )
      {
        return;
      }

      Action.Trigger( beforeProcess );

      ResolveCollisions();

      SortCollisions();

      // Slot 0 after sorting is the tracked collider; with no valid hits it becomes null.
      Node newCollider = NumColliders() == 0 ? null : GetCollider( 0 );

      // Logging happens only when the collider changes, not on every update.
      if( newCollider != collider )
      {
        collider = newCollider;

        if( printColliderNames )
        {
          Nodes.LogInfo( this, "New Collider:", HierarchyName.Of( collider, " ▸ " ) );
        }     
      }

      Action.Trigger( afterProcess );
    }


    PhysicsRayQueryParameters3D rayParameters = new PhysicsRayQueryParameters3D();

    [Export]
    public bool runInEditor;


    /// <summary>
    /// Grows the list on demand and reuses CollisionData objects across updates; for example,
    /// asking for index 2 on an empty list adds three entries.
    /// </summary>
    CollisionData GetCollisionData( int i )
    {
      while( _collisions.Count <= i )
      {
        _collisions.Add( new CollisionData() );
      }

      return _collisions[ i ];
    }

    private void ResolveCollisions()
    {
      PhysicsDirectSpaceState3D state = GetWorld3D().DirectSpaceState;

      Godot.Collections.Array<Rid> exclude = new Godot.Collections.Array<Rid>();

      Vector3 pos = GlobalPosition;
      // Normalizing keeps the ray at rayLength even when the node is scaled.
      Vector3 endPos = pos + this.GlobalForward().Normalized() * rayLength;

      to = endPos;

      rayParameters.From = pos;
      rayParameters.To = endPos;

      // Only the first _noCollisions slots are valid this update; older entries past that count
      // are stale.
      _noCollisions = 0;

      // Hits rejected by IsSelected are still excluded and still use up one of the maxHits
      // queries, but their slot is overwritten by the next query.
      for( var i = 0; i < maxHits; i ++ )
      {
        rayParameters.Exclude = exclude;
        var collisionData = GetCollisionData( _noCollisions );
        collisionData.Get( rayParameters, state );

        // Casting stops at the first query with no hit, or with a hit further than rayLength from
        // this node.
        if( !collisionData.hasCollision ||
             this.DistanceTo( collisionData.position ) > rayLength )
        {
          return;
        }

        exclude.Add( collisionData.rid );

        if( IsSelected( collisionData ) )
        {
          _noCollisions ++;
        }
      }
    }
  }
}
