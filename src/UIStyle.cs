/*
 * Holds a Godot resource of optional style values for layout, size, margins, font, position,
 * rotation, modulation, shader parameters, transitions and the hover cursor, plus the static rules
 * that resolve one property for a styled element. A lookup goes in layers. It tries selector
 * styles whose selector matches the element, then the container's own field, then the chain of
 * parentStyle links, and for inheritable properties the scene-tree ancestors that are style
 * containers. Which number and color properties are inheritable is fixed by the lists in
 * GetUINumberProperty, GetUIColorProperty and the two GetTransition overloads, so these lists must
 * stay in step. Transition settings resolve through the same layers and fall back to a
 * TransitionSettingsAll. UIStyle also implements UIStylePropertyContainer with fixed answers for
 * size and selector flags, so styles and controls pass through the same static lookups.
 */
using System.Collections.Generic;
using System.Linq;

using Godot;

namespace Welnevio;

using static Welnevio.UIStyleNumberProperty;
using static Welnevio.UIStyleColorProperty;

[Tool]
[GlobalClass]
public partial class UIStyle:
    Resource,
    UIStylePropertyContainer
{
    /// <summary>
    /// When non-null, the color transition lookup writes a trace of each step to this control
    /// through Nodes.LogInfo; null keeps it silent. Because the field is static, one setting
    /// applies to every UIStyle.
    /// </summary>
    public static Control debugInfo = null;

    #region Group Layout


    /// <summary>
    /// Every UINumber and UIColor field below is optional. Null means unset, and the lookups then
    /// move on to the style parent and, for inheritable properties, to scene ancestors. For layout,
    /// enum value 0 counts as unset in Layout().
    /// </summary>
    [ExportGroup("Layout")]

    [Export]
    public UILayout layout;

    [Export]
    public UINumber horizontalAlignment;

    [Export]
    public UINumber verticalAlignment;

    [Export]
    public UINumber verticalPlacement;

    [Export]
    public UINumber elementSpacing;

    [Export]
    public UINumber lineSpacing;



    #endregion


    #region Group Size & Margins

    /// <summary>
    /// Width, height and the four side margins are not inheritable, so they resolve only through
    /// this style, its selectors and its style-parent chain. The single margin value is
    /// inheritable.
    /// </summary>
    [ExportGroup("Size & Margins")]

    [Export]
    public UINumber width;

    [Export]
    public UINumber height;

    [Export]
    public UINumber margin;

    [Export]
    public UINumber marginLeft;

    [Export]
    public UINumber marginTop;

    [Export]
    public UINumber marginRight;

    [Export]
    public UINumber marginBottom;



    #endregion


    #region Group Font

    /// <summary>
    /// The font is read by Font(), which checks this style and only its direct style parent before
    /// it walks scene ancestors.
    /// </summary>
    [ExportGroup("Font")]

    [Export]
    public Font font;

    public Font GetFont()
    {
        return font;
    }

    /// <summary>
    /// fontSize is inheritable for both values and transitions. GetCurrentFontSize turns it into
    /// pixels through UINumber.Compute.
    /// </summary>
    [Export]
    public UINumber fontSize;

    /// <summary>
    /// Font, outline and shadow colors are inheritable, so a null here lets a scene ancestor supply
    /// the color.
    /// </summary>
    [Export]
    public UIColor fontColor;

    /// <summary>
    /// Outline and shadow sizes and offsets are not in the inheritable list, so they never come
    /// from scene ancestors.
    /// </summary>
    [Export]
    public UINumber outlineSize;

    [Export]
    public UIColor outlineColor;

    [Export]
    public UINumber shadowSize;

    [Export]
    public UIColor shadowColor;

    [Export]
    public UINumber shadowOffsetX;

    [Export]
    public UINumber shadowOffsetY;



    #endregion


    #region Group Position

    /// <summary>
    /// position and lineWrap treat enum value 0 as unset. left, top, right and bottom are not
    /// inheritable.
    /// </summary>
    [ExportGroup("Position")]


    [Export]
    public UIPosition position;

    [Export]
    public UILineWrap lineWrap;

    [Export]
    public UINumber left;

    [Export]
    public UINumber top;

    [Export]
    public UINumber right;

    [Export]
    public UINumber bottom;


    #endregion


    #region Group Rotation & Origin

    /// <summary>
    /// Of these values, only rotation is inheritable, for both its value and its transition.
    /// </summary>
    [ExportGroup("Rotation & Scale")]

    [Export]
    public UINumber pivotX;

    [Export]
    public UINumber pivotY;

    [Export]
    public UINumber rotation;

    [Export]
    public UINumber scale;

    [Export]
    public UINumber scaleX;

    [Export]
    public UINumber scaleY;


    #endregion


    #region Group Modulation

    /// <summary>
    /// Modulation colors are not inheritable, so a null here is resolved only through the
    /// style-parent chain.
    /// </summary>
    [ExportGroup("Modulation")]

    [Export]
    public UIColor modulationColor;

    [Export]
    public UIColor selfModulationColor;


    #endregion


    #region Group Shader Properties


    /// <summary>
    /// Entries are matched by shader property name when the property is FloatShaderProperty or
    /// ColorShaderProperty. Color shader values are inheritable; float ones are not.
    /// </summary>
    [ExportGroup("Shader Properties")]

    [Export]
    public ShaderUIColor[] colorProperties = new ShaderUIColor[]{};

    /// <summary>
    /// Searched by floatPropertyName in the default branch of GetUIStyleNumberProperty. An entry
    /// whose number is null counts as unset.
    /// </summary>
    [Export]
    public ShaderUINumber[] numberProperties = new ShaderUINumber[]{};


    #endregion


    #region Group Transition

    /// <summary>
    /// Transitions are matched per property through Matches. When no matching transition supplies
    /// settings, transitionSettings is the fallback for every property of this style.
    /// </summary>
    [ExportGroup("Transitions")]

    [Export]
    public TransitionSettingsAll transitionSettings;

    public TransitionSettingsAll GetTransitionSettingsAll()
    {
        return transitionSettings;
    }

    /// <summary>
    /// Scanned in array order; the first non-null entry that Matches the property and shader name
    /// is used.
    /// </summary>
    [Export]
    public UINumberTransition[] numberTransitions = new UINumberTransition[]{};

    public UINumberTransition[] GetNumberTransitions()
    {
        return numberTransitions;
    }

    /// <summary>
    /// Returns null, so callers get no running transitions from a style resource. The same holds
    /// for the three GetActive methods below.
    /// </summary>
    public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> GetActiveUINumberTransitions()
    {
        return null;
    }

    /// <summary>
    /// Scanned in array order like numberTransitions, but through Arrays.Find.
    /// </summary>
    [Export]
    public UIColorTransition[] colorTransitions = new UIColorTransition[]{};

    public UIColorTransition[] GetColorTransitions()
    {
        return colorTransitions;
    }

    public List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>> GetActiveUIColorTransitions()
    {
        return null;
    }

    public List<ActiveStyleTransition<UIColor, ColorPropertyName>> GetActiveShaderUIColorTransitions()
    {
        return null;
    }
    public List<ActiveStyleTransition<UINumber, FloatPropertyName>> GetActiveShaderUINumberTransitions()
    {
        return null;
    }


    #endregion

    #region Group Pointer

    [ExportGroup("Pointer")]

    [Export]
    public UICursor hoverCursor;

    /// <summary>
    /// Selector styles come first in array order, and entries without a style are skipped. A null
    /// selector matches everything. The nested style's own GetHoverCursor runs, so its selector
    /// styles are consulted too. Example: with entries [A without a selector and no cursor, B
    /// matching with cursor C], the result is C. If no entry yields a cursor, hoverCursor is
    /// returned.
    /// </summary>
    public UICursor GetHoverCursor( UIStylePropertyContainer container )
    {
        for( var a = 0; a < selectorStyles.Length; a++ )
        {
            if( selectorStyles[ a ] == null || selectorStyles[ a ].style == null )
            {
                continue;
            }

            var s = selectorStyles[ a ];

            if( s.selector == null || s.selector.Selects( container ) )
            {
                var hover = s.style.GetHoverCursor( container );
                if( hover != null )
                {
                    return hover;
                }
            }
        }

        return hoverCursor;
    }

    /// <summary>
    /// Asks the control as a container first, then its style parent. It passes the control's
    /// container so the parent's selectors are tested against the control and not the parent. Only
    /// one style-parent level is checked, and scene ancestors are not searched.
    /// </summary>
    public static UICursor ResolveHoverCursor( Control control )
    {
        UIStylePropertyContainer container = control as UIStylePropertyContainer;
        var cursor = container.GetHoverCursor( container );

        if( cursor != null )
        {
            return cursor;
        }

        var parent = container.GetUIStyleParent();

        if( parent == null )
        {
            return null;
        }
        return parent.GetHoverCursor( container );
    }

    #endregion

    #region Group Selectors & Parent


    /// <summary>
    /// Order in selectorStyles matters: the first matching entry that has a value wins over later
    /// ones and over this style's own fields.
    /// </summary>
    [ExportGroup("Selectors & Parent " )]

    [Export]
    public UISelectorStyle[] selectorStyles = new UISelectorStyle[]{};


    /// <summary>
    /// The style parent is the next link in the chain walks for number and color values,
    /// transitions and transition settings. Position, layout, line wrap and font look only one link
    /// up.
    /// </summary>
    [Export]
    public UIStyle parentStyle;

    public UIStyle GetUIStyleParent()
    {
        return parentStyle;
    }

    public void SetUIStyleParent( UIStyle uiStyle )
    {
        parentStyle = uiStyle;
    }

    #endregion

    public UIPosition GetUIPosition()
    {
        return position;
    }

    public UILineWrap GetUILineWrap()
    {
        return lineWrap;
    }

    public UILayout GetUILayout()
    {
        return layout;
    }


    public ShaderUIColor[] GetShaderUIColors()
    {
        return colorProperties;
    }

    public ShaderUINumber[] GetShaderUINumbers()
    {
        return numberProperties;
    }

    /// <summary>
    /// Selector-aware lookup. The first selector style, in array order, whose selector is null or
    /// Selects(source) and whose style has a non-null value wins; otherwise this style's own field
    /// is returned. The nested style is read through the two-argument overload, so its own selector
    /// styles are not consulted. source is the element being styled, which may differ from this
    /// style.
    /// </summary>
    public UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        for( var a = 0; a < selectorStyles.Length; a++ )
        {
            if( selectorStyles[ a ] == null || selectorStyles[ a ].style == null )
            {
                continue;
            }

            var s = selectorStyles[ a ];

            if( s.selector == null || s.selector.Selects( source ) )
            {
                var uiNumber = s.style.GetUIStyleNumberProperty( property, shaderPropertyName );
                if( uiNumber != null )
                {
                    return uiNumber;
                }
            }
        }

        return this.GetUIStyleNumberProperty( property, shaderPropertyName );
    }
    /// <summary>
    /// Maps each property straight to its field, with no selector or parent lookup. Properties
    /// without a field here, such as BorderWeight, fall to the default branch.
    /// </summary>
    public UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName )
    {
        switch( property )
        {
            case Left:
                return left;

            case Right:
                return right;

            case Top:
                return top;

            case Bottom:
                return bottom;
            
            case HorizontalAlignment:
                return horizontalAlignment;

            case VerticalAlignment:
                return verticalAlignment;

            case VerticalPlacement:
                return verticalPlacement;

            case ElementSpacing:
                return elementSpacing;

            case LineSpacing:
                return lineSpacing;
                

            case Width:
                return width;

            case Height:
                return height;

            case Margin:
                return margin;

            case MarginLeft:
                return marginLeft;

            case MarginRight:
                return marginRight;

            case MarginTop:
                return marginTop;

            case MarginBottom:
                return marginBottom;



            case FontSize:
                return fontSize;

            case FontOutlineSize:
                return outlineSize;

            case FontShadowSize:
                return shadowSize;

            case FontShadowOffsetX:
                return shadowOffsetX;

            case FontShadowOffsetY:
                return shadowOffsetY;



            case PivotX:
                return pivotX;

            case PivotY:
                return pivotY;

            case Rotation:
                return rotation;

            case Scale:
                return scale;

            case ScaleX:
                return scaleX;
            
            case ScaleY:
                return scaleY;
            
            default:
                // FloatShaderProperty is the only default case that can return data. The value
                // comes from a numberProperties entry whose floatPropertyName.propertyName equals
                // shaderPropertyName. Because of the ?. operator, an entry with no
                // floatPropertyName compares as null.
                if(FloatShaderProperty == property)
                {
                    var prop = Arrays.FindNonNull( numberProperties, n => n.floatPropertyName?.propertyName == shaderPropertyName );
                    
                    // A found entry without a number still returns null, so callers keep searching
                    // the next layer.
                    if(prop != null && prop.number != null)
                    {
                        return prop.number;
                    }
                }

                return null;
        }
        
    }

    /// <summary>
    /// Writes the field for a property. The default label sits first but C# picks cases by value,
    /// so only properties without a field reach it, and FloatShaderProperty or BorderWeight are
    /// ignored.
    /// </summary>
    public void SetUIStyleNumberProperty( UIStyleNumberProperty property, UINumber number )
    {
        switch( property )
        {
            default:
            return;

            case Left:
                left = number;
                break;

            case Right:
                right = number;
                break;

            case Top:
                top = number;
                break;

            case Bottom:
                bottom = number;
                break;

            case HorizontalAlignment:
                horizontalAlignment = number;
                break;

            case VerticalAlignment:
                verticalAlignment = number;
                break;

            case VerticalPlacement:
                verticalPlacement = number;
                break;

            case ElementSpacing:
                elementSpacing = number;
                break;

            case LineSpacing:
                lineSpacing = number;
                break;

            case Width:
                width = number;
                break;

            case Height:
                height = number;
                break;

            case Margin:
                margin = number;
                break;

            case MarginLeft:
                marginLeft = number;
                break;

            case MarginRight:
                marginRight = number;
                break;

            case MarginTop:
                marginTop = number;
                break;

            case MarginBottom:
                marginBottom = number;
                break;

            case FontSize:
                fontSize = number;
                break;

            case FontOutlineSize:
                outlineSize = number;
                break;

            case FontShadowSize:
                shadowSize = number;
                break;

            case FontShadowOffsetX:
                shadowOffsetX = number;
                break;

            case FontShadowOffsetY:
                shadowOffsetY = number;
                break;

            case PivotX:
                pivotX = number;
                break;

            case PivotY:
                pivotY = number;
                break;

            case Rotation:
                rotation = number;
                break;

            case Scale:
                scale = number;
                break;

            case ScaleX:
                scaleX = number;
                break;

            case ScaleY:
                scaleY = number;
                break;

        }        
    }


    /// <summary>
    /// Reports a fixed 1 by 1 size for the style resource itself.
    /// </summary>
    public Vector2 GetUISize()
    {
        return new Vector2( 1, 1 );
    }


    /// <summary>
    /// A style carries no selector flags. Both getters return UISelectorFlag.NoFlags, and the add,
    /// remove and update methods below change nothing.
    /// </summary>
    public List<UISelectorFlag> GetUISelectorFlags()
    {
        return UISelectorFlag.NoFlags;
    }

    public List<UISelectorFlag> GetParentUISelectorFlags()
    {
        return UISelectorFlag.NoFlags;
    }

    public void AddUISelectorFlag( UISelectorFlag flag, string reference = "" )
    {

    }

    public void RemoveUISelectorFlag( UISelectorFlag flag, string reference = "" )
    {

    }

    public void UpdateParentUISelectorFlags()
    {
        
    }


    /// <summary>
    /// Uses the same order as the number overload: matching selector styles in array order, then
    /// this style's own field through the two-argument overload.
    /// </summary>
    public UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        for( var a = 0; a < selectorStyles.Length; a++ )
        {
            if( selectorStyles[ a ] == null || selectorStyles[ a ].style == null )
            {
                continue;
            }

            var s = selectorStyles[ a ];

            if( s.selector == null || s.selector.Selects( source ) )
            {
                var uiColor = s.style.GetUIStyleColorProperty( property, shaderPropertyName );
                if( uiColor != null )
                {
                    return uiColor;
                }
            }
        }

        return this.GetUIStyleColorProperty( property, shaderPropertyName );
    }

    /// <summary>
    /// Covers the five color fields plus ColorShaderProperty; any other property leaves the switch
    /// and returns null.
    /// </summary>
    public UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName )
    {
        switch( property )
        {


            case FontColor:
            return fontColor;

            case FontOutlineColor:
            return outlineColor;

            case FontShadowColor:
            return shadowColor;

            case ModulationColor:
            return modulationColor;

            case SelfModulationColor:
            return selfModulationColor;

            case ColorShaderProperty:
            // A matching entry whose color is null also yields null, so callers move on to the
            // next layer.
            var prop = Arrays.FindNonNull( colorProperties, c => c.colorPropertyName?.propertyName == shaderPropertyName );
            if(prop == null)
                return null;

            return prop.color;
            
        }

        return null;
    }
    

    /// <summary>
    /// Walks the style-parent chain only: this container with its selectors, then parentStyle, then
    /// that style's parent, until a value is found or a link is null. source is passed unchanged,
    /// so every style's selectors test the original element. Scene ancestors are not consulted.
    /// </summary>
    public static UINumber GetReferenceableNumberProperty( UIStylePropertyContainer container, UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if(container == null)
        {
            return null;
        }

        var result = container.GetUIStyleNumberProperty( property, shaderPropertyName, source );

        if(result != null)
        {
            return result;
        }

        return GetReferenceableNumberProperty( container.GetUIStyleParent(), property, shaderPropertyName, source );
    }

    /// <summary>
    /// Same chain walk as the number version, for colors.
    /// </summary>
    public static UIColor GetReferenceableColorProperty( UIStylePropertyContainer container, UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if(container == null)
        {
            return null;
        }
        
        var result = container.GetUIStyleColorProperty( property, shaderPropertyName, source );

        if(result != null)
        {
            return result;
        }

        return GetReferenceableColorProperty( container.GetUIStyleParent(), property, shaderPropertyName, source );
    }

    /// <summary>
    /// Transitions for number properties in this list can also come from scene ancestors. The same
    /// list decides value inheritance in GetUINumberProperty, so the two must match. Example: a
    /// FontSize change on a label with no transition of its own can use one declared on an ancestor
    /// panel; a Width change cannot.
    /// </summary>
    public static UINumberTransition GetTransition( UIStylePropertyContainer container, UIStyleNumberProperty property, string shaderPropertyName )
    {
        if( property == BorderWeight ||
            property == ElementSpacing ||
            property == FontSize ||
            property == LineSpacing ||
            property == Margin ||
            property == Rotation )
        {
            return _GetTransition( true, container, property, shaderPropertyName );
        }

        return _GetTransition( false, container, property, shaderPropertyName );
    }
    
    /// <summary>
    /// Order of the search: the container's own numberTransitions, then its style-parent chain,
    /// then the scene ancestors, which are searched only for an inheritable property on a Control.
    /// </summary>
    static UINumberTransition _GetTransition( bool inheritable, UIStylePropertyContainer container, UIStyleNumberProperty property, string shaderPropertyName )
    {
        if(container == null)
        {
            return null;
        }

        var transitions = container.GetNumberTransitions();
        // A null transitions array counts as no match, and null entries are skipped by the
        // predicate.
        var transitionIndex = transitions == null ? -1 : Arrays.FindIndex( transitions, t => t != null && t.Matches( property, shaderPropertyName ) );

        if(transitionIndex != -1)
        {
            return transitions[ transitionIndex ];
        }


        var parentStylePropertyContainer = container.GetUIStyleParent();

        if(parentStylePropertyContainer != null)
        {
            // The parent is queried as non-inheritable, so this recursion follows only parentStyle
            // links and never starts a scene walk from a style.
            var parentTransition = _GetTransition( false, parentStylePropertyContainer, property, shaderPropertyName );
            if(parentTransition != null)
            {
                return parentTransition;
            }
        }

        // Styles and other containers that are not Controls have no scene ancestors to search.
        if( container is not Control || !inheritable )
        {
            return null;
        }

        var control = container as Control;
            
        UINumberTransition parentTransitionn = null;
        // Each ancestor that is a style container is asked with inheritable true. Its own
        // transitions and style parents count, and it can search above itself. The callback
        // returns true once a transition is found.
        NodesWalker.Get().GetInParents( control, (it)=>
        {
            if(!(it is UIStylePropertyContainer))  {return false;}
            var c = (UIStylePropertyContainer)it;
            parentTransitionn = UIStyle._GetTransition( true, c, property, shaderPropertyName );
            return parentTransitionn != null;
        });

        return parentTransitionn;
    }

    /// <summary>
    /// Returns the first non-null TransitionSettingsAll along the style-parent chain; scene
    /// ancestors are not searched.
    /// </summary>
    public static TransitionSettingsAll GetTransitionSettingsAll( UIStylePropertyContainer container )
    {
        if(container == null)
        {
            return null;
        }

        var transitionSettings = container.GetTransitionSettingsAll();

        if(transitionSettings != null)
        {
            return transitionSettings;
        }
        
        var stylePropertyContainer = container.GetUIStyleParent();

        
        if(stylePropertyContainer == null)
        {
            return null;
        }

        return GetTransitionSettingsAll( stylePropertyContainer );
    }

    
    /// <summary>
    /// Picks settings for a color property. It takes the matching transition's own settings when
    /// present, then the container's TransitionSettingsAll, then repeats the search on the style
    /// parent. GetTransition already searches style parents and, for inheritable colors, scene
    /// ancestors, so a transition with settings found there wins over this container's general
    /// settings.
    /// </summary>
    public static TransitionSettings GetTransitionSettings( UIStylePropertyContainer container, UIStyleColorProperty colorProperty, string shaderPropertyName )
    {
        var transition = GetTransition( container, colorProperty, shaderPropertyName );

        if(transition != null && transition.settings != null)
        {
            return transition.settings;
        }

        var transitionSettings = container.GetTransitionSettingsAll();

        if(transitionSettings != null)
        {
            return transitionSettings;
        }
        
        var stylePropertyContainer = container.GetUIStyleParent();

        
        if(stylePropertyContainer == null)
        {
            return null;
        }

        return GetTransitionSettings( stylePropertyContainer, colorProperty, shaderPropertyName );
    }


    /// <summary>
    /// Same order as the color overload, for number properties.
    /// </summary>
    public static TransitionSettings GetTransitionSettings( UIStylePropertyContainer container, UIStyleNumberProperty  numberProperty, string shaderPropertyName )
    {
        var transition = GetTransition( container, numberProperty, shaderPropertyName );

        if(transition != null && transition.settings != null)
        {
            return transition.settings;
        }

        var transitionSettings = container.GetTransitionSettingsAll();

        if(transitionSettings != null)
        {
            return transitionSettings;
        }
        
        var stylePropertyContainer = container.GetUIStyleParent();

        
        if(stylePropertyContainer == null)
        {
            return null;
        }

        return GetTransitionSettings( stylePropertyContainer, numberProperty, shaderPropertyName );
    }

    /// <summary>
    /// The inheritable color set for transitions; it must match the set in GetUIColorProperty.
    /// </summary>
    public static UIColorTransition GetTransition( UIStylePropertyContainer container, UIStyleColorProperty property, string shaderPropertyName )
    {
        if( property == FontColor ||
            property == FontOutlineColor ||
            property == FontShadowColor ||
            property == ColorShaderProperty )
        {
            return _GetTransition( true, container, property, shaderPropertyName );
        }

        return _GetTransition( false, container, property, shaderPropertyName );
    }
    
    /// <summary>
    /// Same search order as the number version: own colorTransitions, then the style-parent chain
    /// as non-inheritable, then scene ancestors for inheritable colors on a Control. Each step is
    /// logged while debugInfo is set.
    /// </summary>
    static UIColorTransition _GetTransition( bool inheritable, UIStylePropertyContainer container, UIStyleColorProperty property, string shaderPropertyName )
    {
        var transitions = container.GetColorTransitions();

        if(debugInfo != null)
        {
            var tLength = transitions == null ? -1 : transitions.Length;
            Nodes.LogInfo( debugInfo, "Own transition:", HierarchyName.OfAny(container, " ▸ "), " , ", tLength );
            if(transitions!= null)
            {
                // Lists the property of every own transition for the trace.
                Nodes.LogInfo( debugInfo, transitions.Map(t=>t.property).ToList().Join(", ") ); 
            }
        }
            
        var transition = Arrays.Find( transitions, t => t != null && t.Matches( property, shaderPropertyName ) );

        if(transition != null)
        {
            return transition;
        }
        
        var parentStylePropertyContainer = container.GetUIStyleParent();
        if(parentStylePropertyContainer != null)
        {
            if(debugInfo != null)
            {
                Nodes.LogInfo( debugInfo, "Found Style Parent:", HierarchyName.OfAny(container, " ▸ "), " , " , HierarchyName.OfAny(parentStylePropertyContainer, " ▸ ") );
            }

            // Non-inheritable recursion, so only parentStyle links are followed from here.
            var parentTransition = _GetTransition( false, parentStylePropertyContainer, property, shaderPropertyName );
            if(parentTransition != null)
            {
                if(debugInfo != null)
                {
                    Nodes.LogInfo( debugInfo, "Found Style Parent Transition:", HierarchyName.OfAny(container, " ▸ "), " , " , HierarchyName.OfAny(parentStylePropertyContainer, " ▸ ") );
                }
                return parentTransition;
            }

            if(debugInfo != null)
            {
                Nodes.LogInfo( debugInfo, "No Style Parent Transition:", HierarchyName.OfAny(container, " ▸ "), " , " , HierarchyName.OfAny(parentStylePropertyContainer, " ▸ ") );
            }
        }

        // Non-Control containers and non-inheritable properties end the search here with null.
        if( container is not Control || !inheritable )
        {
            if(debugInfo != null)
            {
                Nodes.LogInfo( debugInfo, "Container is null/! inheritable", container, inheritable );
            }

            return null;
        }

        var control = container as Control;
            
        UIColorTransition parentTransitionn = null;

        if(debugInfo != null)
        {
            Nodes.LogInfo( debugInfo, "Checking parents:", HierarchyName.Of(control, " ▸ ") );
        }

        // Ancestors that are not style containers return false and are passed over; a found
        // transition returns true.
        NodesWalker.Get().GetInParents( control, (it)=>
        {
            if(debugInfo != null)
            {
                  Nodes.LogInfo( debugInfo, "Processing Parent:", HierarchyName.Of(it, " ▸ ") );
            }
          
            if(!(it is UIStylePropertyContainer))  
            {
                if(debugInfo != null)
                {
                    Nodes.LogInfo( debugInfo, "Not a style container:" );
                }
                return false;
            }

            var c = (UIStylePropertyContainer)it;
            parentTransitionn = UIStyle._GetTransition( true, c, property, shaderPropertyName );
            if(debugInfo != null)
            {
                Nodes.LogInfo( debugInfo, "Transition of parent:", parentTransitionn );
            }
            return parentTransitionn != null;
        });

        if(debugInfo != null)
        {
            Nodes.LogInfo( debugInfo, "Processing Parents done, result:", parentTransitionn );
        }
        
        return parentTransitionn;
    }

    /// <summary>
    /// Returns the font size in pixels for a control, or 12 when the control is null or
    /// UIHolder.GetUI finds no UI for it. The nearest style container, either the control itself or
    /// one found in its parents, has its FontSize computed through UINumber.Compute. With no
    /// container, the UI's X_computedFontSizePixels is returned.
    /// </summary>
    public static float GetCurrentFontSize( Control n )
    {
        if(n == null)
        {
            return 12;
        }

        var ui = UIHolder.GetUI( n );
        if(ui == null)
        {
            return 12;
        }

        var container = n as UIStylePropertyContainer;

        if(container == null)
        {
            container = UIStylePropertyContainer.FindInParents(n);
        }

        if(container == null)
        {
            return ui.X_computedFontSizePixels;
        }

        var size = UINumber.Compute( container as Control, UIStyleNumberProperty.FontSize, 0, 100 );

        return size;
    }

    /// <summary>
    /// Runs the full inheritable lookup: the own value with selectors, then the style-parent chain,
    /// then scene ancestors. A style-container ancestor is resolved through its selectors and
    /// style-parent chain but starts no scene walk of its own. Example: a label whose style and
    /// style parents have no margin takes the margin of the first ancestor container that defines
    /// one.
    /// </summary>
    public static UINumber GetInheritableNumberProperty( UIStylePropertyContainer container, UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if(container == null)
        {
            return null;
        }

        var result = container.GetUIStyleNumberProperty( property, shaderPropertyName, source );
    
        if(result != null)
        {
            return result;
        }

        var styleParentResult = GetReferenceableNumberProperty( container.GetUIStyleParent(), property, shaderPropertyName, source );

        if(styleParentResult != null)
        {
            return styleParentResult;
        }


        if( container is not Control)
        {
            return null;
        }

        var control = container as Control;
            
        UINumber parentNumber = null;
        NodesWalker.Get().GetInParents( control, (it)=>
        {
            // UI nodes are checked before the container test, so a UI that is not a style
            // container can still supply the number.
            var ui = it as UI;

            if(ui != null)
            {
                var num = ui.GetUINumber( property );
                if(num != null)
                {
                    parentNumber = num;
                    return true;
                }
            }


            if(!(it is UIStylePropertyContainer))  {return false;}
            var c = (UIStylePropertyContainer)it;
            // source stays the original element, so each ancestor's selectors are tested against
            // it rather than against the ancestor.
            parentNumber = GetReferenceableNumberProperty( c, property, shaderPropertyName, source );
            return parentNumber != null;
        });

        return parentNumber;
    }

    /// <summary>
    /// Same layers as the number version, except scene ancestors contribute only through the
    /// style-container test; colors have no UI node shortcut.
    /// </summary>
    public static UIColor GetInheritableColorProperty( UIStylePropertyContainer container, UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if(container == null)
        {
            return null;
        }

        var result = container.GetUIStyleColorProperty( property, shaderPropertyName, source );
    
        if(result != null)
        {
            return result;
        }

        var styleParentResult = GetReferenceableColorProperty( container.GetUIStyleParent(), property, shaderPropertyName, source );

        if(styleParentResult != null)
        {
            return styleParentResult;
        }


        if( container is not Control)
        {
            return null;
        }

        var control = container as Control;
            
        UIColor parentColor = null;
        NodesWalker.Get().GetInParents( control, (it)=>
        {

            if(!(it is UIStylePropertyContainer))  {return false;}
            var c = (UIStylePropertyContainer)it;
            parentColor = GetReferenceableColorProperty( c, property, shaderPropertyName, source );
            return parentColor != null;
        });

        return parentColor;
    }

    /// <summary>
    /// Enum value 0 means unset. Only the direct style parent is asked, and its value is returned
    /// as is, so a 0 there comes back unchanged. A null container or a missing parent gives
    /// UIPosition.___.
    /// </summary>
    public static UIPosition Position( UIStylePropertyContainer container )
    {
        if( container == null )
        {
            return UIPosition.___;
        }

        var position = container.GetUIPosition();
        if( position != 0 )
        {
            return position;
        }

        var parent = container.GetUIStyleParent();

        if( parent == null )
        {
            return UIPosition.___;
        }

        return parent.GetUIPosition();
    }

    /// <summary>
    /// Same rule as Position, for layout: own value if non-zero, else the direct style parent's
    /// value.
    /// </summary>
    public static UILayout Layout( UIStylePropertyContainer container )
    {
        if( container == null )
        {
            return UILayout.___;
        }

        var layout = container.GetUILayout();
        if( layout != 0 )
        {
            return layout;
        }

        var parent = container.GetUIStyleParent();

        if( parent == null )
        {
            return UILayout.___;
        }

        return parent.GetUILayout();
    }


    /// <summary>
    /// Same rule as Position, for line wrap.
    /// </summary>
    public static UILineWrap LineWrap( UIStylePropertyContainer container )
    {
        if( container == null )
        {
            return UILineWrap.___;
        }

        var lineWrap = container.GetUILineWrap();
        if( lineWrap != 0 )
        {
            return lineWrap;
        }

        var parent = container.GetUIStyleParent();

        if( parent == null )
        {
            return UILineWrap.___;
        }

        return parent.GetUILineWrap();
    }


    /// <summary>
    /// Returns the own font, else the direct style parent's font; deeper style parents are not
    /// searched.
    /// </summary>
    static Font GetFontFromOwnOrStyleParent( UIStylePropertyContainer container )
    {
        if(container == null)
        {
            return null;
        }

        var font = container.GetFont();

        if(font != null)
        {
            return font;
        }

        var parent = container.GetUIStyleParent();

        if(parent == null)
        {
            return null;
        }

        return parent.GetFont();
    }

    /// <summary>
    /// Searches the container and its style parent, then each scene ancestor that is a style
    /// container, again with one style-parent level. When nothing is found, it uses the defaultFont
    /// of the UI settings returned by UI.Get. A null UI or null settings leaves the result null.
    /// </summary>
    public static Font Font( UIStylePropertyContainer container )
    {
        var font = GetFontFromOwnOrStyleParent( container );

        if(font != null)
        {
            return font;
        }

        if( container is not Control)
        {
            return null;
        }
        
        var control = container as Control;
        font = null;
        
        NodesWalker.Get().GetInParents( control, ( it )=>
        {
            if(!(it is UIStylePropertyContainer))  {return false;}
            var c = (UIStylePropertyContainer)it;
            font = GetFontFromOwnOrStyleParent( c );
            return font != null;
        });

        if(font == null)
        {
            var ui = UI.Get( control );
            if(ui != null)
            {
                if(ui.settings != null)
                {
                    return ui.settings.defaultFont;
                }
            }
        }

        return font;
    }

    /// <summary>
    /// Routes a number lookup. Properties in this list also inherit from scene ancestors; all
    /// others resolve only through selectors and the style-parent chain. Example: ElementSpacing
    /// missing on a container can come from an ancestor, while Height cannot.
    /// </summary>
    public static UINumber GetUINumberProperty( UIStylePropertyContainer container, UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if( property == BorderWeight ||
            property == ElementSpacing ||
            property == FontSize ||
            property == LineSpacing ||
            property == Margin ||
            property == Rotation )
        {
            return GetInheritableNumberProperty( container, property, shaderPropertyName, source );
        }

        return GetReferenceableNumberProperty( container, property, shaderPropertyName, source );
    }

    /// <summary>
    /// Routes a color lookup. Font, outline, shadow and shader colors inherit from scene ancestors,
    /// while modulation colors stop at the style-parent chain.
    /// </summary>
    public static UIColor GetUIColorProperty( UIStylePropertyContainer container, UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
    {
        if( property == FontColor ||
            property == FontOutlineColor ||
            property == FontShadowColor ||
            property == ColorShaderProperty )
        {
            return GetInheritableColorProperty( container, property, shaderPropertyName, source );
        }

        return GetReferenceableColorProperty( container, property, shaderPropertyName, source );
    }

}
