/*
 * Plays a timed flash on 3D geometry. On trigger it builds an overlay material from a FlashEffect
 * resource and attaches a deep copy to each GeometryInstance3D among the targets. It can also add
 * an omni light under the first one. A timeline span's update callback then drives alpha, light
 * energy and light color from a sampled curve. Retriggering cancels the running flash first, and
 * at span end or on CancelAction the light is deleted and overlays removed, relying on _materials
 * matching allTargets index for index.
 */
using System;
using System.Collections.Generic;
using Godot;
using Godot.Bridge;


namespace Welnevio
{
  [Tool]
  [GlobalClass]
  [Icon("res://addons/welnevio_action_library/Icons/Flash.svg")]
  public partial class Flash:SequenceAction
  {
    [Export]
    public FlashEffect flashEffect;
  
    private Node3D[] _targets = System.Array.Empty<Node3D>();
    
    [Export]
    public Node3D[] targets
    {
      get => _targets;
      // Clearing the cache makes allTargets rebuild from the new array on its next read.
      set 
      {       
        _targets = value;
        _allTargets = null;
      }
    }


    [Export]
    public bool includeChildren = false;
    private bool refresh = false;

    private Node3D[] _allTargets;
    /// <summary>
    /// Cached list of the targets, plus their descendants when includeChildren is set, narrowed to
    /// GeometryInstance3D; a null cache means it must be rebuilt.
    /// </summary>
    public Node3D[] allTargets 
    { 
      get 
      {
        if( _allTargets != null )
          return _allTargets;

        if( includeChildren )  
          _allTargets = Nodes.GetAnyChildren<Node3D>( _targets ).ToArray();                  
        else  
          _allTargets = _targets;
          

        // _allTargets is already non-null here, so reading allTargets returns the unfiltered array
        // instead of recursing again.
        _allTargets = Lists.From( allTargets )
                                  .Filter( t => t is GeometryInstance3D ).ToArray();
        
        return _allTargets;
      }
    }

    private int animationID = -1;
    private int actionID = -1;

    public override string[] _GetConfigurationWarnings()
    {
      var warnings = new List<string>();

      if( flashEffect == null )
        warnings.Add( HierarchyName.Of( this, " ▸ " )+":No flash effect assigned" );

      // The index goes into the warning so the editor shows which slot is empty.
      for( int i = 0; i < targets.Length; i++ )
      {
        if( targets[ i ] == null )
          warnings.Add( HierarchyName.Of( this, " ▸ " )+":A null target is assigned in the targets array at index " + i); 

      }

      return warnings.ToArray();
    }

    Vector3 randomization;
    List<Material> _materials;
    OmniLight3D light;

    /*
    The light is full on from 5% to 95%, and then linearly ramped up or down
    phase - float from 0 to 1
    */
    Color ComputeLightColor( Color color, float phase )
    {
      // Fade-in over the first 5%: at phase 0.02 the color is scaled by where 0.02 falls between 0
      // and 0.05.
      if( phase < 0.05f )
      {
        float p = MathX.NormalizeClamped( phase, 0, 0.05f );
        color *= p;
      }
      else
      if( phase > 0.95f )
      {
        // The bounds are passed as 1 then 0.95, so this ramp runs opposite to the fade-in and
        // darkens the color toward phase 1.
        float p = MathX.NormalizeClamped( phase, 1, 0.95f );
        color *= p;
      }
        
      return color;
    }

    protected override void _OnTrigger()
    {  
      // Retriggering tears down the running flash's light and overlays first; that span's later
      // callbacks are dropped by the id check in the update callback.
      if( actionID != -1 )
        CancelAction( actionID);

      actionID = DispatchStart();

      // Seeding from networkSeed makes the randomized curve, and so the duration, repeat for the
      // same seed.
      var lcg = LCG.WithSeed( networkSeed );

      var curve = flashEffect.flashCurve;

      Color color = flashEffect.color.GetHDRColor();

      TimeLine timeline = TimeLineManager.Ensure( flashEffect.timeline );

      
      randomization = curve.Randomize( lcg ); 

      var duration = curve.GetRandomizedDuration( randomization );

      var originalColor = color;

      // The configured alpha becomes the peak: materials start at alpha 0 and each update sets
      // alpha to sample times initialAlpha, e.g. 0.5 × 0.8 = 0.4.
      var initialAlpha = originalColor.A;

      originalColor.A = 0;      
      
      Material material = null;

      
      if( flashEffect.lightMode != FlashEffect.FlashLightMode.No_Light )
      {      
        // For any mode other than No_Light the light is parented to the first filtered target; it
        // starts with zero energy and brightens in the update callback.
        light = Nodes.CreateChild<OmniLight3D>( allTargets[ 0 ] );    

        
        light.LightColor = ComputeLightColor( color, 0 );
        

        light.LightEnergy = 0;
        light.OmniRange = flashEffect.lightRange;
        light.ShadowEnabled = flashEffect.lightHasShadows;
      }


      if( flashEffect.materialMode == FlashEffect.MaterialMode.Flat_Standard3D )
      {
        var testMaterial = new StandardMaterial3D();    
        testMaterial.AlbedoColor = originalColor;   
        testMaterial.ShadingMode = BaseMaterial3D.ShadingModeEnum.Unshaded;
        testMaterial.Transparency = BaseMaterial3D.TransparencyEnum.Alpha;

        material = testMaterial;     
      }
      else
      if( FlashEffect.MaterialMode.Fresnel_FresnelOverlay == flashEffect.materialMode )
      {
        var fresnelMaterial = new FresnelOverlayMaterial();  
        fresnelMaterial.albedo.Set( originalColor );      
        
        material = fresnelMaterial;
      }
      else
      if( FlashEffect.MaterialMode.Scan_ScanGradient == flashEffect.materialMode )
      {
        var scanMaterial = ScanGradientMaterial.White.Get();        
        scanMaterial.albedo.Set( originalColor );        
      
        material = scanMaterial;      
      }
      else
      if( FlashEffect.MaterialMode.Shield_TriPlanarOverlay == flashEffect.materialMode )
      {
        var shieldMaterial = TriPlanarOverlayMaterial.WhiteShield.Get();
        shieldMaterial.albedo.Set( originalColor );
        
        material = shieldMaterial;
      }
      else
      {
        // The color is written to the shared custom material, so every duplicate made below starts
        // with it.
        material = flashEffect.customMaterial;
        flashEffect.customFlashColorProperty.Set( material, originalColor ); 
      }

      

      _materials = new();

      // In the editor the cache is dropped so changes to targets or includeChildren made since the
      // last read are picked up.
      if( Engine.IsEditorHint() )
        _allTargets = null;

      allTargets.ForEach( t => 
      {
        // Each target gets its own deep copy, keeping _materials aligned with allTargets by index,
        // which RemoveMaterials depends on.
        var mat = material.Duplicate( true ) as Material;
        _materials.Add( mat );
        Materials.AddOverlay( t, mat ) ;
      });



      var positions = timeline.position;


      animationID = TimeLineManager.ScheduleSpanIn( timeline, 0, duration, 
                                (span, type) =>
                                {                                  
                                  // Spans from an earlier trigger may still call back; only the
                                  // most recently scheduled span id passes.
                                  if( animationID != span.id )
                                    return;

                                    
                                  var phase = span.phase; // 0 - 1
                                  var sample = curve.Sample( phase, 0, 0, 0 );
                                  
                                  
                                  var phaseColor = originalColor;
                                      phaseColor.A = sample * initialAlpha;


                                  if( light != null )
                                  {
                                    // Energy follows the curve sample scaled, e.g. sample 0.5 with
                                    // scale 2 gives energy 1.
                                    light.LightEnergy = sample * flashEffect.lightFlashCurveScale;                                      
                                    light.LightColor = ComputeLightColor( color, phase );
                                  }

                                  _materials.ForEach( m => 
                                  {
                                    if( flashEffect.materialMode == FlashEffect.MaterialMode.Flat_Standard3D )
                                    {
                                      (m as StandardMaterial3D).AlbedoColor = phaseColor;
                                    }
                                    else
                                    if( FlashEffect.MaterialMode.Fresnel_FresnelOverlay == flashEffect.materialMode )
                                    {                                      
                                      (m as FresnelOverlayMaterial).albedo.Set( phaseColor );
                                    }
                                    else
                                    if( FlashEffect.MaterialMode.Scan_ScanGradient == flashEffect.materialMode )
                                    {
                                      var scan = m as ScanGradientMaterial;
                                      scan.albedo.Set( phaseColor );
                                      // The scan offset sweeps from 0 to 3 over the span, e.g. 1.5
                                      // at phase 0.5.
                                      scan.offset.Set( phase * 3 );
                                    }
                                    else
                                    if( FlashEffect.MaterialMode.Shield_TriPlanarOverlay == flashEffect.materialMode )
                                    {
                                      (m as TriPlanarOverlayMaterial).albedo.Set( phaseColor );
                                    }
                                    else
                                    if( FlashEffect.MaterialMode.Custom_Material == flashEffect.materialMode )
                                    {         
                                      var shader = m as ShaderMaterial;
                                      flashEffect.customFlashColorProperty.Set( shader, phaseColor ); 
                                    }

                                  });


                                  // On the final update the light is darkened, then the light and
                                  // overlays are removed and the end is reported.
                                  if( type == TimeLineSpanUpdateType.End )
                                  {
                                    if( light != null )
                                    {
                                      light.LightEnergy = 0;
                                      light.LightColor = new Color( 0,0,0,0);
                                    }

                                    CancelAction( actionID );
                                    DispatchEnd( actionID );
                                  }
                                }, this )
                               .id;      
    }





    /// <summary>
    /// The id is not consulted; whatever light and overlays are current get torn down.
    /// </summary>
    public override void CancelAction(int id)
    {    
      if( light != null )
      {
        Nodes.RemoveAndDelete( light );
        light = null;
      }

      RemoveMaterials();
    }

    private void RemoveMaterials()
    {
      // Removal pairs overlays with targets by index, so it is skipped when the cached target list
      // no longer matches the materials in length.
      if( _materials == null || allTargets == null || _materials.Count != allTargets.Length )
        return;

      for( int i = 0; i < allTargets.Length; i++ )
        Materials.RemoveOverlay( allTargets[ i ], _materials[ i ] );

      _materials.Clear(); 

     
    }
  }
}
