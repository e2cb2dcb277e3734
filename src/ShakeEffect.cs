/*
 * Holds the settings for one shake that Shake reads. Shake calls GetShakeChangeFPSRandomized to
 * space its keyframes and GetShakeData to fill each keyframe with random offsets scaled by the
 * amount curve.
 */
#pragma warning disable CS0108

using Godot;
using Welnevio;

namespace Welnevio;

[Tool][GlobalClass]
public partial class ShakeEffect:Resource
{

  [Export] public AnimationCurve shakeAmountCurve;
  [Export] public AnimationCurve shakeChangeFPSCurve;
  [Export] public AnimationCurve shakeChangeFPSRandomCurve;

  [Export] public TimeLine timeline;
  
  [Export]
  public bool smooth = true;
    
  /// <summary>
  /// Read by Shake only when smooth is set.
  /// </summary>
  [Export(PropertyHint.Range, "0,1")]
  public float smoothingStrength;
  
  [Export]
  public Vector3 positionShake = Vector3.Zero;

  [Export]
  public bool globalPosition = true;

  /// <summary>
  /// Nothing in these two files reads this.
  /// </summary>
  [Export]
  public bool repeatAndFlipFirstPosition = true;

  [Export]
  public Vector3 rotationShake = Vector3.Zero;

  [Export]
  public bool globalRotation = true;

  [Export]
  public Vector3 scaleShake = Vector3.Zero;

  [Export]
  public bool scaleShakeIsRelative = true;

  /// <summary>
  /// Gives the keyframe rate per second at the given time: the FPS curve sample, or 60 with no
  /// curve, plus a polar random value of the random curve's sample, or 0 with no curve.
  /// </summary>
  public float GetShakeChangeFPSRandomized( float time, RandomEngine random = null)
  {
    random = RandomEngine.CreateIfNull( random );
    
    var shakePerSeconds = shakeChangeFPSCurve == null ? 60 : shakeChangeFPSCurve.Sample( time );
    var shakePerSecondsRundomCurve = shakeChangeFPSRandomCurve == null ? 0 : shakeChangeFPSRandomCurve.Sample( time );

    return shakePerSeconds + random.Polar( shakePerSecondsRundomCurve );
  }

  public TransformData GetShakeData( float time, Vector3 curveRandomization, RandomEngine random = null)
  {
    random = RandomEngine.CreateIfNull( random );

    // Unlike the FPS curves, this curve has no null fallback.
    var amount = shakeAmountCurve.Sample( time, curveRandomization );

    var data = new TransformData();

    // Each axis is drawn independently between minus and plus its shake size and then scaled by
    // the amount; rotation stays in degrees.
    data.position = random.IndividualBetween(-positionShake, positionShake ) * amount;
    data.rotation = random.IndividualBetween(-rotationShake, rotationShake ) * amount;
    data.scale = random.IndividualBetween( -scaleShake, scaleShake) * amount;

    return data;
  }

}
