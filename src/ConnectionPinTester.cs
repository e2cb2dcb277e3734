/*
 * An editor-tool node that lines up one ConnectionPin with another, on demand or every frame. Each
 * frame _Process calls Connect3, which does nothing unless update or updateAlways is set. When it
 * runs, it clears update and hands toParent, toPin and fromPin to ConnectionPin.Connect. Connect2
 * and Connect compute the needed rotation by hand from the pins' global quaternions. They store
 * the intermediate quaternions in the exported Vector4 fields so the values show up in the
 * inspector.
 */
using Godot;

namespace Welnevio;


[Tool][GlobalClass]
public partial class ConnectionPinTester:Node3D
{   
  [Export]public ConnectionPin fromPin;
  [Export]public Node3D toParent;
  [Export]public ConnectionPin toPin;
  
  /// <summary>
  /// update fires a single pass and is cleared afterwards, while updateAlways makes a pass run on
  /// every frame.
  /// </summary>
  [Export]public bool update;
  [Export]public bool updateAlways;

  [Export]public Vector3 eulerRotation;


  [Export]public bool diff_reverse;
  [Export]public bool mult_reverse;


    /// <summary>
    /// These fields hold quaternions converted through Math3D.AsVector4 so they can be read in the
    /// inspector.
    /// </summary>
    [Export]
    public Vector4 targetPin;
    [Export]
    public Vector4 currentPin;
        [Export]
    public Vector4 needed;
        [Export]
    public Vector4 oldApplying;
        [Export]
    public Vector4 applyingTargetApplied;
        [Export]
    public Vector4 pinApplyied;

    public override void _Process( double delta )
    {
      Connect3();
    }


  [Export]public Node3D applyingTarget;
  [Export]public Node3D forwardTarget;

  [Export]public Vector3 customRotationEulers;

  [Export]public bool rotateBefore;

  private void Connect3()
  {
    if ( !update && ! updateAlways )
    {
      return;
    }

    // Only update is cleared here, so a set updateAlways still triggers the next frame.
    update = false;

    ConnectionPin.Connect( toParent, toPin, fromPin );  
  }

  private void Connect2()
  {
    if ( !update && ! updateAlways )
    {
      return;
    }

    update = false;

    var fromTransform =  fromPin.GlobalQuaternion();
    var toTransform = toPin.GlobalQuaternion();

    var oldRotation = applyingTarget.GlobalQuaternion();

    // diff_reverse swaps the operand order of the difference, which generally gives a different
    // rotation.
    var applying = 
      diff_reverse ? 
      Math3D.GetQuaternionDifference( toTransform, oldRotation ) :
      Math3D.GetQuaternionDifference( oldRotation, toTransform );
    
    var top = fromPin.GlobalUp();

    // Degrees are converted to radians, so an entry of 90 becomes 90 / 180 * π = π/2.
    var custom = Quaternion.FromEuler( customRotationEulers / 180f * Mathf.Pi );

    var forwardDirection = fromPin.GlobalForward();

    // forwardTarget is moved by the pin's forward vector, so it marks the direction applyingTarget
    // is turned towards.
    forwardTarget.GlobalPosition = applyingTarget.GlobalPosition + forwardDirection;

    var rotation = custom * applying;

    targetPin = Math3D.AsVector4( fromTransform );
    currentPin = Math3D.AsVector4( toTransform );
    needed = Math3D.AsVector4( applying );
    oldApplying = Math3D.AsVector4( oldRotation );
    // -Vector4.One marks these two fields as not computed in this path.
    applyingTargetApplied = -Vector4.One;
    pinApplyied = -Vector4.One;
    
    applyingTarget.LookTowards( forwardDirection, top, rotation );

    // The offset is measured after the rotation and then applied to applyingTarget to close the
    // gap between the two pins.
    var diff = fromPin.GlobalPosition - toPin.GlobalPosition;

    applyingTarget.GlobalTranslate( diff );    
  }


  private void Connect()
  {
    if ( !update && ! updateAlways )
    {
      return;
    }

    update = false;

    var rotation = eulerRotation / 180f * Mathf.Pi;
  
    var fromTransform =  fromPin.GlobalQuaternion();
    var toTransform = toPin.GlobalQuaternion();

    var applying = 
      diff_reverse ? 
      Math3D.GetQuaternionDifference( toTransform, fromTransform ) :
      Math3D.GetQuaternionDifference( fromTransform, toTransform );

    var oldRotation = applyingTarget.GlobalQuaternion();

    // Quaternion products are not commutative, so mult_reverse selects between two different
    // compositions.
    var applyingTargetRotation = mult_reverse ? 
        applying * toTransform :
        oldRotation * applying;

    var pinApplying = ( mult_reverse ? applying * toTransform : toTransform * applying );

    RJLog.Log( 
      "Target:", fromTransform, "\n",
      "Current:", toTransform, "\n",
      "Needed:", applying, "\n",
      "OldRotation:", oldRotation, "\n",
      "Applied:", applyingTargetRotation, "\n",
      "Pin:", pinApplying
    );

    targetPin = Math3D.AsVector4( fromTransform );
    currentPin = Math3D.AsVector4( toTransform );
    needed = Math3D.AsVector4( applying );
    oldApplying = Math3D.AsVector4( oldRotation );
    applyingTargetApplied = Math3D.AsVector4( applyingTargetRotation );
    pinApplyied = Math3D.AsVector4( pinApplying );


    applyingTarget.SetGlobalQuaternion( applyingTargetRotation );
  }

}
