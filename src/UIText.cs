/*
 * A Godot Label that takes its text from a localized string and its look from exported style
 * values, a parent style and its owning UI. The locale, font and parentStyle setters act at once.
 * Number and color style values are read through GetUIStyleNumberProperty and
 * GetUIStyleColorProperty, computed into CachedLabelSettings during Update, and turned into a new
 * LabelSettings only when one of them changed. Dirty state is kept in flags and a layout counter
 * that IsDirty reports and ResetDirtyFlags winds down. Hovering adds a selector flag under this
 * node's own reference and can apply a cursor until the mouse leaves.
 */
using Godot;
using System;

using System.Collections.Generic;
using System.Linq;

namespace Welnevio
{
    [GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/UIText.svg")]
    [Tool]
    public partial class UIText:Label, UIStylePropertyContainerNode, iLocalizable, UIHolderControl, IAssemblyReload
    {
        /// <summary>
        /// Backing field for locale; read by UpdateLocalization when it rewrites Text.
        /// </summary>
        private LocalizedString _locale;

        [Export]
        public LocalizedString locale
        {
            get { return _locale; }
            // Assigning a locale rewrites Text at once unless localization is disabled, so no
            // separate refresh call is needed after setting it.
            set
            {
                _locale = value;
                UpdateLocalization();
            }
        }

        /// <summary>
        /// Wraps a raw string with LocaleText.Create and assigns it through the locale setter, so
        /// the label text is updated immediately.
        /// </summary>
        public void Set( string value )
            => locale = LocaleText.Create( value );

        /// <summary>
        /// The getter always returns false, so in the inspector this works as a button: checking it
        /// reapplies localization when set to true, and the font is reapplied on any assignment.
        /// </summary>
        [Export]
        public bool refreshText{ get =>  false; set
        {
            if( value ) UpdateLocalization();
            UpdateFont();
        }}


        [Export]
        public bool disableLocalization = false;
        /// <summary>
        /// Copies the resolved localized string into Text and marks the text dirty so the next
        /// Update remeasures the size. When disableLocalization is true, Text is left exactly as it
        /// is.
        /// </summary>
        public void UpdateLocalization()
        {
            if(disableLocalization)
                return;


            this.Text = LocalizedString.Get( _locale );
            _textDirty = true;
        }

        /// <summary>
        /// Reapplies the localized text and the font after a script assembly reload.
        /// </summary>
        public void OnAssemblyReloaded()
        {
            UpdateLocalization();
            UpdateFont();
        }

        /// <summary>
        /// When true, Update sizes the label to its minimum size; when false it uses the computed
        /// width and height styles.
        /// </summary>
        [Export]
        public bool alwaysMinimumSize = true;

        private UIStyle _parentStyle;
        [Export]
        public UIStyle parentStyle
        {
            get { return _parentStyle; }
            // Changing the parent style can change the resolved font, so UpdateFont runs on every
            // assignment.
            set
            {
                _parentStyle = value;
                UpdateFont();
            }
        }

        /// <summary>
        /// Backing field for font; the setter calls UpdateFont so the theme override follows the
        /// new value.
        /// </summary>
        private Godot.Font _font;

        [ExportGroup("Font")]
        [Export]
        public Godot.Font font
        {
            get { return _font; }
            set
            {
                _font = value;
                UpdateFont();
            }
        }

        public Godot.Font GetFont()
            => font;

        /// <summary>
        /// The font comes from UIStyle.Font for this node, not directly from the font field. Only a
        /// non-null result replaces the "font" theme override, so a null result leaves any earlier
        /// override in place.
        /// </summary>
        void UpdateFont()
        {
            Godot.Font currentFont = UIStyle.Font( this );

            if(currentFont != null)
            {
                RemoveThemeFontOverride("font");
                AddThemeFontOverride("font", currentFont);
                _textDirty = true;
            }
        }

        /// <summary>
        /// These exported style numbers and colors are not applied directly; Update reads them
        /// through GetUIStyleNumberProperty and GetUIStyleColorProperty and computes them through
        /// CachedLabelSettings.
        /// </summary>
        [Export]
        public UINumber fontSize;

        [Export]
        public UIColor fontColor;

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

        /// <summary>
        /// Width and height are also the style values Update uses for sizing, with the measured
        /// minimum size as their base.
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
        

        [ExportGroup("Position")]
        [Export]
        public UIPosition position;

        /// <summary>
        /// Returned by GetUILineWrap.
        /// </summary>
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

        [ExportGroup("Modulation")]
        [Export]
        public UIColor modulationColor;

        [Export]
        public UIColor selfModulationColor;

        /// <summary>
        /// Generated once per instance, so the hover flag's reference is distinct from references
        /// other callers use for the same flag.
        /// </summary>
        private string hoverID = IDGenerator.GenerateID();

        /// <summary>
        /// Maps each selector flag to the references that requested it; _selectorFlags is rebuilt
        /// from its keys on every add or remove.
        /// </summary>
        private MapList<UISelectorFlag , string> _selectorFlagReferenceCounter = new MapList< UISelectorFlag , string >();
        private List<UISelectorFlag> _selectorFlags =  new List<UISelectorFlag>();
        /// <summary>
        /// Returned by GetParentUISelectorFlags.
        /// </summary>
        List<UISelectorFlag> _parentSelectorFlags =  new List<UISelectorFlag>();
        
        /// <summary>
        /// Kept so MouseExited clears the same cursor that MouseEntered applied.
        /// </summary>
        private UICursor appliedCursor = null;

        /// <summary>
        /// Distance from this node to its owning UI; set to -1 when no UI is found or the node
        /// leaves the tree.
        /// </summary>
        private int _uiAncestorDepth = 0;

        [ExportGroup("Transitions")]
        [Export]
        public TransitionSettingsAll transitionSettings;

        [Export]
        public UINumberTransition[] numberTransitions =  new UINumberTransition[ 0 ];
        /// <summary>
        /// Public lists of running transitions, exposed through the GetActive methods.
        /// </summary>
        public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> activeNumberTransitions = new List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>>();

        [Export]
        public UIColorTransition[] colorTransitions =  new UIColorTransition[ 0 ];
        public List<ActiveStyleTransition<UIColor,   UIStyleColorPropertyAndName>> activeColorTransitions = new List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>>();
        

        /// <summary>
        /// Lazily created by uiTextLabelSettings and replaced by a copy on each assignment.
        /// </summary>
        private LabelSettings _labelSettings;


        [ExportGroup("Pointer")]
        [Export]
        public UICursor hoverCursor;

        /// <summary>
        /// When false, _GuiInput ignores all input and none of the click actions fire.
        /// </summary>
        [Export]
        public bool handleMouseEvents = false;


        [Export]
        public Action onLeftClick;

        [Export]
        public Action onMiddleClick;

        [Export]
        public Action onRightClick;
        
        /// <summary>
        /// Hooks hover handling: entering adds the Hover flag under hoverID, marks the node dirty
        /// and applies the resolved hover cursor if there is one; leaving removes the flag and
        /// clears that cursor.
        /// </summary>
        public override void _Ready()
        {
            MouseEntered += ()=>
            {
                AddUISelectorFlag( UISelectorFlag.Hover , hoverID  );
                UIStylePropertyContainers.SetDirty( this );

                UICursor cursor = UIStyle.ResolveHoverCursor(  this );

                if( cursor != null )
                {
                    cursor.ApplyCursor( this );
                    appliedCursor = cursor;

                    Nodes.LogInfo( this, "Set Cursor on Hover:", appliedCursor );
                }
            };

            // Removing the flag with the same hoverID reference undoes exactly the entry added on
            // hover.
            MouseExited += ()=>
            {
                RemoveUISelectorFlag( UISelectorFlag.Hover , hoverID  );
                UIStylePropertyContainers.SetDirty( this );

                if( appliedCursor != null )
                {
                    Nodes.LogInfo( this,  "Reset Cursor on Exit" );
                    appliedCursor.ClearCursor( this );
                }
            };
        }


        private bool _isAnimated = false;
        /// <summary>
        /// A countdown rather than a bool: SetLayoutDirtyFlag sets it to 3 and each ResetDirtyFlags
        /// lowers it by one, so the node stays dirty for three resets.
        /// </summary>
        private int _isLayoutDirty = 3;
        private bool _styleDirty = true;
        /// <summary>
        /// Read by Update to decide whether the size must be recomputed.
        /// </summary>
        private bool _textDirty = true;

        /// <summary>
        /// Calls GetUI with false because GetUI with true would call back into this method.
        /// </summary>
        public void ComputeUIAncestorDepth()
            => SetUIAncestorDepth( NodesWalker.Get().GetAncestorDistance( this , GetUI( false ) ) );
        

        public void SetUIAncestorDepth( int depth )
        {
            _uiAncestorDepth = depth;
        }

        public int GetUIAncestorDepth()
        {
            return _uiAncestorDepth;
        }

        /// <summary>
        /// Recomputes the depth each time the node enters the tree, since the ancestor chain may
        /// differ from the last time.
        /// </summary>
        public override void _EnterTree()
        {
            ComputeUIAncestorDepth();
        }

        /// <summary>
        /// Dropping the cached UI and setting depth to -1 forces a fresh lookup after the node is
        /// reparented.
        /// </summary>
        public override void _ExitTree()
        {
            ui = null;            
            _uiAncestorDepth = -1;
        }


        /// <summary>
        /// Clears the flag references before the base dispose runs.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            _selectorFlagReferenceCounter.Clear();
            base.Dispose( disposing );
        }

        public void AddUISelectorFlag( UISelectorFlag flag, string reference = "" )
           => SetSelectorFlagReference( flag , reference , true );
        
        public void RemoveUISelectorFlag( UISelectorFlag flag, string reference = "" )
           => SetSelectorFlagReference( flag , reference , false );

        /// <summary>
        /// Adding uses AddIfNotPresent, so repeating the same flag and reference adds nothing.
        /// Change is judged only by the number of distinct flags: with Hover already held by
        /// hoverID, adding Hover with a second reference leaves the count at 1, so no SetDirty
        /// happens here.
        /// </summary>
        private void SetSelectorFlagReference( UISelectorFlag flag, string reference , bool enable )
        {
            if( enable )
                _selectorFlagReferenceCounter.AddIfNotPresent( flag , reference );
            else
                _selectorFlagReferenceCounter.Remove( flag , reference );

            int lastCount = _selectorFlags.Count;
            
            _selectorFlags = new List<UISelectorFlag>( _selectorFlagReferenceCounter.Keys );

            bool flagsChanged = (lastCount != _selectorFlags. Count );

            // Parent flags are refreshed on every call, even when this node's flag count did not
            // change.
            UISelector.UpdateParentUISelectorFlags( this );

            if( flagsChanged )
                UIStylePropertyContainers.SetDirty( this );
        }

        public List<UISelectorFlag> GetUISelectorFlags()
            => _selectorFlags;

        public List<UISelectorFlag> GetParentUISelectorFlags()
            => _parentSelectorFlags;

        /// <summary>
        /// Only presses trigger actions, not releases, and each button is tested on its own.
        /// </summary>
        public override void _GuiInput(InputEvent inputEvent)
        {
            if( ! handleMouseEvents )
                return;

            if (inputEvent is InputEventMouseButton mouseButtonEvent)
            {
                if(mouseButtonEvent.Pressed)
                {
                    if (mouseButtonEvent.ButtonIndex == MouseButton.Left)
                        Action.Trigger( onLeftClick );
                    
                    if (mouseButtonEvent.ButtonIndex == MouseButton.Middle)
                        Action.Trigger( onMiddleClick );

                    if (mouseButtonEvent.ButtonIndex == MouseButton.Right)
                        Action.Trigger( onRightClick );
                }
            }
        }

        public TransitionSettingsAll GetTransitionSettingsAll()
            => transitionSettings;
        

        public UINumberTransition[] GetNumberTransitions()
            => numberTransitions;

        public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> GetActiveUINumberTransitions()
            => activeNumberTransitions;

        public UIColorTransition[] GetColorTransitions()
            => colorTransitions;

        public List<ActiveStyleTransition<UIColor,UIStyleColorPropertyAndName>> GetActiveUIColorTransitions()
            => activeColorTransitions;



        /// <summary>
        /// The getter creates an empty LabelSettings on first use and reassigns it to
        /// base.LabelSettings on every read. The setter stores a duplicate, so later edits to the
        /// passed resource do not reach this label.
        /// </summary>
        public Godot.LabelSettings uiTextLabelSettings
        {
            get
            {
                if( _labelSettings == null )
                {
                    _labelSettings = new LabelSettings();
                }

                 base.LabelSettings = _labelSettings;

                return _labelSettings;
            }

            set
            {
                _labelSettings = value.Duplicate() as LabelSettings;

                base.LabelSettings = _labelSettings;
            }
        }

        public UICursor GetHoverCursor( UIStylePropertyContainer container )
            => hoverCursor;

        public UIStyle GetUIStyleParent()
            => parentStyle;

        public void SetUIStyleParent( UIStyle uiStyle )
            => parentStyle = uiStyle;

        public UIPosition GetUIPosition()
            => position;

        public UILineWrap GetUILineWrap()
            => lineWrap;

        /// <summary>
        /// Returns UILayout.___ as this label's layout.
        /// </summary>
        public UILayout GetUILayout()
            => UILayout.___;


        /// <summary>
        /// This label has no shader colors or numbers, so both return null.
        /// </summary>
        public ShaderUIColor[] GetShaderUIColors()
            => null;

        public ShaderUINumber[] GetShaderUINumbers()
            => null;


        /// <summary>
        /// Maps each number property to its exported field. Any property not listed returns null,
        /// and shaderPropertyName and source are not used.
        /// </summary>
        public UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source = null )
        {
            switch( property )
            {
                case UIStyleNumberProperty.Width:        return width;
                case UIStyleNumberProperty.Height:       return height;

                case UIStyleNumberProperty.Margin:       return margin;
                case UIStyleNumberProperty.MarginLeft:   return marginLeft;
                case UIStyleNumberProperty.MarginRight:  return marginRight;
                case UIStyleNumberProperty.MarginTop:    return marginTop;
                case UIStyleNumberProperty.MarginBottom: return marginBottom;
                
                case UIStyleNumberProperty.Left:         return left;
                case UIStyleNumberProperty.Right:        return right;
                case UIStyleNumberProperty.Top:          return top;
                case UIStyleNumberProperty.Bottom:       return bottom;


                case UIStyleNumberProperty.PivotX:       return pivotX;
                case UIStyleNumberProperty.PivotY:       return pivotY;
                case UIStyleNumberProperty.Rotation:     return rotation;
                case UIStyleNumberProperty.Scale:        return scale;
                case UIStyleNumberProperty.ScaleX:       return scaleX;
                case UIStyleNumberProperty.ScaleY:       return scaleY;
                
                case UIStyleNumberProperty.FontSize:                return fontSize;
                case UIStyleNumberProperty.FontOutlineSize:         return outlineSize;
                case UIStyleNumberProperty.FontShadowSize:          return shadowSize;
                case UIStyleNumberProperty.FontShadowOffsetX:       return shadowOffsetX;
                case UIStyleNumberProperty.FontShadowOffsetY:       return shadowOffsetY;
            }

            return null;
        }

        /// <summary>
        /// Font size marks the text dirty, which makes Update remeasure; outline and shadow values
        /// set _styleDirty. Every call ends in SetLayoutDirtyFlag, including calls for a property
        /// not listed.
        /// </summary>
        public void SetUIStyleNumberProperty( UIStyleNumberProperty property, UINumber number )
        {
            switch( property )
            {
                case UIStyleNumberProperty.Left:    left = number;      break;
                case UIStyleNumberProperty.Right:   right = number;     break;
                case UIStyleNumberProperty.Top:     top = number;       break;
                case UIStyleNumberProperty.Bottom:  bottom = number;    break;
                
                case UIStyleNumberProperty.Width:   width = number;     break;
                case UIStyleNumberProperty.Height:  height = number;    break;
                
                case UIStyleNumberProperty.Margin:        margin = number;       break;
                case UIStyleNumberProperty.MarginLeft:    marginLeft = number;   break;
                case UIStyleNumberProperty.MarginTop:     marginTop = number;    break;
                case UIStyleNumberProperty.MarginRight:   marginRight = number;  break;
                case UIStyleNumberProperty.MarginBottom:  marginBottom = number; break;

                case UIStyleNumberProperty.FontSize:
                    fontSize = number;

                    _textDirty = true;
                break;
                
                case UIStyleNumberProperty.FontOutlineSize:
                    outlineSize = number;
                    _styleDirty = true;
                    break;

                case UIStyleNumberProperty.FontShadowSize:
                    shadowSize = number;
                    _styleDirty = true;
                    break;

                case UIStyleNumberProperty.FontShadowOffsetX:
                    shadowOffsetX = number;
                    _styleDirty = true;
                    break;

                case UIStyleNumberProperty.FontShadowOffsetY:
                    shadowOffsetY = number;
                    _styleDirty = true;
                    break;
                
                case UIStyleNumberProperty.PivotX:            pivotX = number;            break;
                case UIStyleNumberProperty.PivotY:            pivotY = number;            break;
                case UIStyleNumberProperty.Rotation:          rotation = number;          break;
                case UIStyleNumberProperty.Scale:             scale = number;             break;
                case UIStyleNumberProperty.ScaleX:            scaleX = number;            break;
                case UIStyleNumberProperty.ScaleY:            scaleY = number;            break;

            }
            
            SetLayoutDirtyFlag();
        }

        public Vector2 GetUISize()
            => GetSize();

        /// <summary>
        /// Clears the animation flag and counts the layout countdown down one step, never below 0:
        /// 3 becomes 2, 1 becomes 0 and 0 stays 0.
        /// </summary>
        public void ResetDirtyFlags()
        {
            _isAnimated = false;

            _isLayoutDirty  = Mathf.Max( 0 , _isLayoutDirty - 1 );
        }

        public void SetAnimatedFlag()
        {
            _isAnimated = true;
            UIStylePropertyContainers.SetDirty( this );
        }

        /// <summary>
        /// Restarts the three-step countdown and registers this node as dirty.
        /// </summary>
        public void SetLayoutDirtyFlag()
        {
            _isLayoutDirty = 3;
            UIStylePropertyContainers.SetDirty( this );
        }

        /// <summary>
        /// True while animated, while the layout countdown is above 0, or while style transitions
        /// are running.
        /// </summary>
        public bool IsDirty()
        {
            return _isAnimated ||
                   _isLayoutDirty != 0 ||
                   UIStylePropertyContainers.HasActiveTransitions( this );
        }

        /// <summary>
        /// Set by SetUI; when null, GetUI searches the ancestors instead.
        /// </summary>
        private UI ui = null;

        /// <summary>
        /// Holds the last computed style values so Update can tell which of them changed.
        /// </summary>
        private CachedLabelSettings cachedLabelSettings = new CachedLabelSettings();

        /// <summary>
        /// Computes the style values, rebuilds LabelSettings and modulation when any of them
        /// changed, and resizes only when text, font size or UI size changed.
        /// </summary>
        public void Update()
        {
            UI ui = GetUI( true );

            bool hasChanged = _textDirty || ui.fontSizeChanged || ui.sizeChanged;

            // On the first run and whenever the UI font size changes, the em of this node becomes
            // the base for relative font sizes.
            if( ui.fontSizeChanged || ! cachedLabelSettings.wasCreated )
            {
                cachedLabelSettings.fontSize.alternative = UINumber.em( this );
                cachedLabelSettings.fontSize.relative = UINumber.em( this );
            }

            cachedLabelSettings.fontSize.Compute( this );
            cachedLabelSettings.outlineSize.Compute( this );
            cachedLabelSettings.shadowSize.Compute( this );
            
            cachedLabelSettings.fontColor.Compute( this );
            cachedLabelSettings.modulationColor.Compute( this );
            cachedLabelSettings.selfModulationColor.Compute( this );
            
            // Outline color is computed only when the outline is visible, and the shadow offset
            // and color only when the shadow size is above 0.
            if( cachedLabelSettings.outlineSize.valueInt > 0 )
                cachedLabelSettings.outlineColor.Compute( this );
            
            if( cachedLabelSettings.shadowSize.valueInt > 0 )
            {
                cachedLabelSettings.shadowOffsetX.Compute( this );
                cachedLabelSettings.shadowOffsetY.Compute( this );
                cachedLabelSettings.shadowColor.Compute( this );
            }
            

            hasChanged = hasChanged || cachedLabelSettings.fontSize.changed;

            // A new LabelSettings is built on the first run or when any tracked value changed, and
            // the modulation colors are applied in the same step.
            if( cachedLabelSettings.HasChanged() || ! cachedLabelSettings.wasCreated )
            {
                uiTextLabelSettings = cachedLabelSettings.CreateLabelSettings();

                Modulate = cachedLabelSettings.modulationColor.color;
                SelfModulate = cachedLabelSettings.selfModulationColor.color;
            }
            
            // Without a text, font size or UI size change, the current size is kept.
            if( ! hasChanged )
                return;

            UpdateMinimumSize();

            if( alwaysMinimumSize )
            {
                // Autowrap is turned off for a moment so the minimum size is measured for the
                // unwrapped text, then turned back on.
                if( AutowrapMode == TextServer.AutowrapMode.Word )
                {
                    AutowrapMode = TextServer.AutowrapMode.Off;
                    Vector2 minimumSize = GetMinimumSize();
                    AutowrapMode = TextServer.AutowrapMode.Word;

                    // The measured size is the base of percentage values, as em is for the font
                    // size.
                    float minX = UINumber.Compute( this, UIStyleNumberProperty.Width,  minimumSize.X, minimumSize.X );
                    float minY = UINumber.Compute( this, UIStyleNumberProperty.Height, minimumSize.Y, minimumSize.Y );

                    // The minimum width is the smaller of the unwrapped width and the computed
                    // width style, with height left to the text: unwrapped 300 and a width style
                    // of 200 give 200, so the text wraps at 200.
                    CustomMinimumSize = new Vector2( Mathf.Min( minimumSize.X, minX ) , 0);
                }

                // After the optional width clamp, the label always takes its minimum size.
                Size = GetMinimumSize();
            }
            else
            {
                // The minimum size is the base for both width and height, so a width style
                // computes against the measured text width.
                Vector2 minSize = GetMinimumSize();
                
                float x = UINumber.Compute(  this, UIStyleNumberProperty.Width,  minSize.X, minSize.X );
                float y = UINumber.Compute(  this, UIStyleNumberProperty.Height, minSize.Y, minSize.Y );
                
                Size = new Vector2( x,y );
            }
        }

        public UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source = null )
        {
            switch( property )
            {
                case UIStyleColorProperty.FontColor:       return fontColor;
                case UIStyleColorProperty.FontOutlineColor: return outlineColor;
                case UIStyleColorProperty.FontShadowColor:  return shadowColor;

                
                case UIStyleColorProperty.ModulationColor:
                    return modulationColor;

                case UIStyleColorProperty.SelfModulationColor:
                    return selfModulationColor;
            }

            return null;
        }

        /// <summary>
        /// Stores the owning UI directly, optionally recomputing the depth.
        /// </summary>
        public void SetUI( UI ui, bool computeDepth = true )
        {
            this.ui = ui;

            if( computeDepth )
                ComputeUIAncestorDepth();
        }

        /// <summary>
        /// Returns the stored UI if set; otherwise finds the nearest UI ancestor without storing
        /// it, so the search repeats on later calls until SetUI is used.
        /// </summary>
        public UI GetUI( bool computeDepth = true )
        {
            if( ui != null )
                return ui;

            UI parentUI = Nodes.FindParentThatIs<UI>( this );

            if( parentUI == null )
            {
                // No UI above this node: depth is -1 and null is returned.
                _uiAncestorDepth = -1;
                return null;
            }

            if( computeDepth )
                ComputeUIAncestorDepth();

            return parentUI;
        }

        /// <summary>
        /// Cached computed values behind the label's LabelSettings; each field tracks its own
        /// change since its last computation.
        /// </summary>
        public class CachedLabelSettings
        {
            /// <summary>
            /// Font size is an integer with a minimum of 1.
            /// </summary>
            public CachedUINumber fontSize = CachedUINumber.AsInt( UIStyleNumberProperty.FontSize, "").SetMin( 1 );

            public CachedUINumber outlineSize = CachedUINumber.AsInt( UIStyleNumberProperty.FontOutlineSize, "" );
            public CachedUINumber shadowSize = CachedUINumber.AsInt( UIStyleNumberProperty.FontShadowSize, "" );
            public CachedUINumber shadowOffsetX = CachedUINumber.AsFloat( UIStyleNumberProperty.FontShadowOffsetX, "" );
            public CachedUINumber shadowOffsetY = CachedUINumber.AsFloat( UIStyleNumberProperty.FontShadowOffsetY, "" );

            

            public CachedUIColor fontColor = CachedUIColor.Create( UIStyleColorProperty.FontColor, "" );
            public CachedUIColor outlineColor = CachedUIColor.Create( UIStyleColorProperty.FontOutlineColor, "" );
            public CachedUIColor shadowColor = CachedUIColor.Create( UIStyleColorProperty.FontShadowColor, "" );
            
            public CachedUIColor modulationColor = CachedUIColor.Create( UIStyleColorProperty.ModulationColor, "" );
            public CachedUIColor selfModulationColor = CachedUIColor.Create( UIStyleColorProperty.SelfModulationColor, "" );

            /// <summary>
            /// Outline color counts as a change only when the outline size is above 0, and the
            /// shadow offsets and color only when the shadow size is above 0, matching what Update
            /// computes.
            /// </summary>
            public bool HasChanged()
            {
                if( fontSize.changed || outlineSize.changed || shadowSize.changed || fontColor.changed )
                    return true;

                if( modulationColor.changed || selfModulationColor.changed )
                    return true;

                if( outlineSize.valueInt > 0 && outlineColor.changed )
                    return true;

                if( shadowSize.valueInt > 0 )
                if( shadowOffsetX.changed || shadowOffsetY.changed || shadowColor.changed )
                    return true;

                return false;
            }

            private bool _wasCreated = false;

            public bool wasCreated => _wasCreated;
            
            /// <summary>
            /// Marks the cache as created and builds a fresh LabelSettings from the current values.
            /// </summary>
            public LabelSettings CreateLabelSettings()
            {
                _wasCreated = true;

                LabelSettings labelSettings = new LabelSettings();

                labelSettings.FontSize = fontSize.valueInt;
                labelSettings.OutlineSize = outlineSize.valueInt;
                labelSettings.ShadowSize = shadowSize.valueInt;

                labelSettings.FontColor = fontColor.color;

                // Outline color and shadow color and offset are set only when their size is above
                // 0; otherwise the new LabelSettings keeps its defaults for them.
                if( outlineSize.valueInt > 0 )
                    labelSettings.OutlineColor = outlineColor.color;

                if( shadowSize.valueInt > 0 )
                {
                    labelSettings.ShadowColor = shadowColor.color;
                    labelSettings.ShadowOffset = new Vector2( shadowOffsetX.value , shadowOffsetY.value );
                }

                return labelSettings;
            }
        }
    }
}
