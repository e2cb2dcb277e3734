/*
 * Randomly offsets, rotates and scales each scatter point using Perlin noise sampled at the
 * point's incoming position, so the same position always gets the same change. Each point gets
 * three noise seeds (translation, rotation, scale), built from the point's original position, a
 * per-channel offset and the scatterer's own offset from ScattererOwnPosition. Each seed is then
 * multiplied by the shared noiseScale and that channel's own noise scale. The list passed in is
 * the list returned.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class RandomizeTransform:Scatterer
  {
    /// <summary>
    /// noiseScale multiplies every channel's own noise scale, so noiseScale 2 with
    /// positionNoiseScale 0.5 samples position noise at an effective scale of 1.
    /// </summary>
    [ExportGroup("All")]
    [Export] public float noiseScale = 1;
    
    [Export] public ScattererOwnPositionMode ownPositionMode = ScattererOwnPositionMode.IGNORE;

    [ExportGroup("Position")]
    [Export] public Vector3 positionOffset = Vector3.Zero;
    [Export] public float positionOffsetScale = 1;
    [Export] public float positionNoiseScale = 1;
    [Export] public Vector3 positionNoiseOffset = Vector3.Zero;
    /// <summary>
    /// staticOffset is added to every point unchanged, with no noise applied.
    /// </summary>
    [Export] public Vector3 staticOffset = Vector3.Zero;
    

    [ExportGroup("Rotation")]
    [Export] public Vector3 rotationOffset = Vector3.Zero;
    [Export] public float rotationOffsetScale = 1;
    [Export] public float rotationNoiseScale = 1;
    [Export] public Vector3 rotationNoiseOffset = Vector3.Zero;
    

    

    [ExportGroup("Scale")]
    [Export] public float uniformScaleMultiplyMin = 1;
    [Export] public float uniformScaleMultiplyMax = 1;

    [Export] public Vector3 componentScaleMinMultiply = Vector3.One;
    [Export] public Vector3 componentScaleMaxMultiply = Vector3.One;

    [Export] public float scaleNoiseScale = 1;
    [Export] public Vector3 scaleNoiseOffset = Vector3.Zero;
    

    protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
    {
      var returnValue = points;
      // Computed once, outside the loop, and added to all three seeds.
      var ownOffset = ScattererOwnPosition.ComputeOffset( ownPositionMode, this );

      points.ForEach( p =>
      {
        // The position is captured before it is modified, so rotation and scale noise do not
        // depend on the translation applied below.
        var originalPosition = p.position;

        var translationNoiseSeed = (originalPosition + positionNoiseOffset + ownOffset) * ( noiseScale * positionNoiseScale );
        var rotationNoiseSeed = (originalPosition + rotationNoiseOffset + ownOffset) * ( noiseScale * rotationNoiseScale );
        var scaleNoiseSeed = (originalPosition + scaleNoiseOffset + ownOffset) * ( noiseScale * scaleNoiseScale );

        var offsetNoise = Noise.PerlinPolar3( translationNoiseSeed );
        var rotationNoise = Noise.PerlinPolar3( rotationNoiseSeed );
        // The fixed shift makes uniform scale noise differ from the component scale noise, which
        // samples the same seed unshifted.
        var uniformScaleNoise= Noise.Perlin( scaleNoiseSeed + new Vector3( 100002, -10002, 1000 ) );  
        var componentScaleNoise= Noise.Perlin3( scaleNoiseSeed );
        
        
        p.position += positionOffset * offsetNoise * positionOffsetScale + staticOffset;
        // rotationOffset is in degrees and is scaled per axis by the noise, e.g. (0,90,0) with a Y
        // noise of 0.5 gives 45 degrees about Y.
        p.rotation *= Quaternion.FromEuler(rotationOffset * Mathf.DegToRad(1) * rotationNoise * rotationOffsetScale);

        p.scale *= Math3D.LerpComponents( componentScaleMinMultiply,componentScaleMaxMultiply, componentScaleNoise );
        
        // With min 0.5, max 1.5 and a noise value of 0.5, Lerp gives 1.0, leaving the scale
        // unchanged.
        p.scale *= Mathf.Lerp( uniformScaleMultiplyMin,uniformScaleMultiplyMax, uniformScaleNoise ); 

        
      }); 

      return returnValue;
    }
  }
}
