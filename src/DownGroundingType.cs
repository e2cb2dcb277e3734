/*
 * Reports grounded when a downward ray from the body, raised by upOffset, hits within downLength;
 * the caller's collision list is handed to the ray cast.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass][Icon( "res://addons/welnevio_action_library/Icons/CCGroundReset.svg")]
public partial class DownGroundingType:GroundingType
{
    [Export] public float downLength = 0.3f;
    [Export] public float upOffset;

    protected override bool _IsGrounded( Grounding grounding, List<CollisionData> collisionData )
    {
        // With upOffset 0.1 and downLength 0.3, the ray runs from 0.1 above the origin to 0.2
        // below it.
        var from = grounding.body.GlobalPosition + upOffset * Vector3.Up;
        var to = from + Vector3.Down * downLength;

        if( PhysicsRayCast.GetAll( collisionData, grounding.body, from, to ) == 0 )
        {
            return false;
        }

        return true;
    }
}
