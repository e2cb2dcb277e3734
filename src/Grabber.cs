/*
 * Lets a button press pick up the Grabbable beside whatever the pointer is aiming at. A press
 * starts a grab and schedules a per-tick timeline callback, and a release ends it, each firing its
 * action. Each tick moves the grab target toward grabOffset through the two smoothers.
 */
using Godot;

namespace Welnevio;

[ Tool, GlobalClass, Icon( "res://addons/welnevio_action_library/Icons/Grabber.svg" ) ]
public partial class Grabber:Node3D,SensorInputHandler
{
    [ Export ] public Sensor button;
    [ Export ] public Pointer pointer;
    [ Export ] public Action onGrab;
    [ Export ] public Action onRelease;
    [ Export ] public TimeLine timeLine;
    [ Export ] public Node3D grabOffset;
    [ Export ] public bool disablePointableDuringGrab = true;
    [ Export ] public Smoothing positionSmoothing;
    [ Export ] public Smoothing rotationSmoothing;


    [ ExportGroup("Read Only")]

    [ Export ] public Grabbable grabbable;

    /// <summary>
    /// Non-null only while a grab is active, so _OnSensor treats it as the grab state, and the
    /// scheduled lambda compares against it so a callback from an earlier grab does nothing.
    /// </summary>
    TimeLineCallback _callback = null;
    public override void _Ready()
    {
        Nodes.LogInfo( this, "Register" );
        SensorManager.Register( this, button );
    }
    public override void _ExitTree()
    {
        SensorManager.Unregister( this, button );
    }

    public void _OnSensor( SensorEvent se )
    {
        // If StartGrabbing finds nothing to grab it leaves _callback null, so the next press
        // simply tries again.
        if( se.isDown && _callback == null )
        {
            StartGrabbing();
            return;
        }
        if( se.isUp && _callback != null )
        {
            ReleaseGrabbing();
        }
    }
    void StartGrabbing()
    {
        var pointable = pointer.pointable;

        if( pointable == null )
        {
            return;
        }

        // Searching the pointable's parent's direct children lets the Grabbable sit beside the
        // pointed node.
        grabbable = Nodes.Find<Grabbable>( pointable.GetParent(), NodePathLocatorType.DirectChildren );
        
        if( grabbable == null )
        {
            return;
        }

        grabbable.SetGrabber( this );

        _callback = TimeLineManager.ScheduleCallback( timeLine, ( cb ) => 
        {
            if( cb != _callback )
            {
                return;
            }

            // Seeding each smoother with the target's actual pose makes Apply move from where the
            // object really is.
            positionSmoothing.SetCurrent( grabbable.grabTarget.GlobalPosition );
            rotationSmoothing.SetCurrent( grabbable.grabTarget.GlobalQuaternion() );

            UpdateGrabbable();
        });
        
        
        Action.Trigger( onGrab );
    }

    void ReleaseGrabbing()
    {
        if( grabbable != null )
        {
            grabbable.SetGrabber( null );
            grabbable = null;
        }

        // Marking it done stops the timeline from calling it again.
        _callback.done = true;
        _callback = null;
        Action.Trigger( onRelease );
    }

    void UpdateGrabbable()
    {
        grabbable.grabTarget.GlobalPosition = Smoothing.Apply( positionSmoothing, grabOffset.GlobalPosition, TimeLineManager.Ensure( timeLine ).delta );
        grabbable.grabTarget.SetGlobalQuaternion( Smoothing.Apply( rotationSmoothing, grabOffset.GlobalQuaternion(), TimeLineManager.Ensure( timeLine ).delta ) );
        // Zeroing the velocities keeps physics from adding motion on top of the set pose.
        grabbable.rigidBody3D.LinearVelocity = Godot.Vector3.Zero;
        grabbable.rigidBody3D.AngularVelocity = Godot.Vector3.Zero;
    }
}
