#nullable disable
using Godot;
using System;
using System.Collections.Generic;

using Welnevio;

namespace Welnevio;

[GlobalClass][Icon("res://addons/welnevio_action_library/Icons/UI.svg")]
[Tool]
public partial class UI:Control
{
	/// <summary>
	/// Selects how _Process lays out the tree: Always lays out every direct UIRegion child each
	/// frame; Optimized does that only on a frame where the window, parent or font size changed and
	/// otherwise lays out only nodes registered through SetDirty; Only_Manual_Updates does no
	/// layout in _Process.
	/// </summary>
	public enum UpdateMode
	{
		Always,
		Optimized,
		Only_Manual_Updates
	}

	[Export(PropertyHint.None,"")]
	public UISettings settings;

	[Export()]
	public float fontZoom = 1f;

	[Export]
	public UpdateMode updateMode = UpdateMode.Always;

	[Export]
	public bool useParentSize;

	[Export]
	public Vector2 uiSize = Vector2.Zero;

	[ExportGroup("Functions")]
	[ExportToolButton("Mouse:Stop => Pass")]
	public Callable StopToPassButton => Callable.From( () => { MakeStopToPass(); } );

	[Export]
	public Node[] stopToPassRoots = Array.Empty<Node>();

	[ExportGroup("Read Only")]
	[Export]
	public float X_computedFontSizePixels = 1;

	/// <summary>
	/// The last size taken from the parent or window while useParentSize is on. It is compared each
	/// frame to detect a resize.
	/// </summary>
	Vector2 cachedSize = Vector2.Zero;
	
	/// <summary>
	/// The window size seen on the previous processed frame. A difference from GetWindowSize sets
	/// the resize flag.
	/// </summary>
	Vector2 windowSize;
	
	private List<ICustomDisposer> _customDisposers = new List<ICustomDisposer>();

	[Export]
	public string[] customDisposerIDs = Array.Empty<string>();
	
	public void AddForDisposing( ICustomDisposer customDisposer )
	{
		_customDisposers.Add( customDisposer );
	}
		
	/// <summary>
	/// Calls every registered disposer, then swaps in an empty list so a repeated Dispose call does
	/// not dispose them a second time.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		_customDisposers.ForEach( ( ICustomDisposer cd ) => 
		{
			cd.Dispose(); 			
		});
		
		_customDisposers = new List<ICustomDisposer>();
		base.Dispose( disposing );
	}	


	/// <summary>
	/// Only FontSize gets an answer, using the pixel size from the last UpdateFontSize; every other
	/// property yields null.
	/// </summary>
	public UINumber GetUINumber( UIStyleNumberProperty property )
	{
		if ( UIStyleNumberProperty.FontSize == property )
		{
			return new UINumber()
			{
				value = X_computedFontSizePixels,
				unit = "px"
			};
		}
		
		return null;
	}

	public static readonly CachedResource<Texture2D> whiteTexture = new CachedResource<Texture2D>(
		"res://addons/welnevio_action_library/Assets/Textures/white.svg"
	);

	public static readonly CachedResource<Texture2D> blackTexture = new CachedResource<Texture2D>(
		"res://addons/welnevio_action_library/Assets/Textures/black.svg"
	);

	/// <summary>
	/// With no roots configured, this UI is used as the only root. Only Stop becomes Pass, on the
	/// root itself if it is a Control and on each Control that Nodes.ForEach visits under it;
	/// Ignore is left alone.
	/// </summary>
	public void MakeStopToPass()
	{
		Node[] roots = stopToPassRoots;
		
		if ( roots == null || roots.Length == 0 )
		{
			roots = new Node[ 1 ];
			roots[ 0 ] = this;
		}

		foreach( Node root in roots )
		{
			if ( root is Control rootC && rootC.MouseFilter == MouseFilterEnum.Stop )
			{
				rootC.MouseFilter = MouseFilterEnum.Pass; 
			}

			Nodes.ForEach<Control>( root, 
				( Control c ) => 
				{
					if ( c.MouseFilter == MouseFilterEnum.Stop )
					{
						c.MouseFilter = MouseFilterEnum.Pass; 
					}
				
				});
		}
	}

	public static UI Get( Control c )
	{
		return UIHolder.GetUI( c );
	}

	/// <summary>
	/// Searches upward starting from c's parent for the nearest UIStylePropertyContainer. It stops
	/// with null on reaching a UI, so the lookup never crosses into or past the owning UI.
	/// </summary>
	public static UIStylePropertyContainer GetStylePropertyContainerParent( Control c )
	{
		Node parent = c;
		var walker = NodesWalker.Get();

		parent = walker.Parent( parent );

		if ( parent is UI )
		{
			return null;
		}
		
		while ( parent != null )
		{
			var container = parent as UIStylePropertyContainer;

			if ( container != null )
			{
				return container;
			}

			parent = walker.Parent( parent );

			if ( parent is UI )
			{
				parent = null;
			}
		}

		return null;
	}

	/// <summary>
	/// An explicitly passed timeline wins; otherwise the default timeline from the settings of c's
	/// UI is used, or null if either is missing.
	/// </summary>
	public static TimeLine GetTimeLine( Control c, TimeLine timeLine = null )
	{
		if ( timeLine != null )
		{
			return timeLine;
		}

		var ui = UI.Get( c );

		return ui == null || ui.settings == null ? null : ui.settings.defaultTimeline;
	}

	/// <summary>
	/// Both flags are cleared at the start of each _Process that has settings, so they describe
	/// only the current frame.
	/// </summary>
	bool _resizeFlag = false;
	bool _fontSizeFlag = false;

	public bool sizeChanged { get { return _resizeFlag;} }
	public bool fontSizeChanged { get { return _fontSizeFlag;} }

	public readonly EventSlot< InputEvent > onInputEvent = new EventSlot< InputEvent >();
	public readonly EventSlot< float > onProcess = new EventSlot< float >();

	float time = 0;

	/// <summary>
	/// Without settings nothing is processed and uiSize reads zero. The order matters: flags are
	/// reset, size changes detected, onProcess listeners run, and then font size and layout are
	/// updated. Listeners therefore see sizeChanged for this frame while fontSizeChanged is still
	/// false.
	/// </summary>
	public override void _Process( double delta )
	{	
		if ( settings == null )
		{
			uiSize = Vector2.Zero;

			return;
		}

		_resizeFlag = false;

		_fontSizeFlag = false;

		var w = GetWindowSize();
		
		if ( windowSize != w )
		{
			windowSize = w;
			_resizeFlag = true;
		}

		// Example: the parent Control grows from 800x600 to 1024x768. Size is set, cachedSize is
		// updated and _resizeFlag becomes true, so Optimized mode does a full layout this frame.
		if ( useParentSize == true )
		{
			var size = cachedSize;
			
			if ( GetParent() is Control parent )
			{
				size = GetParent<Control>().Size;
			}
			else
			{
				size = w;
			}

			if ( size != cachedSize )
			{			
				this.Size = size;

				cachedSize = size;

				_resizeFlag = true;
			}
		}
	
		onProcess.DispatchEvent( (float)delta );


		UpdateFontSize();
		UpdateUIElements();

		uiSize = Size;
	}

	/// <summary>
	/// Dispatches onProcess and recomputes the font size without resetting flags or running any
	/// layout.
	/// </summary>
	public void UpdateExternal( float delta )
	{
		onProcess.DispatchEvent( delta );
		UpdateFontSize();
	}

	public override void _Input( InputEvent ie )
	{
		onInputEvent.DispatchEvent( ie );
	}

	public void BindOwnChildren()
	{
		BindChildrenOf( this );
	}

	/// <summary>
	/// Binds every UIImage, UIInputInfo, UIText and UIRegion that Nodes.ForEach finds under node to
	/// this UI.
	/// </summary>
	public void BindChildrenOf( Node node )
	{
		Nodes.ForEach<UIImage>( node, ( UIImage img ) =>
		{
			img.SetUI( this, true );
		});

		Nodes.ForEach<UIInputInfo>( node, ( UIInputInfo info ) =>
		{
			info.SetUI( this );
		});

		Nodes.ForEach<UIText>( node, ( UIText text ) =>
		{
			text.SetUI( this, true );
		});

		Nodes.ForEach<UIRegion>( node, ( UIRegion region ) =>
		{
			region.SetUI( this, true );
		});
	}

	/// <summary>
	/// Marks input info for refresh once now, and again on each active device change if a
	/// SensorManager exists.
	/// </summary>
	public override void _Ready()
	{
		
		var sensorManager = Unique<SensorManager>.Get();

		if ( sensorManager != null )
		{
			sensorManager._onActiveDeviceChange.AddAction( ( _ ) => 
			{
				UpdateUIInputs();
			});
		}
	
		UpdateUIInputs();
	}

	private void UpdateUIInputs()
	{
		Nodes.ForEach<UIInputInfo>( this, ( UIInputInfo uii ) => 
		{
			uii.updateInfo = true;
		});
	}

	
	/// <summary>
	/// Example: if the computed size is 16 and fontZoom is 1.5, the result is 24 px. If the
	/// previous value was 16, the font flag is set, and the theme's default font size becomes the
	/// rounded value 24.
	/// </summary>
	private void UpdateFontSize()
	{
		if ( settings == null )
		{
			return;
		}

		var c = X_computedFontSizePixels;

		X_computedFontSizePixels = UINumber.Compute( this, settings.fontSize, 0, 100 ) * fontZoom;
		
		if ( c != X_computedFontSizePixels )
		{
			_fontSizeFlag = true;
		}

		if ( Theme != null )
		{
			Theme.DefaultFontSize = Mathf.RoundToInt( X_computedFontSizePixels );
		}			
	}

	/// <summary>
	/// _dirty persists across frames. _updated is cleared before and after each optimized pass;
	/// nodes added to it during the pass are skipped for the rest of that pass.
	/// </summary>
	HashSet<UIStylePropertyContainerNode> _dirty = new HashSet<UIStylePropertyContainerNode>();
	HashSet<UIStylePropertyContainerNode> _updated = new HashSet<UIStylePropertyContainerNode>();

	public void SetDirty( UIStylePropertyContainerNode control )
	{
		_dirty.Add( control );
	}

	public void SetUpdated( UIStylePropertyContainerNode control )
	{		
		_updated.Add( control );
	}

	private void UpdateUIElements()
	{		
		if ( updateMode == UpdateMode.Always )
		{
			UpdateAllUIRegions();
			return;
		}
		
		if ( updateMode == UpdateMode.Optimized )
		{
			// A size or font change makes the whole tree stale, so pending dirty entries are
			// dropped in favour of a full layout.
			if ( _fontSizeFlag || _resizeFlag )
			{
				_dirty.Clear();
				UpdateAllUIRegions();
				return;
			}

			UpdateUIElementsOptimized();
		}
	}

	/// <summary>
	/// Snapshots the dirty set into a list, so changes to _dirty during layout do not affect this
	/// pass. Afterwards, nodes that report clean are removed; the rest get their dirty flags reset
	/// but stay registered for the next frame.
	/// </summary>
	private void UpdateUIElementsOptimized()
	{		
		var nextTime = TimeLine.osTime;

		time = nextTime;
		
		var set = _dirty;

		int count = set.Count;
		int cnt = 0;
		var array = new UIStylePropertyContainerNode[ count ];

		foreach ( var e in set )
		{
			array[ cnt ] = e;
			cnt++;
		}

		var all = new List<UIStylePropertyContainerNode>( array );

		_updated.Clear();

		// Sorts ascending by ancestor depth so shallower nodes are laid out before their
		// descendants. For example, depths 2 and 5 give Sign(-3) = -1, so the depth-2 node goes
		// first. Equal depths may come in any order.
		all.Sort( ( UIStylePropertyContainerNode a, UIStylePropertyContainerNode b ) => 
		{
			return Mathf.RoundToInt( Mathf.Sign( a.GetUIAncestorDepth() - b.GetUIAncestorDepth() ) );	
		});


		all.ForEach( ( UIStylePropertyContainerNode s ) => 
		{	
			if ( _updated.Contains( s ) )
			{
				return;
			}

			UpdateElement( s );
		});

		_updated.Clear();

		_dirty.RemoveWhere( ( UIStylePropertyContainerNode d ) => 
		{
			return !d.IsDirty();	
		});
			
		foreach ( var u in _dirty )
		{
			u.ResetDirtyFlags();
		}
	}

	/// <summary>
	/// A UIRegion performs its own layout; any other node is updated as a child and repositioned
	/// only when its position style is From_Layout.
	/// </summary>
	private void UpdateElement( UIStylePropertyContainerNode control )
	{	
		var region = control as UIRegion;

		if ( region != null )
		{
			region.Layout();

			return;
		}

		UILayouting.UpdateChild( control as Control );

		if ( UIStyle.Position( control ) == UIPosition.From_Layout )
		{
			UILayouting.SetPositionInParentAnchor( control );
		}		
	}

	/// <summary>
	/// Only direct UIRegion children of this UI are laid out here.
	/// </summary>
	public void UpdateAllUIRegions()
	{
		Nodes.ForEachDirectChild<UIRegion>( this, ( UIRegion r ) => 
		{
			r.Layout();
		});
	}

	/// <summary>
	/// In the editor, the project's configured viewport size is used instead of the editor window's
	/// size.
	/// </summary>
	public static float GetWindowWidth( Control control )
	{
		if ( Engine.IsEditorHint() )
		{
			return ProjectSettings
				.GetSetting("display/window/size/viewport_width")
				.AsInt32();
		}
		else
		{
			return control.GetWindow().Size.X;
		}
	}

	public static float GetWindowHeight( Control control )
	{
		if ( Engine.IsEditorHint() )
		{
			return ProjectSettings
				.GetSetting("display/window/size/viewport_height")
				.AsInt32();
		}
		else
		{
			return control.GetWindow().Size.Y;
		}
	}

	/// <summary>
	/// Same source choice as GetWindowWidth and GetWindowHeight, returned for both axes of this
	/// UI's window.
	/// </summary>
	public Vector2 GetWindowSize()
	{		
		if ( Engine.IsEditorHint() )
		{
			int w = ProjectSettings.GetSetting("display/window/size/viewport_width").AsInt32();
			int h = ProjectSettings.GetSetting("display/window/size/viewport_height").AsInt32();
			return new Vector2( w, h );
		}
		else
		{
			return GetWindow().Size;
		}
	}
}
