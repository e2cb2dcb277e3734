/*
 * Drives highlight effects on 3D nodes. For a set of targets it builds an outline pass, an overlay
 * pass or both, and attaches a deep copy to each target. It then tweens color and opacity
 * modulation in over a timeline span, and later out again, after which it removes the overlays.
 * Animations live in the per-instance _active list, keyed by the entries of the targets array. A
 * static dictionary records which effect owns each node, so CancelHighlight can clear it from
 * anywhere. Each tween callback checks the animation's tweenID, so a newly scheduled span silences
 * older ones, and the stored phase lets a reversed transition continue from the current fade
 * level.
 */
using System.Linq;
using System.Collections.Generic;
using Godot;
using Welnevio;


namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class HighlightEffect:Resource
  {
    public enum OutlineMaterialMode
    {
      Flat_Outline,
      Scanner_FancyOutline,
      Custom_Material
    };

    public enum OverlayMaterialMode
    {
      Flat_Overlay,
      Custom_Material
    };

    /// <summary>
    /// Shared by every HighlightEffect instance: a later StartHighlight from another effect
    /// overwrites a node's entry, and ClearHighlight only removes entries that still point at its
    /// own instance.
    /// </summary>
    protected static Dictionary<
      Node3D,
      HighlightEffect
    >
    highlighted = [];

    [Export] public TimeLine timeline;

    [ExportGroup("Transition")]
    [Export] public float inDuration;
    /// <summary>
    /// Sampled with the remapped phase while fading in; if null, the phase is used unshaped.
    /// </summary>
    [Export] public Curve inCurve = MathX.Curve( 0.0f, 1, 0, 1, 0, 1 );
    [Export] public float outDuration;
    [Export] public Curve outCurve = MathX.Curve( 0.0f, 1, 0, 1, 0, 1 );

    [ExportGroup("Color")]
    [Export] public HDRColor color;
    [Export (PropertyHint.Range, "0,1")] public float opacityModulationStrength = 0.5f;
    [Export (PropertyHint.Range, "0,10")] public float opacityModulationDuration = 0.5f;
    /// <summary>
    /// Blends modulation strength between constant (0) and scaled by the curved phase (1); with
    /// strength 0.5 and mPhase 0.4, a value of 1 gives 0.2 and a value of 0.5 gives 0.35.
    /// </summary>
    [Export (PropertyHint.Range, "0,1")] public float opacityModulationTransition = 1.0f;


    [ExportGroup("Outline")]
    [Export] public OutlineMaterialMode outlineMaterialMode = OutlineMaterialMode.Flat_Outline;
    [Export] public Material outlineCustomMaterial;
    [Export] public ColorPropertyName outlineCustomColorProperty;

    [ExportGroup("Overlay")]
    [Export (PropertyHint.Range, "0,1")] public float overlayOpacity = 0.02f;
    [Export] public OverlayMaterialMode overlayMaterialMode = OverlayMaterialMode.Flat_Overlay;
    [Export] public Material overlayCustomMaterial;
    [Export] public ColorPropertyName overlayCustomColorProperty;

    /// <summary>
    /// One HighlightAnimation per distinct target set; its materials list is filled in target
    /// order, so materials[i] belongs to targets[i], which ClearHighlight relies on.
    /// </summary>
    List<HighlightAnimation> _active = [];

    public void Highlight( HighlightActionType type, Node3D[] targets )
    {
      if( type == HighlightActionType.Start )
      {
        StartHighlight( targets );
      }
      else if( HighlightActionType.End == type )
      {
        EndHighlight( targets );
      }
    }

    /// <summary>
    /// Removing the animation from _active also makes any pending tween callback for it return
    /// early.
    /// </summary>
    void ClearHighlight( HighlightAnimation animation )
    {
      for( int i = 0; i < animation.targets.Length; i++ )
      {
        Materials.RemoveOverlay( animation.targets[ i ], animation.materials[ i ], true );
      }      

      _active.Remove( animation );

      animation.targets.ForEach( 
        t =>
        {
          if( highlighted.ContainsKey( t ) && highlighted[ t ] == this )
          {
            highlighted.Remove( t );
          }
        }
      );
    }

    /// <summary>
    /// Cancels each node on its own, so an animation shared by several of these nodes is found
    /// through the first and is already gone for the rest.
    /// </summary>
    public static void CancelHighlight( Node3D[] targets )
    {
      RJLog.Log( "CancelHighlight", HierarchyName.Of( targets, " ▸ " ) );
      targets.ForEach(
        t =>
        {
          CancelHighlight( t );
        }
      );
    }

    /// <summary>
    /// Clears every animation of the owning effect whose targets include this node, which also
    /// removes the overlays from that animation's other targets.
    /// </summary>
    public static void CancelHighlight( Node3D node )
    {
      RJLog.Log( "CancelHighlight", HierarchyName.Of( node, " ▸ " ) );

      if( !highlighted.ContainsKey( node ) )
      {
        RJLog.Log( "Not highlighted", node );
        return;
      }

      var h = highlighted[ node ];
      if( h == null )
      {
        RJLog.Log( "Not highlighted", node );
        return;
      }

      var rj = h._active;
      // The matches are collected before clearing because ClearHighlight removes items from this
      // same list.
      var removing = rj.Filter( a => a.targets.Contains( node ) );

      int numRemoved = 0;

      removing.ForEach(
        r =>
        {
          RJLog.Log( "Removing animation", r );
          h.ClearHighlight( r );
          numRemoved++;
        }
      );

      RJLog.Log( "Removed animations", numRemoved );
      rj.RemoveRange( removing );
    }

    /// <summary>
    /// Reuses an existing animation for an entry-equal target set, so restarting during a fade-out
    /// reverses from the current phase without adding materials again.
    /// </summary>
    void StartHighlight( Node3D[] targets )
    {
      if( targets == null )
      {
        return;
      }

      var animation = _active.Find( a => Arrays.AreEntriesEqual( a.targets, targets ) ) as HighlightAnimation;
      

      targets.ForEach(
        t =>
        {
          if( t == null )
          {
            return;
          }

          // Null targets are skipped here only; the material loop below still runs for them.
          highlighted[ t ] = this;
        }      
      );

      var hdrColor = color.GetHDRColor();
      // New materials start from this faded color so they appear invisible until the tween raises
      // them.
      var transparent = hdrColor.Fade( 0 );

      if( animation == null )
      {
        animation = new HighlightAnimation();
        animation.targets = targets;

        _active.Add( animation );       

        Material material = null;

        // The custom branch applies only when a custom material is assigned; otherwise no outline
        // pass is built.
        if( outlineMaterialMode == OutlineMaterialMode.Flat_Outline )
        {
          var oMaterial = new OutlineMaterial();
          oMaterial.albedo.Set( transparent );
          material = oMaterial;

          oMaterial.size.Set( 2f );          
          
          oMaterial.opacityModulationDuration.Set( opacityModulationDuration );
          oMaterial.opacityModulationStrength.Set( opacityModulationStrength );
        }
        else if( OutlineMaterialMode.Scanner_FancyOutline == outlineMaterialMode )
        {
          var oMaterial = new FancyOutlineMaterial();
          oMaterial.albedo.Set( transparent );
          material = oMaterial;

          oMaterial.opacityModulationDuration.Set( opacityModulationDuration );
          oMaterial.opacityModulationStrength.Set( opacityModulationStrength );
        }
        else if( OutlineMaterialMode.Custom_Material == outlineMaterialMode && outlineCustomMaterial != null )
        {
          material = outlineCustomMaterial.Duplicate( false ) as Material;
          outlineCustomColorProperty.Set( material, transparent );
        }
        // When an outline exists the overlay becomes its NextPass, otherwise it stands alone;
        // update code finds it again with m.NextPass ?? m.
        if( overlayMaterialMode == OverlayMaterialMode.Flat_Overlay )
        {
          var oMaterial = new OverlayMaterial();
          oMaterial.albedo.Set( hdrColor.SetAlpha( 0 ) );

          if( material != null )
          {
            material.NextPass = oMaterial;
          }
          else
          {
            material = oMaterial;
          }


          oMaterial.opacityModulationDuration.Set( opacityModulationDuration );
          oMaterial.opacityModulationStrength.Set( opacityModulationStrength );
        }
        else if( OverlayMaterialMode.Custom_Material == overlayMaterialMode && overlayCustomMaterial != null )
        {
          var oMaterial = overlayCustomMaterial.Duplicate( false ) as Material;
          overlayCustomColorProperty.Set( oMaterial, transparent );

          if( material != null )
          {
            material.NextPass = oMaterial;
          }
          else
          {
            material = oMaterial;
          }
        }

        // Neither pass was configured, so no materials are attached and no tween is scheduled.
        if( material == null )
        {
          return;
        }

        targets.ForEach(
          t =>
          {
            // Each target gets its own deep copy, so parameters set on one node's material don't
            // touch another's.
            var mat = material.Duplicate( true ) as Material;
            animation.materials.Add( mat );
            Materials.AddOverlay( t, mat, true );
          }
        );
      }

      // Captured once: after a fade-out that stopped at 0.3, this span remaps 0..1 onto 0.3..1
      // over the full inDuration.
      float startPhase = animation.phase;

      var tween = TimeLineManager.ScheduleSpanIn(
        timeline,
        0,
        inDuration,
        ( span, type ) =>
        {
          // Ignores callbacks from spans scheduled earlier, since tweenID is replaced after each
          // ScheduleSpanIn.
          if( animation.tweenID != span.id ) return;

          if( !_active.Contains( animation ) ) return;

          float phase = span.phase;        
          // For example, startPhase 0.3 and span phase 0.5 give a phase of 0.65.
          animation.phase = MathX.Map( phase, 0, 1, startPhase, 1 );

          float mPhase = animation.phase;

          if( inCurve != null )
          {
            mPhase = inCurve.Sample( mPhase );
          }

          float transitionModulationStrength = Mathf.Lerp( opacityModulationStrength, opacityModulationStrength * mPhase, opacityModulationTransition );

          var tweenColor = hdrColor.Fade( mPhase );

          // On the final update the full color and a phase of 1 are forced, whatever the curve
          // returns.
          if( TimeLineSpanUpdateType.End == type )
          {
            tweenColor = hdrColor;
            
            animation.phase = 1f;
          }

          animation.materials.ForEach(
            m =>
            {              
              // The casts assume the outline mode is the one in force when the materials were
              // built.
              if( outlineMaterialMode == OutlineMaterialMode.Flat_Outline )
              {
                var oMaterial = m as OutlineMaterial;
                oMaterial.albedo.Set( tweenColor );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );             
              }
              else if( OutlineMaterialMode.Scanner_FancyOutline == outlineMaterialMode )
              {
                var oMaterial = m as FancyOutlineMaterial;
                oMaterial.albedo.Set( tweenColor );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );
              }
              else if( OutlineMaterialMode.Custom_Material == outlineMaterialMode && outlineCustomMaterial != null )
              {
                outlineCustomColorProperty.Set( m, tweenColor );
              }  


              if( overlayMaterialMode == OverlayMaterialMode.Flat_Overlay )
              {
                // The overlay is the second pass when an outline was built, otherwise the material
                // itself.
                var oMaterial = ( m.NextPass ?? m ) as OverlayMaterial;
                oMaterial.albedo.Set( tweenColor.Fade( overlayOpacity ) );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );
              }
              else if( OverlayMaterialMode.Custom_Material == overlayMaterialMode && overlayCustomMaterial != null )
              {
                overlayCustomColorProperty.Set( m.NextPass ?? m, tweenColor );
              }
            }
          );
        }
      );

      animation.tweenID = tween.id;
    }
    
    /// <summary>
    /// Does nothing when no animation matches these targets, such as after a cancel.
    /// </summary>
    void EndHighlight( Node3D[] targets )
    {
      var animation = _active.Find( a => Arrays.AreEntriesEqual( a.targets, targets ) ) as HighlightAnimation;
      if( animation == null )
      {
        return;
      }

      float startPhase = animation.phase;

      // The color is taken at the fade level reached so far; colorTransparent is its fully faded
      // form.
      var hdrColor = color.GetHDRColor().Fade( startPhase );
      var colorTransparent = hdrColor.Fade( 0f );

      var tween = TimeLineManager.ScheduleSpanIn(
        timeline,
        0,
        outDuration,
        ( span, type ) =>
        {
          if( animation.tweenID != span.id ) return;

          if( !_active.Contains( animation ) ) return;

          float phase = span.phase;          

          // Remaps span phase 0..1 onto startPhase..0, so a half-finished fade-in at 0.6 falls
          // from 0.6.
          animation.phase = MathX.Map( phase, 0, 1, startPhase, 0 );
          float mPhase = animation.phase;

          if( outCurve != null )
          {
            mPhase = outCurve.Sample( mPhase );
          }

          float transitionModulationStrength = Mathf.Lerp( opacityModulationStrength, opacityModulationStrength * mPhase, opacityModulationTransition );          
          var tweenColor = hdrColor.Fade( mPhase );

          // On the final update the phase is reset and the overlays and ownership entries are
          // removed; the materials aren't updated afterwards.
          if( TimeLineSpanUpdateType.End == type )
          {
            tweenColor = colorTransparent;            
            animation.phase = 0f;

            ClearHighlight( animation );
            return;
          }

          // Same per-material update as in StartHighlight, driven by the out curve.
          animation.materials.ForEach(
            m =>
            {              
              if( outlineMaterialMode == OutlineMaterialMode.Flat_Outline )
              {
                var oMaterial = m as OutlineMaterial;
                oMaterial.albedo.Set( tweenColor );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );             
              }
              else if( OutlineMaterialMode.Scanner_FancyOutline == outlineMaterialMode )
              {
                var oMaterial = m as FancyOutlineMaterial;
                oMaterial.albedo.Set( tweenColor );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );
              }
              else if( OutlineMaterialMode.Custom_Material == outlineMaterialMode && outlineCustomMaterial != null )
              {
                outlineCustomColorProperty.Set( m, tweenColor );
              }  

              if( overlayMaterialMode == OverlayMaterialMode.Flat_Overlay )
              {
                var oMaterial = ( m.NextPass ?? m ) as OverlayMaterial;
                oMaterial.albedo.Set( tweenColor.Fade( overlayOpacity ) );
                oMaterial.opacityModulationStrength.Set( transitionModulationStrength );
              }
              else if( OverlayMaterialMode.Custom_Material == overlayMaterialMode && overlayCustomMaterial != null )
              {
                overlayCustomColorProperty.Set( m.NextPass ?? m, tweenColor );
              }          
            }
          );
        }
      );

      animation.tweenID = tween.id;
    }
  }
}
