/*
 * On trigger, copies the configured impact force, aims it away from nearby colliding nodes,
 * flattens it to horizontal and adds the copy to the target.
 */
namespace Welnevio;
using Godot;
using System;

[Tool,GlobalClass,Icon("res://addons/welnevio_action_library/Icons/CCGravity.svg")]

public partial class AddImpactForce :Action
{
    [Export]
    public ImpactForce impactForce;

    [Export]
    public ImpactForces target;

    [Export]
    public OnCollision collisionDirectionSource;

    protected override void _OnTrigger()
    {
        this.LogInfo(TimeLine.osTime);

        if ( target == null || impactForce == null )
        {
            return;
        }

        var nodes3D = Lists.FilterType<Godot.Node, Godot.Node3D>( collisionDirectionSource.GetNodesInside() );
        // Duplicating keeps the exported resource's own direction unchanged from one trigger to
        // the next.
        var clone = impactForce.Duplicate() as ImpactForce;

        if ( nodes3D.Count == 0 )
        {
            clone.direction = target.controller.body.GlobalForward() * -1;
        }
        else
        {
            var averageP = Math3D.ComputeAverage( Lists.Map( nodes3D, n => n.GlobalPosition ) );

            // Points from the nodes' average position toward the body, so the push moves it away
            // from them.
            clone.direction = (target.controller.body as Node3D).GlobalPosition - averageP; 
        }

        // Zeroes the Y component; for example, (2,3,-1) becomes (2,0,-1).
        clone.direction *= new Vector3(1,0,1);

        this.LogInfo(clone.direction);

        target.AddImpactForce( clone );
    }

}
