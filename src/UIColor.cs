/*
 * Resolves the color a styled control should show for one style property, easing between old and
 * new values when a transition applies. The property-level Compute looks up the UIColor resource
 * and evaluates it with the resource-level Compute. When transitions are enabled, it keeps one
 * ActiveStyleTransition per property in the container's list. A new resource reference starts a
 * transition, and while that transition runs the result is a lerp from the weighted blend of
 * earlier values to the current one. The resource-level Compute covers null, static and
 * gradient-animated colors.
 */
using Godot;

namespace Welnevio
{
  [Tool,GlobalClass]
  public partial class UIColor:Resource
  {
    static public Color Compute( Control control, UIStyleColorProperty property, string shaderPropertyName , Color defaultColor = default )
    {
      var propertyContainer = control as UIStylePropertyContainerNode;

      var colorResource = UIStyle.GetUIColorProperty( propertyContainer, property, shaderPropertyName , propertyContainer );

      if ( colorResource != null && colorResource.isAnimated )
      {
        propertyContainer.SetAnimatedFlag();
      }

      var computedColor = UIColor.Compute( control , colorResource , defaultColor );

      var transition = UIStyle.GetTransition( propertyContainer,property, shaderPropertyName );
      var allTransitionSettings = UIStyle.GetTransitionSettingsAll( propertyContainer );

      // Either a transition for this property or transitionAllProperties enables the transition
      // path.
      var hasTransition = transition != null || ( allTransitionSettings != null && allTransitionSettings.transitionAllProperties );

      if ( !hasTransition )
      {
        return computedColor;
      }

      var activeTransitions = propertyContainer.GetActiveUIColorTransitions();

      var propertyTransition = activeTransitions.Find( t=> t != null && t.propertyType.Matches( property, shaderPropertyName ) );

      // When the record is first created it stores the current resource as its value, so the
      // reference check below finds no change and no transition starts the first time a color is
      // resolved.
      propertyTransition = EnsureTransitionObject( propertyTransition, control, colorResource , property, shaderPropertyName );

      // The comparison is by reference, so editing the color on the same resource instance does
      // not count as a change.
      var updatedTransition = !object.ReferenceEquals( colorResource , propertyTransition.value );

      if ( updatedTransition )
      { 
        var settings = UIStyle.GetTransitionSettings( propertyContainer, property, shaderPropertyName );

        if ( settings == null )
        {
          // Missing settings are only logged; StartTransition still receives null.
          control.LogInfo(">> No transition settings", property );
        }

        propertyTransition.StartTransition( control, colorResource , settings );
      }


      if ( !propertyTransition.transitioning )
      {
        return computedColor;
      }

      var lastColor = new Color(0, 0, 0, 0 );
      
      // Example: earlier values red (1,0,0,1) at weight 0.25 and blue (0,0,1,1) at weight 0.75 sum
      // to (0.25,0,0.75,1), since alpha is weighted too.
      for ( int l = 0; l < propertyTransition.lastValues.Count; l++)
      {
        var lastStyle = propertyTransition.lastValues[ l ];
        var lastColorComputed = UIColor.Compute( control , lastStyle, defaultColor );

        var weighted = lastColorComputed * propertyTransition.lastWeights[ l ]; 

        lastColor = lastColor + weighted;
      }
      
      var unclampedPhase = propertyTransition.GetUnclampedTransitionPhase();
      var transitionWeight = propertyTransition.ComputeTransitionWeight( unclampedPhase );

      // The transition ends once the phase reaches 1, but this call still returns the blend at
      // that weight.
      if ( unclampedPhase >= 1.0f ) 
      { 
        propertyTransition.EndTransition(); 
      }

      return ColorX.Lerp( lastColor, computedColor , transitionWeight );
    }

    static private ActiveStyleTransition<UIColor,UIStyleColorPropertyAndName> EnsureTransitionObject(
      ActiveStyleTransition<UIColor,UIStyleColorPropertyAndName> propertyTransition, 
      Control control,
      UIColor uiColor,
      UIStyleColorProperty property, string shaderPropertyName )
    {
      if ( propertyTransition != null )
      {
        return propertyTransition;
      }

      var container = control as UIStylePropertyContainer;

      propertyTransition = new ActiveStyleTransition<UIColor,UIStyleColorPropertyAndName>(); 
      propertyTransition.propertyType = UIStyleColorPropertyAndName.Create( property, shaderPropertyName );
      
      var settings = UIStyle.GetTransitionSettings( container, property, shaderPropertyName );
      
      propertyTransition.value = uiColor;
      propertyTransition.timeLine = UI.GetTimeLine( control, settings?.timeLine );
      propertyTransition.transitioning = false;

      container.GetActiveUIColorTransitions().Add( propertyTransition );

      return propertyTransition;
    }

    [Export]
    public Color color = Colors.White;

    [Export]
    public bool isAnimated;

    [Export]
    public Gradient animationGradient;

    [Export] 
    public ColorBlendModeType blendMode = ColorBlendModeType.Multiply;

    [Export] 
    public float animationDuration = 1.0f;

    [Export] 
    public float animationOffset = 0.0f;

    [Export]
    public TimeLine timeLine;

    static public Color Compute( Control control, UIColor color , Color defaultColor = default )
    {
      if ( color == null )
      {
        return defaultColor;
      }

      // An animated color without a gradient falls back to its static color.
      if ( !color.isAnimated || color.animationGradient == null )
      {
        return color.color;
      }

      var timeLine = UI.GetTimeLine( control, color.timeLine );
      // When no timeline is found, a fresh TimeLine supplies the phase.
      var phase = ( timeLine ?? new TimeLine() ).ComputePhase( color.animationDuration, color.animationOffset );

      var sampled = color.animationGradient.Sample( phase );
      return ColorBlendMode.Blend( color.blendMode, color.color, sampled );
    }
  }
}
