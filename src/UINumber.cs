/*
 * Resolves a number with a unit or formula string into a pixel value for a Godot Control. The
 * style-property overloads of Compute look the UINumber up in the control's style, resolve it, and
 * then blend it with any active transition for that property. The UINumber overload gets the
 * window size and passes it to ComputeFormulaValue. That method either multiplies value by a
 * per-unit factor from ComputeBaseValue, or parses the unit as a Godot Expression over the names
 * in _variables and feeds it one computed input per name. Parsed results go into a static cache of
 * up to 50 entries that all instances share, and an optional curve over a timeline scales the
 * final value.
 */
using System;
using Godot;
using System.Linq;
using Godot.Collections;
using System.Collections.Generic;


namespace Welnevio;

[GlobalClass,Tool]
public partial class UINumber:Resource
{
    /// <summary>
    /// Order matters here: GetInputs builds its input array in this order and Expression.Parse
    /// binds the names in the same order, so input i feeds name i. The fast path and IsValid also
    /// use this list as the set of allowed names.
    /// </summary>
    private static readonly string[] _variables = new string[]{
        "em",
        "vw", "vh","pw","ph","cw","ch","cx","cy","uiw","uih", "relative",
        "value"
    };
    static MapList<string, float[]> cached = new MapList<string, float[]>();

    /// <summary>
    /// One remembered formula evaluation, keyed by the raw unit string together with every input
    /// value it was computed from.
    /// </summary>
    class CachedExpressionData
    {
        public string formula;
        public Godot.Collections.Array inputs;
        public float result;

        /// <summary>
        /// Both input arrays come from GetInputs, so they have one entry per name in _variables and
        /// are compared position by position. A single changed window size, font size or parent
        /// size makes the entry miss.
        /// </summary>
        public bool Matches( UINumber number, Godot.Collections.Array inputs )
        {
            if( number.unit != formula )
            {
                return false;
            }

            for( int i = 0; i < inputs.Count; ++i )
            {
                var inputValue = (float)inputs.ElementAt( i );
                var currentValue = (float)this.inputs.ElementAt( i );

                if( inputValue != currentValue )
                {
                    return false;
                }
            }

            return true;
        }
    }

    static List<CachedExpressionData> cachedExpressions = new List<CachedExpressionData>();
    /// <summary>
    /// Entries that get hits move toward the front of the list, and a full list overwrites a random
    /// entry among its last fifth, indexes 40 to 49.
    /// </summary>
    static int maxCachedExpressions = 50;

    [Export]
    public string unit = "";

    [Export]public float value = 0.0f;

    /// <summary>
    /// A unit of "none" means unset; the Compute overloads then return their alternative instead of
    /// a number.
    /// </summary>
    public bool IsNone
    {
        get
        {
            return unit == "none";
        }
    }
    
    /// <summary>
    /// Copies every field, animation settings included, and scales only value, so 2em scaled by 1.5
    /// gives a new 3em number and leaves this one unchanged.
    /// </summary>
    public UINumber GetMultiplied( float scale )
    {

        var copy = new UINumber();
        copy.CopyFrom( this );

        copy.value *= scale;

        return copy;
    }

    public static UINumber Create( float value, string unit = "" )
    {

        return new UINumber(){ unit = unit, value = value};
    }

    public static UINumber EM( float em )
    {
        return Create( em, "em" );
    }

    public static UINumber PW( float pw )
    {
        return Create( pw, "pw" );
    }

    public static UINumber PH( float ph )
    {
        return Create( ph, "ph" );
    }

    /// <summary>
    /// Relative is fixed at 100, so "%" resolves to a factor of 1: a value of 50 with unit "%"
    /// yields 50.
    /// </summary>
    public float ComputeRaw( Control control, float alternative )
    {
        return Compute( control, this, alternative, 100 );
    }

    /// <summary>
    /// Looks up the style number with an empty shader property name and treats a missing number
    /// like one whose unit is "none".
    /// </summary>
    public static bool IsNullOrNone( UIStylePropertyContainer container, UIStyleNumberProperty property )
    {
        return UINumber.IsNullOrNone( UIStyle.GetUINumberProperty( container, property, "", container ) );
    }

    public static bool IsNullOrNone( UINumber number )
    {
        if( number == null )
        {
            return true;
        }

        return number.IsNone;
    }

    /// <summary>
    /// Resolves as a float and then rounds, so 1.5em with a 12 px font gives 18.
    /// </summary>
    public static int ComputeInt( Control control, UINumber number, float alternative = 0, float relative = 100 )
    {
        var float_ = UINumber.Compute( control,number, alternative, relative );

        return Mathf.RoundToInt( float_ );
    }

    public static int ComputeInt( Control control , UIStyleNumberProperty property, float alternative = 0, float relative = 100 )
    {
        return UINumber.ComputeInt( control,property, "", alternative, relative );
    }

    public static int ComputeInt( Control control , UIStyleNumberProperty property, string shaderPropertyName = "", float alternative = 0, float relative = 100 )
    {
        var float_ = UINumber.Compute( control, property, shaderPropertyName, alternative, relative );

        return Mathf.RoundToInt( float_ );
    }

    [ExportGroup("Animation")]
    [Export(PropertyHint.None,"")]public bool isAnimated = false;
    [Export(PropertyHint.None,"")]public Curve animationCurve = default;
    [Export(PropertyHint.None,"")]public float animationDuration = 0.0f;
    [Export(PropertyHint.None,"")]public float animationOffset = 0.0f;
    [Export(PropertyHint.None,"")]public TimeLine timeLine = default;
    
    /// <summary>
    /// Two numbers are equal only if all seven exported fields match, the animation fields
    /// included.
    /// </summary>
    public bool Equals( UINumber other )
    {
        if( other == this )
        {
            return true;
        }

        if( other == null )
        {
            return false;
        }

        if( other.value != value )
        {
            return false;
        }

        if( other.unit != unit )
        {
            return false;
        }

        if( other.isAnimated != isAnimated )
        {
            return false;
        }

        if( other.animationCurve != animationCurve )
        {
            return false;
        }

        if( other.animationDuration != animationDuration )
        {
            return false;
        }
    
        
        if( other.animationOffset != animationOffset )
        {
            return false;
        }

        if( other.timeLine != timeLine )
        {
            return false;
        }

        return true;

    }

    /// <summary>
    /// Copying onto itself is skipped. The argument must not be null, because its fields are read
    /// without a check.
    /// </summary>
    public void CopyFrom( UINumber other )
    {
        if( other == this )
        {
            return;
        }

        value = other.value;
        unit = other.unit;
        isAnimated = other.isAnimated;
        animationCurve = other.animationCurve;
        animationDuration = other.animationDuration;
        animationOffset = other.animationOffset;
        timeLine = other.timeLine;
    }


    public static float Compute( Control control, UIStyleNumberProperty property, float alternative = 0, float relative = 100 )
    {
        return UINumber.Compute( control,property, "", alternative, relative );
    }


    /// <summary>
    /// The control is used as a style container, so the style lookup, the animated flag and the
    /// transition list all go through it. The target value is resolved first, and the transition
    /// code after it decides how much of that target to return.
    /// </summary>
    public static float Compute( Control control, UIStyleNumberProperty property, string shaderPropertyName = "", float alternative = 0, float relative = 100 )
    {
        var propertyContainer = control as UIStylePropertyContainerNode;
        var uiNumber = UIStyle.GetUINumberProperty( propertyContainer, property, shaderPropertyName, propertyContainer );


        var value = Compute( control, uiNumber, alternative, relative);

        if( uiNumber != null && uiNumber.isAnimated )
        {
            propertyContainer.SetAnimatedFlag();
        }

        var transition = UIStyle.GetTransition( propertyContainer, property, shaderPropertyName );
        var settingsAll = UIStyle.GetTransitionSettingsAll( propertyContainer );

        // A transition applies if this property has its own transition, or if the container's
        // transition settings cover all properties.
        var hasTransition = transition != null || ( settingsAll != null && settingsAll.transitionAllProperties );

        if( !hasTransition )
        {
            return value;
        }

        // Active transitions are found by the pair of property and shader property name, so the
        // same property on different shader names transitions on its own.
        var propertyTransition = propertyContainer
                                    .GetActiveUINumberTransitions()
                                    .Find( (t)=> t != null && t.propertyType.Matches( property, shaderPropertyName ) );
        
        propertyTransition = EnsureTransitionObject( propertyTransition, control, uiNumber, property , shaderPropertyName );

        // The stored target is compared with != rather than Equals. When the style returns a
        // different number, a new transition starts from the stored values toward uiNumber.
        if( uiNumber != propertyTransition.value )
        {
            var settings = UIStyle.GetTransitionSettings( propertyContainer, property, shaderPropertyName );
            propertyTransition.StartTransition( control, uiNumber, settings );
        }
        
        if( !propertyTransition.transitioning )
        {
            return value;
        }

        // The start value is a weighted blend of earlier targets, each resolved again against the
        // current control with alternative 0 and relative 100. For example, last values of 10 and
        // 20 with weights 0.25 and 0.75 give 17.5.
        var previousValue = 0.0f;

        var lastValues = propertyTransition.lastValues;
        var lastWeights = propertyTransition.lastWeights;

        for( int i = 0; i < lastValues.Count; ++i )
        {
            var previousUINumber =  lastValues[ i ];

            var previousNumberValue = UINumber.Compute
            (
                control,
                previousUINumber,
                0,
                100
            );

            previousValue +=  previousNumberValue * lastWeights[ i ];
        }

        // The phase is unclamped. Once it reaches 1 the transition is ended, but this call still
        // returns the blend at the weight for that phase.
        var phase  = propertyTransition.GetUnclampedTransitionPhase();

        var weight = propertyTransition.ComputeTransitionWeight( phase );
        
        if( phase >= 1.0f )
        {
            propertyTransition.EndTransition();
        }

        return Mathf.Lerp( previousValue, value, weight );
    }

    /// <summary>
    /// On the first evaluation of a property there is no entry yet. One is created with the current
    /// number as its target and with transitioning set to false, and then added to the container's
    /// list. The comparison in Compute therefore finds no change, and only later style changes
    /// start a real transition.
    /// </summary>
    static ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName > EnsureTransitionObject(
        ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName > propertyTransition,
        Control control,
        UINumber uiNumber,
        UIStyleNumberProperty property,
        string shaderPropertyName
    )
    {
        if( propertyTransition != null )
        {
            return propertyTransition;
        }

        var propertyContainer = control as UIStylePropertyContainer;

        propertyTransition = new ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>();

        propertyTransition.propertyType = UIStyleNumberPropertyAndName.Create( property, shaderPropertyName );

        var settings = UIStyle.GetTransitionSettings( propertyContainer, property, shaderPropertyName );

        propertyTransition.value = uiNumber;
        propertyTransition.timeLine = UI.GetTimeLine( control, settings?.timeLine );
        propertyTransition.transitioning = false;

        propertyContainer.GetActiveUINumberTransitions().Add( propertyTransition );

        return propertyTransition;
    }


    /// <summary>
    /// A null number, a null control or a "none" unit returns alternative. Everything else is
    /// resolved against the window size of the control.
    /// </summary>
    public static float Compute( Control control, UINumber number , float alternative = 0, float relative = 100 )
    {
        if( number == null || control == null || number.IsNone )
        {
            return alternative;
        }

        var width = UI.GetWindowWidth( control );
        var height = UI.GetWindowHeight( control );


        return Compute( control, number, width, height, relative );
    }

    /// <summary>
    /// The font size comes from the UI that UIHolder finds for the control, and falls back to 12
    /// pixels when there is none; uiw and uih fall back to 1920 by 1080 in the same way.
    /// </summary>
    public static float em( Godot.Control control )
    {
        var ui = UIHolder.GetUI( control );

        if( ui != null )
        {
            return ui.X_computedFontSizePixels;
        }

        return 12;
    }

    public static float uiw( Godot.Control control )
    {
        var ui = UIHolder.GetUI( control );

        if( ui != null )
        {
            return ui.Size.X;
        }

        return 1920;
    }

    public static float uih( Godot.Control control )
    {
        var ui = UIHolder.GetUI( control );

        if( ui != null )
        {
            return ui.Size.Y;
        }

        return 1080;
    }

    /// <summary>
    /// A number that is animated and has a curve is scaled by the curve sampled at the timeline
    /// phase. When no timeline is found, a new TimeLine is used.
    /// </summary>
    public static float Compute( Control control, UINumber number, float width , float height, float relative )
    {
        var value = ComputeFormulaValue( control, number, width, height, relative );

        if( !number.isAnimated || number.animationCurve == null )
        {
            return value;
        }

        var t = ( UI.GetTimeLine( control, number.timeLine ) ?? new TimeLine() ).ComputePhase( number.animationDuration, number.animationOffset );

        return number.animationCurve.Sample( t ) * value;
    }

    /// <summary>
    /// Returns -1 when no cached entry matches both the unit and all inputs.
    /// </summary>
    static int GetCacheIndex( UINumber number, Godot.Collections.Array inputs )
    {
        return cachedExpressions.FindIndex( (c)=>  c.Matches( number, inputs )  );
    }


    /// <summary>
    /// Returns the pixel factor of one unit: the number's own unit, or numberUnit when GetInputs
    /// asks for a specific name. Percent-style units give one hundredth of their base size, so "vw"
    /// with a width of 1920 gives 19.2, and 50vw resolves to 960.
    /// </summary>
    static float ComputeBaseValue( Control control, UINumber number, float width, float height, float relative, string numberUnit = null)
    {
        // With no number and no override unit, the factor is a neutral 1.
        if( number == null && numberUnit == null)
        {
            return 1.0f;
        }

        var targetUnit = numberUnit != null ? numberUnit : number.unit;

        switch( targetUnit )
        {
            case "em":
                return UINumber.em( control );

            case "vw":
                return width / 100.0f;

            case "vh":
                return height / 100.0f;

            // The parent's margins are resolved from its style and subtracted; Margin counts twice
            // because it applies on both sides. For example, a parent 400 wide with Margin 10 and
            // no left or right margin gives (400 - 20) / 100 = 3.8.
            case "pw":
            {
                var parent = control.GetParent() as Control;

                // Without a Control parent, the window width stands in for the parent width.
                var pwidth = parent == null ? width :  parent.Size.X;

                var extraMargin = UINumber.Compute( parent, UIStyleNumberProperty.Margin, 0, 100  ) * 2
                                   + UINumber.Compute( parent, UIStyleNumberProperty.MarginLeft , 0, 100 )
                                   + UINumber.Compute( parent, UIStyleNumberProperty.MarginRight , 0, 100 );

                return ( pwidth - extraMargin ) / 100.0f;

            }

            case "ph":
            {
                var parent = control.GetParent() as Control;

                var pheight = parent == null ? height :  parent.Size.Y;

                var extraMargin = UINumber.Compute( parent, UIStyleNumberProperty.Margin, 0, 100 ) * 2
                                        + UINumber.Compute( parent, UIStyleNumberProperty.MarginTop, 0, 100 )
                                        + UINumber.Compute( parent, UIStyleNumberProperty.MarginBottom, 0, 100 )
                                        ;
                return ( pheight - extraMargin ) / 100.0f;

            }

            case "cw":
            {
                var parent = control.GetParent() as Control;

                var pwidth = parent == null ? width :  UILayouting.GetContentSize( parent ).X;

                return pwidth / 100.0f;

            }

            case "ch":
            {
                var parent = control.GetParent() as Control;
                var pheight = parent == null ? height :  UILayouting.GetContentSize( parent ).Y;

                return pheight / 100.0f;
            }

            // Content offsets fall back to 0 without a parent, so cx and cy then resolve to 0.
            case "cx":
            {
                var parent = control.GetParent() as Control;
                var ccx = parent == null ? 0 :  UILayouting.GetContentOffset( parent ).X;

                return ccx / 100.0F;
            }

            case "cy":
            {
                var parent = control.GetParent() as Control;
                var ccy = parent == null ? 0 :  UILayouting.GetContentOffset( parent ).Y;

                return ccy / 100.0F;
            }

            case "uiw":
                return 1f * UINumber.uiw( control )  / 100.0F;

            case "uih":
                return 1f * UINumber.uih( control ) / 100.0F;

            case "%":
            case "relative":
                return relative / 100.0f;

            case "px" :
                return 1.0f;

            // Inside a formula, "value" resolves to the number's own value, which lets a formula
            // place value anywhere instead of as an outer factor.
            case "value":
                return number.value;

            // Unknown units count as plain pixels with a factor of 1.
            default:

                return 1.0f;
        }
        

    }

    /// <summary>
    /// A null number resolves to 0. Everything past the fast path computes every input, checks the
    /// cache, and only parses and runs the expression on a miss.
    /// </summary>
    static float ComputeFormulaValue( Control control, UINumber number, float width , float height, float relative )
    {
        if( number == null )
        {
            return 0.0f;
        }

        // This is the fast path for plain units of up to three characters, such as "em", "vw" or
        // "uiw", and for the empty unit, which counts as pixels. "value", "relative" and every real
        // formula are longer and fall through to the expression path, even when they are a single name.
        if( number.unit.Length <= 3 )
        {
            if( number.unit == "" || number.unit == "%" || number.unit == "px" || _variables.Contains( number.unit ) )
            {
                return number.value * UINumber.ComputeBaseValue( control, number, width, height, relative );
            }
        }

        var parentControl = control.GetParent() as Control;
        var inputs = GetInputs( control, number, parentControl, width, height, relative );

        // Hits swap one step forward, which keeps frequently used formulas away from the tail that
        // Cache overwrites.
        var cacheIndex = GetCacheIndex( number, inputs );
        if( cacheIndex != -1 )
        {
            var cacheExpression = cachedExpressions[cacheIndex];
            var v = cacheExpression.result;

            //swap towards front
            Lists.SwapTowardsBegin<CachedExpressionData>( cachedExpressions, cacheIndex, 1 );

            return v;
        }

    
        var expression = new Expression();

        // Percent signs become multiplications by relative, and an integer glued to a unit gets an
        // explicit "*". For example, "50% - 2em" becomes "50 * relative  - 2*em".
        var unit = number.unit ==  null ? "" : RegexUtility.Replace( number.unit,   @"%", " * relative "  ); 
        unit = RegexUtility.Replace( unit,  @"\b(\d+)\s*(em|v[wh]|p[wh]|c[wh]|c[xy]|ui[wh])\b"  , "$1*$2" );

        // Any identifier that is not one of _variables makes the whole formula resolve to 0, and so
        // does a lexer error.
        if( !IsValid( unit ) )
        {
            return 0.0f;
        }
        
        var parseCode = expression.Parse( unit, _variables );

        if( parseCode != Error.Ok )
        {
            return 0.0f;
        }

        // If the formula names value itself, the result is not multiplied by value a second time;
        // otherwise the whole formula acts as a unit and is multiplied by value.
        var valueFactor = number.unit.IndexOf("value") == -1 ? number.value : 1.0f;

        // The inputs are passed in _variables order with no base instance.
        var result = (float) ( valueFactor * expression.Execute( inputs,null, true, false ).AsDouble() );

        // The entry is keyed by the unit as written, not by the rewritten text. Formulas rejected
        // by IsValid or by the parser return 0 and are never cached.
        Cache( number.unit, inputs, result );

        return result;
    }

    /// <summary>
    /// Reuses an existing entry object when the list is full, so the list never grows past
    /// maxCachedExpressions.
    /// </summary>
    static void Cache( string formula, Godot.Collections.Array inputs, float result )
    {
        CachedExpressionData cachedValue = null;

        if( cachedExpressions.Count < maxCachedExpressions )
        {
            cachedValue = new CachedExpressionData();
            cachedExpressions.Add( cachedValue );
        }
        else
        {
            cachedValue = GodotRandom.Get().From( cachedExpressions, 4 * maxCachedExpressions / 5, maxCachedExpressions - 1 );
        }
        
        cachedValue.formula = formula;
        cachedValue.inputs = inputs;
        cachedValue.result = result;
    }


    /// <summary>
    /// Builds one base value per name in _variables, in that order, whatever the formula actually
    /// uses. The "pw" and "ph" entries resolve the parent's margins on every call.
    /// </summary>
    static Godot.Collections.Array GetInputs( Control control, UINumber number,  Godot.Control parentControl, float width, float height, float relative )
    {
        Godot.Collections.Array inputs = new Godot.Collections.Array();
        
        _variables.ForEach
        (
            (variableUnit)=>
            {
                inputs.Add( ComputeBaseValue( control, number, width, height, relative, variableUnit ) );
            }
        );
        
        return inputs;
    }


    /// <summary>
    /// Empty or null text is invalid. Otherwise the text must lex without errors before its words
    /// are checked.
    /// </summary>
    static bool IsValid( string expressionText )
    {
        if( expressionText == null || expressionText == ""  )
        {
            return false;
        }

        var cssStyleLexer = new CSharpLexer();

        var list = cssStyleLexer.LexToList( expressionText , 0);

        if( cssStyleLexer.hasError )
        {
            return false;
        }

        // Match text is filled in before the loop, because the check below compares each word
        // token's text against _variables.
        cssStyleLexer.GrabMatches( list, expressionText );

        for( int i = 0; i < list.Count; ++i )
        {
            var event_ = list[ i ];


            if( event_.Is( LexerMatcherLibrary.CwordMatcher ) )
            {
                var token = event_.match;

                if( !_variables.Contains( token ) )
                {
                    return false;            
                }
            }

        }

        return true;
    }
};
