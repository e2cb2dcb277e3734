/*
 * A Godot Control that serves as a style property container: it holds exported style values,
 * returns or replaces each one by enum key, and tracks when it needs restyling or relayout.
 * Setting a number, a change in the hover or selector flags, or an animation marks the region
 * dirty in UIStylePropertyContainers. Layout state stays dirty for three ResetDirtyFlags passes.
 * Hover is tracked as a reference-counted selector flag, and the owning UI is either set directly
 * or found among the node's parents to compute the ancestor depth.
 */
using System.Collections.Generic;
using Godot;
using Godot.Collections;
using System.Linq;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon("res://addons/welnevio_action_library/Icons/UIRegion.svg")]
	public partial class UIRegion:Control, UIStylePropertyContainerNode
	{
		[Export]public UIStyle parentStyle;

		[ExportGroup("Layout")]
		[Export]public UILayout layout;

		[Export]public UINumber horizontalAlignment;
		[Export]public UINumber verticalAlignment;
		[Export]public UINumber verticalPlacement;
		[Export]public UINumber elementSpacing;
		[Export]public UINumber lineSpacing;

		[ExportGroup("Size & Margins")]
		[Export]public UINumber width;
		[Export]public UINumber height;
		[Export]public UINumber margin;
		[Export]public UINumber marginLeft;
		[Export]public UINumber marginTop;
		[Export]public UINumber marginRight;
		[Export]public UINumber marginBottom;

		[ExportGroup("Position")]
		[Export]public UIPosition position;

		[Export]public UILineWrap lineWrap;

		[Export]public UINumber left;
		[Export]public UINumber top;
		[Export]public UINumber right;
		[Export]public UINumber bottom;

		[ExportGroup("Font")]

		[Export]public Godot.Font font;
		[Export]public UINumber fontSize;
		[Export]public UIColor fontColor;
		[Export]public UINumber outlineSize;
		[Export]public UIColor outlineColor;
		[Export]public UINumber shadowSize;
		[Export]public UIColor shadowColor;
		[Export]public UINumber shadowOffsetX;
		[Export]public UINumber shadowOffsetY;

		[ExportGroup("Modulation")]
		[Export]public UIColor modulationColor;
		[Export]public UIColor selfModulationColor;

		[ExportGroup("Transitions")]
		[Export]public TransitionSettingsAll transitionSettings;
		/// <summary>
		/// Defaults to an empty array so GetNumberTransitions never returns null unless the field
		/// is set to null.
		/// </summary>
		[Export]public UINumberTransition[] numberTransitions = new UINumberTransition[ 0 ];
		/// <summary>
		/// Returned by reference from GetActiveUINumberTransitions, so callers add and remove
		/// active transitions directly in this list.
		/// </summary>
		public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName> > activeNumberTransitions = new();
		[Export]public UIColorTransition[] colorTransitions = new UIColorTransition[ 0 ];
		public List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName> > activeColorTransitions = new();
		


			
		private bool _isAnimated = false;
		/// <summary>
		/// Counts down rather than acting as a bool: SetLayoutDirtyFlag sets it to 3 and each
		/// ResetDirtyFlags lowers it by one.
		/// </summary>
		private int _isLayoutDirty = 3;

		/// <summary>
		/// Generated per instance, so this region's own hover reference is kept apart from any
		/// other reference to the Hover flag.
		/// </summary>
		private string hoverID = IDGenerator.GenerateID();

		public TransitionSettingsAll GetTransitionSettingsAll()
		{
			return transitionSettings;
		}

		public UINumberTransition[] GetNumberTransitions()
		{
			return numberTransitions;
		}

		public List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName> > GetActiveUINumberTransitions()
		{
			return activeNumberTransitions;
		}

		public UIColorTransition[] GetColorTransitions()
		{
			return colorTransitions;
		}

		public List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName> > GetActiveUIColorTransitions()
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
			return layout;
		}

        /// <summary>
        /// Always null; this container supplies no shader colors.
        /// </summary>
        public ShaderUIColor[] GetShaderUIColors()
        {
            return null;
        }

        public ShaderUINumber[] GetShaderUINumbers()
        {
            return null;
        }

        public UICursor GetHoverCursor( UIStylePropertyContainer container )
        {
            return null;
        }

		public Font GetFont()
		{
			return font;
		}

		/// <summary>
		/// Reports the Control's current size.
		/// </summary>
		public Vector2 GetUISize()
		{
			return GetSize();
		}

		/// <summary>
		/// Maps each enum value to its backing field; any value not listed gives null.
		/// shaderPropertyName and source are not read here.
		/// </summary>
		public UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source )
		{	
			switch( property )
			{
				case UIStyleNumberProperty.Left: return left;
				case UIStyleNumberProperty.Right: return right;
				case UIStyleNumberProperty.Top: return top;
				case UIStyleNumberProperty.Bottom: return bottom;
				case UIStyleNumberProperty.Width: return width;
				case UIStyleNumberProperty.Height: return height;	
				case UIStyleNumberProperty.HorizontalAlignment: return horizontalAlignment;
				case UIStyleNumberProperty.VerticalAlignment: return verticalAlignment;
				case UIStyleNumberProperty.VerticalPlacement: return verticalPlacement;
				case UIStyleNumberProperty.ElementSpacing: return elementSpacing;	
				case UIStyleNumberProperty.LineSpacing: return lineSpacing;

				case UIStyleNumberProperty.Margin: return margin;	
				case UIStyleNumberProperty.MarginLeft: return marginLeft;
				case UIStyleNumberProperty.MarginRight: return marginRight;
				case UIStyleNumberProperty.MarginTop: return marginTop;	
				case UIStyleNumberProperty.MarginBottom: return marginBottom;
				case UIStyleNumberProperty.FontSize: return fontSize;		

				case UIStyleNumberProperty.FontOutlineSize: return outlineSize;	
				case UIStyleNumberProperty.FontShadowSize: return shadowSize;	
				case UIStyleNumberProperty.FontShadowOffsetX: return shadowOffsetX;	
				case UIStyleNumberProperty.FontShadowOffsetY: return shadowOffsetY;	
			}
			
			return null;
		}
		

		/// <summary>
		/// A value not in the switch changes no field, but the layout is still marked dirty.
		/// </summary>
		public void SetUIStyleNumberProperty( UIStyleNumberProperty property, UINumber number )
		{
			switch( property )
			{
				case UIStyleNumberProperty.Left : this.left = number;break;
				case UIStyleNumberProperty.Right : this.right = number;break;
				case UIStyleNumberProperty.Top : this.top = number;break;
				case UIStyleNumberProperty.Bottom : this.bottom = number;break;
				
				case UIStyleNumberProperty.HorizontalAlignment : this.horizontalAlignment = number;break;
				case UIStyleNumberProperty.VerticalAlignment : this.verticalAlignment = number;break;
				case UIStyleNumberProperty.VerticalPlacement : this.verticalPlacement = number;break;
				case UIStyleNumberProperty.ElementSpacing : this.elementSpacing = number;break;
				case UIStyleNumberProperty.LineSpacing : this.lineSpacing = number;break;

				case UIStyleNumberProperty.Width : this.width = number;break;
				case UIStyleNumberProperty.Height : this.height = number;break;

				case UIStyleNumberProperty.Margin : this.margin = number;break;
				case UIStyleNumberProperty.MarginLeft : this.marginLeft = number;break;
				case UIStyleNumberProperty.MarginRight : this.marginRight = number;break;
				case UIStyleNumberProperty.MarginTop : this.marginTop = number;break;
				case UIStyleNumberProperty.MarginBottom : this.marginBottom = number;break;

				case UIStyleNumberProperty.FontSize : this.fontSize = number;break;
				case UIStyleNumberProperty.FontOutlineSize : this.outlineSize = number;break;
				case UIStyleNumberProperty.FontShadowSize : this.shadowSize = number;break;
				case UIStyleNumberProperty.FontShadowOffsetX : this.shadowOffsetX = number;break;
				case UIStyleNumberProperty.FontShadowOffsetY : this.shadowOffsetY = number;break;
				

			}
			SetLayoutDirtyFlag();
		}
		
		/// <summary>
		/// Clears the animation flag and lowers the layout counter without going below zero. For
		/// example, after SetLayoutDirtyFlag the counter goes 3, 2, 1, 0 over three calls, then
		/// stays at 0.
		/// </summary>
		public void ResetDirtyFlags()
		{
			_isAnimated = false;
			_isLayoutDirty = Mathf.Max( 0, _isLayoutDirty - 1 );
		}

		/// <summary>
		/// Lasts only until the next ResetDirtyFlags call.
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
			// The region counts as dirty while it is animated, while the layout counter is above
			// zero, or while UIStylePropertyContainers reports active transitions for it.
			return _isAnimated || _isLayoutDirty != 0 || UIStylePropertyContainers.HasActiveTransitions( this );
		}		

		public UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source )
		{
			switch( property )
			{
				case UIStyleColorProperty.FontColor: return fontColor;
				case UIStyleColorProperty.FontOutlineColor: return outlineColor;
				case UIStyleColorProperty.FontShadowColor: return shadowColor;
				case UIStyleColorProperty.ModulationColor: return modulationColor;
				case UIStyleColorProperty.SelfModulationColor: return selfModulationColor;
			}

			return null;
		}	

		

		/// <summary>
		/// Both handlers use hoverID as the reference, so hovering adds and removes only this
		/// region's own entry for the Hover flag. Each mouse event marks the region dirty even when
		/// the flag set did not change.
		/// </summary>
		public override void _Ready()
		{
			MouseEntered += ()=>
			{
				AddUISelectorFlag( UISelectorFlag.Hover, hoverID );
				UIStylePropertyContainers.SetDirty( this );		
			};
			MouseExited += ()=>
			{
				RemoveUISelectorFlag( UISelectorFlag.Hover , hoverID );
				UIStylePropertyContainers.SetDirty( this );	
			};
		}
		/// <summary>
		/// Calls GetUI with false because GetUI(true) calls back into this method.
		/// </summary>
		public void ComputeUIAncestorDepth()
		{
			SetUIAncestorDepth( NodesWalker.Get().GetAncestorDistance( this, GetUI( false) ) );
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
		/// Recomputed each time the node enters the tree, because its place in the hierarchy may
		/// have changed.
		/// </summary>
		public override void _EnterTree()
		{
			ComputeUIAncestorDepth();
		}

		public override void _ExitTree()
		{
			// Dropping the cached UI makes the next GetUI search the parents again; -1 marks the
			// depth as unknown.
			ui = null;
			_uiAncestorDepth = - 1;
		}

		/// <summary>
		/// Without a reference, every caller shares the empty-string entry, so one remove undoes
		/// any number of such adds.
		/// </summary>
		public void AddUISelectorFlag( UISelectorFlag flag, string reference = "" )
		{
			SetSelectorFlagReference( flag, reference, true );
		}

		public void RemoveUISelectorFlag( UISelectorFlag flag, string reference = "" )
		{
			SetSelectorFlagReference( flag, reference, false );
		}
		/// <summary>
		/// Clears the reference sets before the base releases the node.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_selectorFlagReferenceCounter.Clear();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Records or drops one reference for the flag, then rebuilds the flag list from the keys
		/// of the reference map. A change is judged only by whether the number of flags differs.
		/// Parent selector flags are updated on every call, but the region is marked dirty only
		/// when that count changed.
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

			var prevSize = _selectorFlags.Count;

			// ToList builds a new list, so a list that GetUISelectorFlags returned earlier keeps
			// the old contents.
			_selectorFlags = _selectorFlagReferenceCounter.Keys.ToList();

			var changed = prevSize != _selectorFlags.Count;

			UISelector.UpdateParentUISelectorFlags( this );

			if( changed )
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

		/// <summary>
		/// Maps each flag to the references that enabled it.
		/// </summary>
		MapList<UISelectorFlag,string> _selectorFlagReferenceCounter = new ();
		List<UISelectorFlag> _selectorFlags = new ();
		List<UISelectorFlag> _parentSelectorFlags = new ();


		
		public Vector2 contentSize = Vector2.Zero;
		public Vector2 contentOffset = Vector2.Zero;

		/// <summary>
		/// Set to -1 after the node leaves the tree, or when GetUI finds no UI among the parents.
		/// </summary>
		private int _uiAncestorDepth = 0;

		

		/// <summary>
		/// The layout is resolved through UIStyle.Layout rather than read from the field directly.
		/// Both ___ and Flow_Left_Top use the flow layout; any other value leaves the children
		/// unchanged. Subclasses can override this method.
		/// </summary>
		public virtual void Layout()
		{
			var layout = UIStyle.Layout( this );

			switch( layout )
			{
				case UILayout.___:
				case UILayout.Flow_Left_Top:
					UIFlowLayout.Apply( this );
				break;
			}		
		}

		/// <summary>
		/// Set only through SetUI and cleared in _ExitTree; a UI found by searching the parents is
		/// not stored here.
		/// </summary>
		UI ui;

		public void SetUI( UI ui, bool computeDepth = true )
		{
			this.ui = ui;
			if( computeDepth )
			{
				ComputeUIAncestorDepth();
			}
		}

		/// <summary>
		/// A cached UI is returned without touching the depth. Otherwise the parents are searched
		/// on every call. When none is found, the depth is set to -1 and null is returned.
		/// </summary>
		public UI GetUI( bool computeDepth = true )
		{			
			if( ui != null )
			{
				return ui;
			}

			var parentUI = Nodes.FindParentThatIs<UI>( this );
			
			if( parentUI == null )
			{
				_uiAncestorDepth = -1;
				Nodes.LogInfo( this, "No UI in parents >", parentUI );
				return null;
			}

			if( computeDepth )
			{
				ComputeUIAncestorDepth();
			}

			return parentUI;
		}	
	}
}
