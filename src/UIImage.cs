/*
 * Makes a Godot TextureRect take part in the UI styling system. It holds exported style values
 * (size, margins, position, rotation, scale, modulation, shader parameters, transitions, cursor)
 * and returns them through the container interface, one property at a time. An optional image type
 * is assigned to the node and is asked for shader values before the node's own lists. Selector
 * flags such as Hover are tracked per reference string, and changes mark the node dirty through
 * UIStylePropertyContainers. Update sizes the rect from the texture, sets modulation and writes
 * size, colour and number values into the material.
 */
using System.Collections.Generic;
using System.Linq;

using Godot;
using Godot.Collections;

namespace Welnevio
{
	[Tool, GlobalClass, Icon("res://addons/welnevio_action_library/Icons/UIImage.svg")]
	public partial class UIImage:TextureRect, UIStylePropertyContainerNode, IAssemblyReload
	{
		protected UIImageType _imageType;

		[Export]
		public UIImageType imageType
		{
			get
			{
				return _imageType;
			}
			set
			{
				// Clear runs on the old image type only when it is non-null and differs from the
				// new value. UpdateImageType still runs on every assignment, even a repeated one,
				// so the node's expand mode, stretch mode and material are reset before Assign.
				if
				(
					_imageType != value
					&&
					_imageType != null
				)
				{
					_imageType.Clear( this );
				}

				_imageType = value;
				UpdateImageType();
			}
		}

		/// <summary>
		/// Reference key for this node's own Hover flag, so the mouse handlers add and remove only
		/// this reference. Other references to Hover are left alone.
		/// </summary>
		private string hoverID = IDGenerator.GenerateID();

		/// <summary>
		/// Cached UI ancestor, set by SetUI and cleared on leaving the tree. _uiAncestorDepth
		/// becomes -1 when no UI parent is found or the node leaves the tree.
		/// </summary>
		private UI ui;
		private int _uiAncestorDepth;

		[Export] public UIStyle parentStyle;

		
		[ExportGroup("Size & Margins")]
		[Export] public UINumber width;
		[Export] public UINumber height;

		[Export] public UINumber margin;
		[Export] public UINumber marginLeft;
		[Export] public UINumber marginTop;
		[Export] public UINumber marginRight;
		[Export] public UINumber marginBottom;
		
		[ExportGroup("Position")]
		[Export] public UIPosition position;
		[Export] public UILineWrap lineWrap;
		[Export] public UINumber left;
		[Export] public UINumber top;
		[Export] public UINumber right;
		[Export] public UINumber bottom;
		
		[ExportGroup("Rotation & Scale")]
		[Export] public UINumber pivotX;
		[Export] public UINumber pivotY;
		[Export] public UINumber rotation;
		[Export] public UINumber scale;
		[Export] public UINumber scaleX;
		[Export] public UINumber scaleY;

		[ExportGroup("Modulation")]
		[Export] public UIColor modulationColor;
		[Export] public UIColor selfModulationColor;
		
		[ExportGroup("Shader Properties")]
		[Export] public ShaderUIColor[] colorProperties = new ShaderUIColor[ 0 ];
		[Export] public ShaderUINumber[] numberProperties = new ShaderUINumber[ 0 ];

		[ExportGroup("Transitions")]
		[Export] public TransitionSettingsAll transitionSettings;
		[Export] public UINumberTransition[] numberTransitions = new UINumberTransition[ 0 ];
		public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> activeNumberTransitions = new List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>>();
		[Export] public UIColorTransition[] colorTransitions = new UIColorTransition[ 0 ];		
		public List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>> activeColorTransitions = new List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>>();
		
		[ExportGroup("Pointer")]
		[Export] public UICursor hoverCursor;
		

		/// <summary>
		/// With computeDepth, the depth is recomputed right away. ComputeUIAncestorDepth then reads
		/// back the UI that was just cached through GetUI.
		/// </summary>
		public void SetUI( UI ui, bool computeDepth = true )
		{
			this.ui = ui;

			if( computeDepth )
			{
				ComputeUIAncestorDepth();
			}
		}

		/// <summary>
		/// A cached UI is returned without a search or a depth update. A UI found by searching the
		/// parents is returned but not stored, so every call repeats the search until SetUI caches
		/// one.
		/// </summary>
		public UI GetUI( bool computeDepth = true )
		{
			if( ui != null )
			{
				return ui;
			}

			UI uiParent = Nodes.FindParentThatIs<UI>( this );

			if( uiParent == null )
			{
				_uiAncestorDepth = -1;

				Nodes.LogInfo( this, "No UI in parents >", uiParent );
				return null;
			}

			// ComputeUIAncestorDepth calls back into GetUI with computeDepth false. Without that
			// flag, the two methods would call each other endlessly.
			if( computeDepth )
			{
				ComputeUIAncestorDepth();
			}

			return uiParent;
		}
		
		/// <summary>
		/// Resetting first means an image type that is removed or replaced leaves no material or
		/// sizing modes behind on the node.
		/// </summary>
		protected void UpdateImageType()
		{
			ResetImageType();

			if( _imageType != null )
			{
				_imageType.Assign( this );
			}
		}

        public override void _Ready()
        {
			// Hover is added and removed under hoverID, and the node is marked dirty each time so
			// hover-dependent styles are looked up again.
			MouseEntered += () =>
			{
				AddUISelectorFlag( UISelectorFlag.Hover, hoverID );
				UIStylePropertyContainers.SetDirty( this );
			};

			MouseExited += () =>
			{
				RemoveUISelectorFlag( UISelectorFlag.Hover, hoverID );
				UIStylePropertyContainers.SetDirty( this );
			};

			// Both _Ready and _EnterTree reapply the image type and the depth, so a node that is
			// re-added to the tree picks up its new parents.
			UpdateImageType();
			ComputeUIAncestorDepth();
        }

        public override void _EnterTree()
        {
			UpdateImageType();
			ComputeUIAncestorDepth();
        }

		public override void _ExitTree()
		{
			// Dropping the cached UI makes the next GetUI search the new parents after a reparent.
			ui = null;
			_uiAncestorDepth = -1;
		}

		public void OnAssemblyReloaded()
		{
			UpdateImageType();
		}

		public void ComputeUIAncestorDepth()
		{
			// The distance is measured from this node to whatever GetUI returns. The search runs
			// without computeDepth so it does not recurse.
			SetUIAncestorDepth( NodesWalker.Get().GetAncestorDistance( this, GetUI( computeDepth: false ) ) );
		}

		public void SetUIAncestorDepth( int depth )
		{
			_uiAncestorDepth = depth;
		}

		public int GetUIAncestorDepth()
		{
			return _uiAncestorDepth;
		}

		/// <summary>
		/// Defaults that apply before an image type assigns its own settings: ignore the texture
		/// size, scale to fit, no material.
		/// </summary>
		private void ResetImageType()
		{
			ExpandMode = ExpandModeEnum.IgnoreSize;
			StretchMode = StretchModeEnum.Scale;
			Material = null;
		}

		protected override void Dispose( bool disposing )
        {
			_selectorFlagReferenceCounter.Clear();
			base.Dispose( disposing );
        }

		/// <summary>
		/// Maps each selector flag to the references that hold it. The flag list is rebuilt from
		/// this map's keys.
		/// </summary>
		private MapList<UISelectorFlag, string> _selectorFlagReferenceCounter = new MapList<UISelectorFlag, string>();

		private List<UISelectorFlag> _selectorFlags = new List<UISelectorFlag>();
		private List<UISelectorFlag> _parentSelectorFlags = new List<UISelectorFlag>();
		public void AddUISelectorFlag( UISelectorFlag flag, string reference = "" )
		{
			SetSelectorFlagReference( flag, reference, true );
		}

		public void RemoveUISelectorFlag( UISelectorFlag flag, string reference = "" )
		{
			SetSelectorFlagReference( flag, reference, false );
		}

		/// <summary>
		/// AddIfNotPresent keeps a reference from being counted twice for the same flag. Parent
		/// flags are always recomputed, but the node is marked dirty only when the number of active
		/// flags changes. Example: Hover already held by "a" and then added by hoverID keeps one
		/// key, so the node is not marked dirty.
		/// </summary>
		private void SetSelectorFlagReference( UISelectorFlag flag, string reference, bool enable )
		{
			if( enable )
			{				
				_selectorFlagReferenceCounter.AddIfNotPresent( flag, reference ); 
			}
			else
			{
				_selectorFlagReferenceCounter.Remove( flag, reference );
			}

			int previousLength = _selectorFlags.Count;

			// A new list is built each time, so a list returned earlier by GetUISelectorFlags
			// keeps the old contents.
			_selectorFlags = new List<UISelectorFlag>( _selectorFlagReferenceCounter.Keys );

			bool updateContainer = previousLength != _selectorFlags.Count;

			UISelector.UpdateParentUISelectorFlags( this );

			if( updateContainer )
			{
				UIStylePropertyContainers.SetDirty( this );
			}
		}

		public List<UISelectorFlag> GetUISelectorFlags()
		{
			return _selectorFlags;
		}

		public List<UISelectorFlag> GetParentUISelectorFlags()
		{
			return _parentSelectorFlags;
		}

		public void CopyNumberShaderPropertyFrom( CustomMaterialProperty<float> name, UINumber number, TransitionSettings transition )
		{
			SetNumberShaderProperty( name.GetPropertyName<FloatPropertyName>(), number, transition );
		}

		/// <summary>
		/// A null name, or a null name string, logs and changes nothing. A null number removes the
		/// entry with that name; otherwise the existing entry is updated or a new one is appended.
		/// </summary>
		public void SetNumberShaderProperty( FloatPropertyName name, UINumber number, TransitionSettings transition )
		{
			if( name == null || name.propertyName == null )
			{
				Nodes.LogInfo( this, "Name is null");
				return;
			}

			// If any entry, or its property name, is null, the method returns with no change. This
			// lets the lookups below read floatPropertyName without null checks.
			for( int i = 0; i < numberProperties.Length; ++i )
			{
				if( numberProperties[ i ] == null || numberProperties[ i ].floatPropertyName == null)
				{
					return;
				}
			}

			if( number == null )
			{
				int index = numberProperties.FindIndex( p => p.floatPropertyName.propertyName == name.propertyName );
				numberProperties = numberProperties.RemoveIndex( index );
				return;
			}

			ShaderUINumber p = numberProperties.Find( p => p.floatPropertyName.propertyName == name.propertyName );

			if( p == null )
			{
				p = new ShaderUINumber();
				p.floatPropertyName = name;
				// AddEntry returns an array that is stored back into the field, so the
				// inspector-exported array holds the new entry.
				numberProperties = numberProperties.AddEntry( p );
			}

			p.number = number;
		}

		public void CopyColorShaderPropertyFrom( CustomMaterialProperty<Color> name, UIColor color )
		{
			SetColorShaderProperty( name.GetPropertyName<ColorPropertyName>(), color );
		}

		/// <summary>
		/// Follows the same rules as SetNumberShaderProperty: a null name logs, a null or unnamed
		/// entry stops the call, a null colour removes, and a missing name appends.
		/// </summary>
		public void SetColorShaderProperty( ColorPropertyName name, UIColor color )
		{
			if( name == null || name.propertyName == null )
			{
				Nodes.LogInfo( this, "Name is null");
				return;
			}

			for( int i = 0; i < colorProperties.Length; ++i )
			{
				if( colorProperties[ i ] == null || colorProperties[ i ].colorPropertyName == null)
				{
					return;
				}
			}

			if( color == null )
			{
				int index = colorProperties.FindIndex( p => p != null && p.colorPropertyName.propertyName == name.propertyName );
				colorProperties = colorProperties.RemoveIndex( index );
				return;
			}

			ShaderUIColor p = colorProperties.Find( p => 
			p != null && 
			p.colorPropertyName.propertyName == name.propertyName );

			if( p == null )
			{
				p = new ShaderUIColor();
				p.colorPropertyName = name;
				colorProperties = colorProperties.AddEntry( p );
			}

			p.color = color;
		}

		public TransitionSettingsAll GetTransitionSettingsAll()
		{
			return transitionSettings;
		}

        public UINumberTransition[] GetNumberTransitions()
		{
			return numberTransitions;
		}

		public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> GetActiveUINumberTransitions()
		{
			return activeNumberTransitions;
		}

		public UIColorTransition[] GetColorTransitions()
		{
			return colorTransitions;
		}

		public List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>> GetActiveUIColorTransitions()
		{
			return activeColorTransitions;
		}
		public UIStyle GetUIStyleParent()
		{
			return parentStyle;
		}

		public void SetUIStyleParent( UIStyle uiStyle )
		{
			parentStyle = uiStyle;
		}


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
			return UILayout.___;
		}
		
		public UICursor GetHoverCursor( UIStylePropertyContainer container )
		{
			return hoverCursor;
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
		/// Layout properties map directly to fields. For FloatShaderProperty, the image type's
		/// value wins, then the numberProperties entry whose name equals shaderPropertyName. Every
		/// other property, or a name with no match, gives null.
		/// </summary>
		public UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
		{
			switch( property )
			{
				case UIStyleNumberProperty.Width:
					return width;
				case UIStyleNumberProperty.Height:
					return height;
				
				case UIStyleNumberProperty.Margin:
					return margin;
				case UIStyleNumberProperty.MarginLeft:
					return marginLeft;
				case UIStyleNumberProperty.MarginRight:
					return marginRight;
				case UIStyleNumberProperty.MarginTop:
					return marginTop;
				case UIStyleNumberProperty.MarginBottom:
					return marginBottom;

				case UIStyleNumberProperty.Left:
					return left;
				case UIStyleNumberProperty.Right:
					return right;
				case UIStyleNumberProperty.Top:
					return top;
				case UIStyleNumberProperty.Bottom:
					return bottom;

				case UIStyleNumberProperty.PivotX:
					return pivotX;
				case UIStyleNumberProperty.PivotY:
					return pivotY;
				case UIStyleNumberProperty.Rotation:
					return rotation;
				case UIStyleNumberProperty.Scale:
					return scale;
				
				case UIStyleNumberProperty.ScaleX:
					return scaleX;
				case UIStyleNumberProperty.ScaleY:
					return scaleY;
			}

			if( UIStyleNumberProperty.FloatShaderProperty != property )
			{
				return null;
			}

			if( imageType != null )
			{
				UINumber uiNumber = imageType.GetUIStyleNumberProperty( property, shaderPropertyName );
				
				if( uiNumber != null )
				{
					return uiNumber;
				}
			}
			
			ShaderUINumber sui = numberProperties.Find( n => n != null && n.floatPropertyName != null && n.floatPropertyName.propertyName == shaderPropertyName );

			if( sui != null )
			{
				return sui.number;
			}
			
			return null;
		}

		/// <summary>
		/// Only layout fields can be set here; other properties fall through the switch. The layout
		/// dirty flag is set either way.
		/// </summary>
		public void SetUIStyleNumberProperty( UIStyleNumberProperty property, UINumber number )
		{
			switch( property )
			{
				case UIStyleNumberProperty.Left:
					left = number;
					break;
				
				case UIStyleNumberProperty.Right:
					right = number;
					break;
			
				case UIStyleNumberProperty.Top:
					top = number;
					break;
				
				case UIStyleNumberProperty.Bottom:
					bottom = number;
					break;
				
				case UIStyleNumberProperty.Width:
					width = number;
					break;

				case UIStyleNumberProperty.Height:
					height = number;
					break;

				case UIStyleNumberProperty.Margin:
					margin = number;
					break;
				
				case UIStyleNumberProperty.MarginLeft:
					marginLeft = number;
					break;

				case UIStyleNumberProperty.MarginRight:
					marginRight = number;
					break;
				
				case UIStyleNumberProperty.MarginTop:
					marginTop = number;
					break;
				
				case UIStyleNumberProperty.MarginBottom:
					marginBottom = number;
					break;
				
				case UIStyleNumberProperty.PivotX:
					pivotX = number;
					break;
				
				case UIStyleNumberProperty.PivotY:
					pivotY = number;
					break;
				
				case UIStyleNumberProperty.Rotation:
					rotation = number;
					break;
				
				case UIStyleNumberProperty.Scale:
					scale = number;
					break;
				
				case UIStyleNumberProperty.ScaleX:
					scaleX = number;
					break;
				
				case UIStyleNumberProperty.ScaleY:
					scaleY = number;
					break;
			}
			
			SetLayoutDirtyFlag();
		}

		private bool _isAnimated = false;
		/// <summary>
		/// Counts down instead of acting as a boolean. After a layout change, the node stays dirty
		/// through three ResetDirtyFlags calls: 3, 2, 1, then 0.
		/// </summary>
		private int _isLayoutDirty = 3;

        public void ResetDirtyFlags()
        {
			_isAnimated = false;
			_isLayoutDirty = Mathf.Max( 0, _isLayoutDirty - 1 );
        }

		/// <summary>
		/// Lasts only until the next ResetDirtyFlags call, so it has to be set again on every
		/// animated step.
		/// </summary>
		public void SetAnimatedFlag()
		{
			_isAnimated = true;
			UIStylePropertyContainers.SetDirty( this );
		}
        

		public void SetLayoutDirtyFlag()
		{
			_isLayoutDirty = 3;
			UIStylePropertyContainers.SetDirty( this );
		}

        public bool IsDirty()
        {
            // The node is also dirty while any style transition on it is active, even when both
            // flags are clear.
            return _isAnimated || _isLayoutDirty != 0 || UIStylePropertyContainers.HasActiveTransitions( this );
        }

        public void Update()
        {
            // Without a texture, the rect shrinks to zero and nothing else is updated, including
            // modulation and shader values.
            if( Texture == null )
            {
                Size = new Vector2( 0, 0 );
                return;
            }

            int textureWidth = Texture.GetWidth();
            int textureHeight = Texture.GetHeight();

            // The texture's pixel size is the default and the base of percentage values. Example: a
            // texture 256 wide gives a default of 256 and a 50% width of 128.
            float w = UINumber.Compute( this, UIStyleNumberProperty.Width, textureWidth, textureWidth );
            float h = UINumber.Compute( this, UIStyleNumberProperty.Height, textureHeight, textureHeight );
            Size = new Vector2( w, h );

            // The modulation colours belong to the node; the shader values below need the material,
            // the UI and its size property name.
            Modulate = UIColor.Compute( this, UIStyleColorProperty.ModulationColor, "", Colors.White );
            SelfModulate = UIColor.Compute( this, UIStyleColorProperty.SelfModulationColor, "", Colors.White );

            if( Material == null )
            {
                return;
            }

            // When no UI is cached, this call also searches the parents and recomputes the
            // ancestor depth.
            UI ui = GetUI();

            // Shader values are written only when the UI's settings name a size property.
            // Otherwise nothing after the modulation is applied.
            if( ui == null || ui.settings == null || ui.settings.sizePropertyName == null )
            {
                return;
            }
            
            ui.settings.sizePropertyName.Set( Material, this.Size );



            
            // Only properties listed by the image type are written. Entries in colorProperties
            // that the image type does not list are never pushed to the material here.
            string[] colorPropertyNames = imageType != null ? imageType.GetColorShaderProperties() : [];
            // One name object is reused, with its name changed before each Set.
            ColorPropertyName c = new ColorPropertyName();
            
            foreach( string colorPropertyName in colorPropertyNames )
            {
                Color col = UIColor.Compute( this, UIStyleColorProperty.ColorShaderProperty, colorPropertyName, Colors.White );

                c.propertyName = colorPropertyName;
                c.Set( Material, col );
            }
            
            
            
            string[] numberPropertyNames = imageType != null ? imageType.GetNumberShaderProperties() : [];
            
            FloatPropertyName f = new FloatPropertyName();

            foreach( string numberPropertyName in numberPropertyNames )
            {
                // The base used for percentages: names ending in ".x" use the computed width,
                // names ending in ".y" use the height, and all others use 100. Example: "offset.x"
                // at 50% with w = 128 gives 64. The default value is 0.
                float base_ = 100.0f;

                if( numberPropertyName.EndsWith( ".x" ) )
                {
                    base_ = w;
                }
                else if( numberPropertyName.EndsWith( ".y" ) )
                {
                    base_ = h;
                }

                float floatValue = UINumber.Compute( this, UIStyleNumberProperty.FloatShaderProperty, numberPropertyName, 0, base_ );

                f.propertyName = numberPropertyName;
                f.Set( Material, floatValue ) ;
            }
        }


		/// <summary>
		/// The modulation colours are fields. For ColorShaderProperty, the image type is asked
		/// first, then colorProperties by name. Any other property, or an unknown name, returns
		/// null.
		/// </summary>
		public UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
		{
			switch( property )
			{
				case UIStyleColorProperty.ModulationColor:
					return modulationColor;
				case UIStyleColorProperty.SelfModulationColor:
					return selfModulationColor;
			}

			if
			(
				property != UIStyleColorProperty.ColorShaderProperty
			)
			{
				return null;
			}

			if( imageType != null )
			{	
				UIColor uiColor = imageType.GetUIStyleColorProperty( property, shaderPropertyName );

				if( uiColor != null )
				{
					return uiColor;
				}
			}

			ShaderUIColor suc = colorProperties.Find( c => c != null && c.colorPropertyName != null && c.colorPropertyName.propertyName == shaderPropertyName );
			
			if( suc == null)
			{
				return null;
			}

			return suc.color;
		}
		



		/// <summary>
		/// This node has no font and always reports null.
		/// </summary>
		public Godot.Font GetFont()
		{
			return null;
		}

		/// <summary>
		/// Returns the control's current size, which Update sets from the texture and the width and
		/// height styles.
		/// </summary>
		public Vector2 GetUISize()
		{
			return GetSize();
		}
	}
}
