/*
 * Builds a bevelled box mesh. Create clamps the bevel width and fills a fresh MeshGeometry with 24
 * vertices: an inset top face, a top bevel ring, a bottom bevel ring and an inset bottom face. It
 * then stitches those vertices into quads and triangles and assigns the generated mesh to the
 * output MeshInstance3D. GetPointAt and its helpers place each vertex from the X, Y, Z extents and
 * borderSize, and tf, te, be and bf map local indices into the four vertex ranges. The editor
 * Update button reruns Create.
 */
using Godot;

namespace Welnevio;

[GlobalClass]
[Tool, Icon("res://addons/welnevio_action_library/Icons/Spline.svg")]
public partial class Cuboid:Node3D
{
	/// <summary>
	/// Base edge length; each extension adds to it on one axis, so X() is size plus widthExtension.
	/// </summary>
	[Export(PropertyHint.None)] public float size = 1;
	[Export(PropertyHint.None)] public float widthExtension = 0;
	[Export(PropertyHint.None)] public float heightExtension = 0;
	[Export(PropertyHint.None)] public float depthExtension = 0;

	/// <summary>
	/// Bevel width: how far the face points are inset and how far the rings sit below the top and
	/// above the bottom. Create clamps it and stores the clamped value back here.
	/// </summary>
	[Export(PropertyHint.None)] public float borderSize = 0.1f;

	[Export] public MeshInstance3D output;
	
	
	[ExportToolButton("Update")] public Callable UpdateButton => Callable.From( ()=>
	{
		Create();
	} );

	public float X()
	{
		return size + widthExtension;
	}
	
	public float Y()
	{
		return size + heightExtension;
	}

	public float Z()
	{
		return size + depthExtension;
	}

	public void Create()
	{
		// Keeps the bevel at most half the shortest side so opposite insets cannot cross; e.g.
		// size 1 with extensions 0, -0.4 and 0.2 gives a limit of (-0.4 + 1) / 2 = 0.3.
		borderSize = Mathf.Clamp( borderSize, 0, (MathX.Min( widthExtension, heightExtension, depthExtension ) + size)/2);
		// A new geometry on each call, so repeated updates do not pile up triangles.
		mg = new MeshGeometry( true, true, false, false );

		// Vertices 0-3 are the top face, 4-11 the top ring, 12-19 the bottom ring and 20-23 the
		// bottom face; tf, te, be and bf depend on this order.
		for( int i = 0; i < 24; i ++ )
		{
			var point = GetPointAt( i );
			mg.vertices.Add( point );
			
			if( i < 4 )
			{
				mg.normals.Add( Vector3.Up  );
			}
			else if ( i < 12 )
			{
				int iN = i - 4;
				// Both rings share one outward normal per edge point, because each point lies on a
				// single side of the box.
				mg.normals.Add( GetEdgeNormal( iN ) );
			}
			else if( i < 20 )
			{
				int iN = i - 12;
				mg.normals.Add( GetEdgeNormal( iN ) );
			}
			else
			{
				mg.normals.Add( Vector3.Down );
			}

			
			mg.uvs.Add( Vector2.Zero );
		}
		
		mg.AddQuad( 0, 1, 2, 3, inverted: false );
		
		// Vertical side quads, each joining an edge-point pair on the top ring to the same pair on
		// the bottom ring.
		AddSide( 2, 1 );
		AddSide( 7, 3 );
		AddSide( 0, 4 );
		AddSide( 5, 6 );

		
		AddSide( 3, 2 );
		AddSide( 6, 7 );
		AddSide( 4, 5 );
		AddSide( 1, 0 );
		
		
		// Triangles that close each corner between its two edge points and its inset face point,
		// top and bottom.
		AddCorner( 0, 1, 0 );
		AddCorner( 2, 3, 1 );
		AddCorner( 5, 4, 2 );
		AddCorner( 7, 6, 3 );
		
		
		// Slanted bevel strips between each face edge and the matching ring points, mirrored below
		// with reversed winding.
		AddFaceSide( 0, 1, 2, 1 );
		AddFaceSide( 1, 3, 7, 3 );
		AddFaceSide( 3, 2, 5, 6 );
		AddFaceSide( 2, 0, 0, 4 );
		
		
		// Inverted winding so the bottom face points downward.
		mg.AddQuad( 20, 21, 22, 23, inverted: true );
		
		if( output == null  )
		{
			output = this.CreateChild< MeshInstance3D >();
		}
		
		output.Mesh = mg.GenerateMesh();
	}

	void AddSide( int a, int b )
	{
		mg.AddQuad( te( a ), te( b ), be( a ), be( b ), false );
	}

	void AddFaceSide( int fA, int fB, int eA, int eB )
	{
		mg.AddQuad( tf( fB ), tf( fA ), te( eA ), te( eB ), inverted: false );
		mg.AddQuad( bf( fB ), bf( fA ), be( eA ), be( eB ), inverted: true  );
	}
	
	void AddCorner( int eA, int eB, int f )
	{
		mg.AddTriangle( te( eA ), te( eB ), tf( f ), inverted: true );
		mg.AddTriangle( be( eA ), be( eB ), bf( f ), inverted: false );
	}

	int tf( int index ) { return index; }
	int te( int index ) { return index + 4; }
	int be( int index ) { return index + 12; }
	int bf( int index ) { return index + 20; }

	/// <summary>
	/// Points 2k and 2k+1 belong to corner k and each lies on one side face; e.g. point 0 moves
	/// only in z and stays at x = -X/2, hence Left. Other indices give zero.
	/// </summary>
	public Vector3 GetEdgeNormal( int index )
	{
		switch( index )
		{
			case 1:
			case 2: return Vector3.Back;

			case 3:
			case 7: return Vector3.Right;

			case 0:
			case 4: return Vector3.Left;

			case 5:
			case 6: return Vector3.Forward;
		}
		
		return Vector3.Zero;
	}

	public Vector3 GetOffsetFor( int left, int front )
	{
		var x = borderSize * Mathf.Sign( left );
		var z = borderSize *  Mathf.Sign( front );

		return new Vector3( x, 0, z );
	}

	/// <summary>
	/// Corners 0 and 1 sit at +z and 2 and 3 at -z, with even indices at -x. Any index outside 0-3
	/// returns the origin.
	/// </summary>
	public Vector3 GetBoundingCornerAt( int index, bool top )
	{
		var y = Y()/ ( ( top )? 2: -2);
		
		if( index == 0 )
		{
			return new Vector3( -X()/2, y, Z()/2 );
		}
		else if( 1 == index )
		{
			return new Vector3( X()/2, y, Z()/2 );
		}
		else if( 2 == index )
		{
			return new Vector3( -X()/2, y, -Z()/2 );
		}
		else if( 3 == index )
		{
			return new Vector3( X()/2, y, -Z()/2  );
		}
		
		return Vector3.Zero;
	}

	public Vector3 GetPointAt( int index )
	{
		if( index < 4 )
		{
			return GetFacePoint( index, true );
		}
		if( index < 12 )
		{
			return GetEdgePoint( index - 4, true );
		}
		if( index < 20 )
		{
			return GetEdgePoint( index - 12, false );
		}
		if( index < 24 )
		{
			return GetFacePoint( index - 20, false);
		}
		
		return Vector3.Zero;	
	}

	Vector3 GetFacePoint( int index, bool top )
	{
		var bc = GetBoundingCornerAt( index, top );
		var offset = Vector3.Zero;

		if( index == 0 )
		{
			// Offsets point inward: corner 0 at (-x, +z) moves +x and -z.
			offset = GetOffsetFor( 1, -1  );
		}
		else if ( 1 == index )
		{
			offset = GetOffsetFor( -1, -1  );
		}
		else if ( 2 == index )
		{
			offset = GetOffsetFor(  1, 1  );
		}
		else if ( 3 == index )
		{
			offset = GetOffsetFor(  -1, 1  );
		}
		
		return bc + offset;
	}

	Vector3 GetEdgePoint( int index, bool top )
	{
		// Each corner has two edge points, moved vertically by borderSize and pulled in along only
		// one axis so each stays on its side face.
		var faceIndex = index/2;
		
		var bc = GetBoundingCornerAt( faceIndex, top );
		
		if( top )
		{
			bc.Y -= borderSize;
		}
		else
		{
			bc.Y += borderSize;
		}
		
		var offset = Vector3.Zero;

		if( faceIndex == 0 )
		{
			offset = ( index == 0 )? GetOffsetFor( 0, -1  ) : GetOffsetFor( 1, 0 );
		}
		else if ( 1 == faceIndex )
		{
			offset = ( index == 2 )? GetOffsetFor( -1, 0  ) : GetOffsetFor( 0, -1 );
		}
		else if ( 2 == faceIndex )
		{
			offset = ( index == 4 )? GetOffsetFor( 0, 1  ) : GetOffsetFor( 1, 0 );
		}
		else if ( 3 == faceIndex )
		{
			offset = ( index == 6 )? GetOffsetFor( -1, 0  ) : GetOffsetFor( 0, 1 );
		}
		
		return bc + offset;
	}

	MeshGeometry mg;
}
