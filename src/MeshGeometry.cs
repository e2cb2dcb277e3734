using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// CPU-side mesh builder: vertex lists plus a triangle index list, turned into ArrayMesh
	/// surfaces by GenerateMesh. Front faces wind clockwise, as Godot expects. Lists that a
	/// geometry does not carry are null; every list that is not null has one entry per vertex.
	/// </summary>
	public class MeshGeometry
	{
		public string name;

		public List<Vector3> vertices;
		public List<Vector3> normals;
		public List<Vector2> uvs;
		public List<Vector2> uv2s;
		public List<Color> colors;
		public List<int> indices;

		public List<MeshAttributeVector4List> customMeshAttributes = new List<MeshAttributeVector4List>();

		/// <summary>
		/// Screen edge length at which this geometry is used when it is a level of an LOD mesh.
		/// </summary>
		public float lodEdgeLength = 0;

		/// <summary>
		/// Creates a geometry without lists; call Initialize before adding data.
		/// </summary>
		public MeshGeometry()
		{
		}

		public MeshGeometry( bool normals = true, bool uvs = true, bool colors = false, bool uvs2 = false )
		{
			Initialize( normals, uvs, colors, uvs2 );
		}

		public MeshGeometry( string name )
		{
			this.name = name;
			Initialize();
		}

		public void Initialize( bool normals = true, bool uvs = true, bool colors = false, bool uvs2 = false )
		{
			vertices = new List<Vector3>();
			indices = new List<int>();
			this.normals = normals ? new List<Vector3>() : null;
			this.uvs = uvs ? new List<Vector2>() : null;
			this.colors = colors ? new List<Color>() : null;
			this.uv2s = uvs2 ? new List<Vector2>() : null;
		}

		public int numNormals => normals == null ? 0 : normals.Count;
		public int numUVs => uvs == null ? 0 : uvs.Count;

		public int numTriangles => indices != null && indices.Count > 0 ? indices.Count / 3 : vertices.Count / 3;

		MeshGeometry CreateLike()
		{
			var mg = new MeshGeometry( normals != null, uvs != null, colors != null, uv2s != null );
			mg.name = name;
			mg.lodEdgeLength = lodEdgeLength;
			customMeshAttributes.ForEach( c => mg.customMeshAttributes.Add( new MeshAttributeVector4List( c.customChannel ) ) );
			return mg;
		}

		public MeshGeometry Clone()
		{
			var mg = CreateLike();
			mg.Add( this );
			return mg;
		}

		/// <summary>
		/// Fills in sequential indices when the geometry has none, so its vertices are read as a
		/// plain triangle list.
		/// </summary>
		public void EnsureIndices()
		{
			if ( indices == null )
			{
				indices = new List<int>();
			}

			if ( indices.Count > 0 )
			{
				return;
			}

			for ( int i = 0; i < vertices.Count; i++ )
			{
				indices.Add( i );
			}
		}

		static void Append<T>( List<T> target, List<T> source, int sourceCount, T fallback )
		{
			if ( target == null )
			{
				return;
			}

			for ( int i = 0; i < sourceCount; i++ )
			{
				target.Add( source != null && i < source.Count ? source[ i ] : fallback );
			}
		}

		/// <summary>
		/// Appends the other geometry's vertices and triangles. Lists this geometry carries but the
		/// other lacks are padded with defaults; lists this geometry lacks are skipped.
		/// </summary>
		public void Add( MeshGeometry other )
		{
			var offset = vertices.Count;
			var count = other.vertices.Count;
			var otherIndexed = other.indices != null && other.indices.Count > 0;
			var indexed = indices != null && indices.Count > 0;

			if ( otherIndexed && ! indexed && offset > 0 )
			{
				EnsureIndices();
				indexed = true;
			}

			AppendVertices( other );

			if ( otherIndexed )
			{
				indices ??= new List<int>();
				other.indices.ForEach( i => indices.Add( i + offset ) );
			}
			else if ( indexed )
			{
				for ( int i = 0; i < count; i++ )
				{
					indices.Add( i + offset );
				}
			}
		}

		void AppendVertices( MeshGeometry other )
		{
			var count = other.vertices.Count;

			vertices.AddRange( other.vertices );
			Append( normals, other.normals, count, Vector3.Up );
			Append( uvs, other.uvs, count, Vector2.Zero );
			Append( uv2s, other.uv2s, count, Vector2.Zero );
			Append( colors, other.colors, count, Colors.White );

			customMeshAttributes.ForEach(
				c =>
				{
					var source = other.customMeshAttributes.Find( o => o.customChannel == c.customChannel );
					Append( c.values, source?.values, count, Vector4.Zero );
				}
			);
		}

		public void Add( MeshGeometry other, Transform3D transform )
		{
			var transformed = other.Clone();
			transformed.ApplyTransform( transform );
			Add( transformed );
		}

		public static MeshGeometry Combine( List<MeshGeometry> geometries )
		{
			if ( geometries.Count == 0 )
			{
				return new MeshGeometry( true, true, false, false );
			}

			var mg = geometries[ 0 ].CreateLike();
			geometries.ForEach( g => mg.Add( g ) );
			return mg;
		}

		public MeshGeometry Apply( X_MeshGeometryModifierResource[] modifiers )
		{
			var mg = this;

			if ( modifiers == null )
			{
				return mg;
			}

			foreach ( var modifier in modifiers )
			{
				if ( modifier != null )
				{
					mg = modifier.Modify( mg );
				}
			}

			return mg;
		}

		public void AddTriangle( int a, int b, int c, bool inverted = false )
		{
			indices.Add( a );
			indices.Add( inverted ? c : b );
			indices.Add( inverted ? b : c );
		}

		/// <summary>
		/// Quad with a, b on one row and c, d on the next (c above a, d above b when seen from the
		/// front); inverted turns it to face the other way.
		/// </summary>
		public void AddQuad( int a, int b, int c, int d, bool inverted = false )
		{
			AddTriangle( a, c, b, inverted );
			AddTriangle( c, d, b, inverted );
		}

		/// <summary>
		/// Square of the given edge length in the XY plane facing +Z, centred on center, showing
		/// the whole texture upright (texture UV 0,0 is its top left).
		/// </summary>
		public void AddQuad( Vector3 center, float size )
		{
			AddQuad( Quaternion.Identity, size, new Vector2( 0, 1 ), new Vector2( 1, 0 ), center );
		}

		/// <summary>
		/// Square of the given edge length, built in the XY plane facing +Z and turned by rotation
		/// (so it faces a camera with that rotation), then moved by offset. The bottom left corner
		/// gets uvMin, the top right uvMax, in texture UV (0,0 at the texture's top left): a cell of
		/// the TextureMerger atlas, which puts cell 0 at the bottom, comes upright from
		/// TextureMerger.GetUVRectangle( alignment, index, true ).
		/// </summary>
		public void AddQuad( Quaternion rotation, float size, Vector2 uvMin, Vector2 uvMax, Vector3 offset = default( Vector3 ) )
		{
			AddQuadWithCustomDivisions( rotation, size, uvMin, uvMax, null, null, offset );
		}

		static List<float> GetCuts( List<float> divisions )
		{
			var cuts = new List<float>(){ 0 };

			if ( divisions != null )
			{
				divisions.ForEach( d => { if ( d > 0 && d < 1 ){ cuts.Add( d ); } } );
			}

			cuts.Sort();
			cuts.Add( 1 );
			return cuts;
		}

		/// <summary>
		/// Like AddQuad, split into a grid at the given fractions of the quad's sides (as the
		/// MeshAxisSubDividers give them): u from left to right, v from bottom to top. Fractions
		/// outside 0..1 (exclusive) are ignored.
		/// </summary>
		public void AddQuadWithCustomDivisions( Quaternion rotation, float size, Vector2 uvMin, Vector2 uvMax, List<float> uDivisions, List<float> vDivisions )
		{
			AddQuadWithCustomDivisions( rotation, size, uvMin, uvMax, uDivisions, vDivisions, Vector3.Zero );
		}

		void AddQuadWithCustomDivisions( Quaternion rotation, float size, Vector2 uvMin, Vector2 uvMax, List<float> uDivisions, List<float> vDivisions, Vector3 offset )
		{
			var us = GetCuts( uDivisions );
			var vs = GetCuts( vDivisions );

			var start = vertices.Count;
			var normal = rotation * Vector3.Back;

			foreach ( var v in vs )
			{
				foreach ( var u in us )
				{
					var local = new Vector3( ( u - 0.5f ) * size, ( v - 0.5f ) * size, 0 );
					vertices.Add( rotation * local + offset );
					normals?.Add( normal );
					uvs?.Add( uvMin + ( uvMax - uvMin ) * new Vector2( u, v ) );
					uv2s?.Add( new Vector2( u, 1 - v ) );
					colors?.Add( Colors.White );
				}
			}

			AddGridQuads( start, us.Count, vs.Count );
		}

		/// <summary>
		/// Quads over a grid of vertices stored row by row from start: every quad is AddQuad of two
		/// neighbouring vertices of a row (a, b) and the two of the next row (c, d).
		/// </summary>
		internal void AddGridQuads( int start, int columns, int rows, bool inverted = false )
		{
			for ( int j = 0; j < rows - 1; j++ )
			{
				for ( int i = 0; i < columns - 1; i++ )
				{
					var a = start + j * columns + i;
					var c = a + columns;

					AddQuad( a, a + 1, c, c + 1, inverted );
				}
			}
		}

		public static MeshGeometry BillboardQuad( float size )
		{
			var mg = new MeshGeometry( true, true, false, false );
			mg.AddQuad( Vector3.Zero, size );
			return mg;
		}

		/// <summary>
		/// Grid of (u+1) x (v+1) vertices; f gets the vertex's UV (0..1) and gives its position and,
		/// through the pose's up, its normal. UV x runs along +X and UV y along +Z of a flat grid,
		/// whose triangles face up.
		/// </summary>
		public static MeshGeometry CreateFromUVFunction( Func<Vector2, Pose> f, int u, int v )
		{
			var mg = new MeshGeometry( true, true, false, false );

			for ( int j = 0; j <= v; j++ )
			{
				for ( int i = 0; i <= u; i++ )
				{
					var uv = new Vector2( u == 0 ? 0 : i / (float) u, v == 0 ? 0 : j / (float) v );
					var pose = f( uv );

					mg.vertices.Add( pose.position );
					mg.normals.Add( pose.up );
					mg.uvs.Add( uv );
				}
			}

			mg.AddGridQuads( 0, u + 1, v + 1, true );

			return mg;
		}

		/// <summary>
		/// Adds an unconnected vertex (for point meshes). The normal goes to the normals list if
		/// there is one and, as (x, y, z, 0), to the custom attribute list at customIndex if that
		/// exists.
		/// </summary>
		public void AddPoint( Vector3 position, Color color, Vector3 normal, int customIndex )
		{
			vertices.Add( position );
			normals?.Add( normal );
			colors?.Add( color );
			uvs?.Add( Vector2.Zero );
			uv2s?.Add( Vector2.Zero );

			for ( int i = 0; i < customMeshAttributes.Count; i++ )
			{
				customMeshAttributes[ i ].values.Add( i == customIndex ? new Vector4( normal.X, normal.Y, normal.Z, 0 ) : Vector4.Zero );
			}
		}

		public void ApplyTransform( Transform3D t )
		{
			for ( int i = 0; i < vertices.Count; i++ )
			{
				vertices[ i ] = t * vertices[ i ];
			}

			if ( normals == null )
			{
				return;
			}

			var normalBasis = t.Basis.Inverse().Transposed();

			for ( int i = 0; i < normals.Count; i++ )
			{
				normals[ i ] = ( normalBasis * normals[ i ] ).Normalized();
			}
		}

		public void ApplyTransform( Vector3 translation, Quaternion rotation )
		{
			ApplyTransform( new Transform3D( new Basis( rotation ), translation ) );
		}

		public void ApplyTranslation( Vector3 t )
		{
			for ( int i = 0; i < vertices.Count; i++ )
			{
				vertices[ i ] += t;
			}
		}

		public void ApplyScale( float s )
		{
			for ( int i = 0; i < vertices.Count; i++ )
			{
				vertices[ i ] *= s;
			}
		}

		public void ApplyUVTransform( Transform2D t )
		{
			if ( uvs == null )
			{
				return;
			}

			for ( int i = 0; i < uvs.Count; i++ )
			{
				uvs[ i ] = t * uvs[ i ];
			}
		}

		/// <summary>
		/// Turns the geometry inside out: normals point the other way and every triangle's winding
		/// is reversed, so a copy becomes the back face.
		/// </summary>
		public void FlipNormalDirection()
		{
			if ( normals != null )
			{
				for ( int i = 0; i < normals.Count; i++ )
				{
					normals[ i ] = -normals[ i ];
				}
			}

			EnsureIndices();

			for ( int i = 0; i + 2 < indices.Count; i += 3 )
			{
				( indices[ i + 1 ], indices[ i + 2 ] ) = ( indices[ i + 2 ], indices[ i + 1 ] );
			}
		}

		/// <summary>
		/// Points every normal along the given direction.
		/// </summary>
		public void NormalsLookAt( Vector3 direction )
		{
			var n = direction.Normalized();

			for ( int i = 0; i < normals.Count; i++ )
			{
				normals[ i ] = n;
			}
		}

		static float Normalized( float value, float min, float max )
		{
			return max == min ? 0 : Mathf.Clamp( ( value - min ) / ( max - min ), 0, 1 );
		}

		/// <summary>
		/// Bends normals toward the given direction by amount, weighted by curve over the vertex
		/// height between minY (0) and maxY (1); without a curve the weight is the height fraction.
		/// </summary>
		public void BlendNormalsOverY( Vector3 normal, float amount, float minY, float maxY, Curve curve )
		{
			var direction = normal.Normalized();

			for ( int i = 0; i < normals.Count; i++ )
			{
				var t = Normalized( vertices[ i ].Y, minY, maxY );
				var weight = ( curve == null ? t : curve.Sample( t ) ) * amount;

				normals[ i ] = normals[ i ].Lerp( direction, weight ).Normalized();
			}
		}

		public Range GetRangeY()
		{
			if ( vertices.Count == 0 )
			{
				return new Range( 0, 0 );
			}

			var range = new Range( float.MaxValue, float.MinValue );

			vertices.ForEach( v => { range.min = Mathf.Min( range.min, v.Y ); range.max = Mathf.Max( range.max, v.Y ); } );

			return range;
		}

		/// <summary>
		/// Moves the geometry so the bounds centre of its vertices lies at 0 on the chosen axes;
		/// with a box only vertices inside it are measured.
		/// </summary>
		public void CenterMesh( bool x, bool y, bool z, Box3 box = null )
		{
			var min = Vector3.One * float.MaxValue;
			var max = Vector3.One * float.MinValue;
			var found = false;

			foreach ( var v in vertices )
			{
				if ( box != null && ! box.ContainsPoint( v ) )
				{
					continue;
				}

				min = min.Min( v );
				max = max.Max( v );
				found = true;
			}

			if ( ! found )
			{
				return;
			}

			var center = ( min + max ) / 2;

			ApplyTranslation( new Vector3( x ? -center.X : 0, y ? -center.Y : 0, z ? -center.Z : 0 ) );
		}

		/// <summary>
		/// Displaces every vertex by Perlin noise (-amount..amount per axis) taken at
		/// position * noiseScale + noiseOffset.
		/// </summary>
		public void Turbulence( float amount, Vector3 noiseScale, Vector3 noiseOffset )
		{
			for ( int i = 0; i < vertices.Count; i++ )
			{
				vertices[ i ] += Noise.PerlinPolar3( vertices[ i ] * noiseScale + noiseOffset ) * amount;
			}
		}

		/// <summary>
		/// Maps one coordinate through the curve: the value's fraction between the geometry's
		/// minimum and maximum on that axis is sampled and scaled back to that span.
		/// </summary>
		void Remap( Curve c, int axis )
		{
			var min = float.MaxValue;
			var max = float.MinValue;

			vertices.ForEach( v => { min = Mathf.Min( min, v[ axis ] ); max = Mathf.Max( max, v[ axis ] ); } );

			for ( int i = 0; i < vertices.Count; i++ )
			{
				var v = vertices[ i ];
				v[ axis ] = min + c.Sample( Normalized( v[ axis ], min, max ) ) * ( max - min );
				vertices[ i ] = v;
			}
		}

		public void RemapX( Curve c )
		{
			Remap( c, 0 );
		}

		public void RemapY( Curve c )
		{
			Remap( c, 1 );
		}

		public void RemapZ( Curve c )
		{
			Remap( c, 2 );
		}

		/// <summary>
		/// Scales X and/or Z about the origin by the curve sampled at the vertex's height fraction
		/// (0 at the lowest vertex, 1 at the highest).
		/// </summary>
		void ScaleForY( Curve c, bool x, bool z )
		{
			var range = GetRangeY();

			for ( int i = 0; i < vertices.Count; i++ )
			{
				var v = vertices[ i ];
				var s = c.Sample( Normalized( v.Y, range.min, range.max ) );

				if ( x )
				{
					v.X *= s;
				}

				if ( z )
				{
					v.Z *= s;
				}

				vertices[ i ] = v;
			}
		}

		public void ScaleXZForY( Curve c )
		{
			ScaleForY( c, true, true );
		}

		public void ScaleXForY( Curve c )
		{
			ScaleForY( c, true, false );
		}

		public void ScaleZForY( Curve c )
		{
			ScaleForY( c, false, true );
		}

		public static MeshGeometry From( MeshInstance3D mesh )
		{
			return From( mesh.Mesh );
		}

		/// <summary>
		/// Reads one surface of a mesh (vertices, normals, UVs, UV2s, colors, indices), optionally
		/// transformed.
		/// </summary>
		public static MeshGeometry From( Mesh mesh, Transform3D? transform = null, int surfaceIndex = 0 )
		{
			var arrays = mesh.SurfaceGetArrays( surfaceIndex );

			bool Has( Mesh.ArrayType type ) => arrays[ (int) type ].VariantType != Variant.Type.Nil;

			var mg = new MeshGeometry( Has( Mesh.ArrayType.Normal ), Has( Mesh.ArrayType.TexUV ), Has( Mesh.ArrayType.Color ), Has( Mesh.ArrayType.TexUV2 ) );

			mg.vertices.AddRange( arrays[ (int) Mesh.ArrayType.Vertex ].AsVector3Array() );
			mg.normals?.AddRange( arrays[ (int) Mesh.ArrayType.Normal ].AsVector3Array() );
			mg.uvs?.AddRange( arrays[ (int) Mesh.ArrayType.TexUV ].AsVector2Array() );
			mg.uv2s?.AddRange( arrays[ (int) Mesh.ArrayType.TexUV2 ].AsVector2Array() );
			mg.colors?.AddRange( arrays[ (int) Mesh.ArrayType.Color ].AsColorArray() );

			if ( Has( Mesh.ArrayType.Index ) )
			{
				mg.indices.AddRange( arrays[ (int) Mesh.ArrayType.Index ].AsInt32Array() );
			}

			if ( transform != null )
			{
				mg.ApplyTransform( transform.Value );
			}

			return mg;
		}

		/// <summary>
		/// Per-vertex tangents (x, y, z, sign) from triangle UV directions, orthogonalised against
		/// the normals.
		/// </summary>
		float[] ComputeTangents()
		{
			var tangents = new Vector3[ vertices.Count ];
			var bitangents = new Vector3[ vertices.Count ];

			var triangleIndices = indices != null && indices.Count > 0 ? indices : null;
			var count = triangleIndices != null ? triangleIndices.Count : vertices.Count - vertices.Count % 3;

			for ( int i = 0; i + 2 < count; i += 3 )
			{
				var a = triangleIndices != null ? triangleIndices[ i ] : i;
				var b = triangleIndices != null ? triangleIndices[ i + 1 ] : i + 1;
				var c = triangleIndices != null ? triangleIndices[ i + 2 ] : i + 2;

				var e1 = vertices[ b ] - vertices[ a ];
				var e2 = vertices[ c ] - vertices[ a ];
				var d1 = uvs[ b ] - uvs[ a ];
				var d2 = uvs[ c ] - uvs[ a ];

				var det = d1.X * d2.Y - d2.X * d1.Y;

				if ( Mathf.Abs( det ) < 1e-12f )
				{
					continue;
				}

				var r = 1.0f / det;
				var tangent = ( e1 * d2.Y - e2 * d1.Y ) * r;
				var bitangent = ( e2 * d1.X - e1 * d2.X ) * r;

				foreach ( var index in new int[]{ a, b, c } )
				{
					tangents[ index ] += tangent;
					bitangents[ index ] += bitangent;
				}
			}

			var result = new float[ vertices.Count * 4 ];

			for ( int i = 0; i < vertices.Count; i++ )
			{
				var n = normals[ i ];
				var t = ( tangents[ i ] - n * n.Dot( tangents[ i ] ) );

				if ( t.LengthSquared() < 1e-12f )
				{
					// No UV direction: any vector perpendicular to the normal.
					t = n.Cross( Mathf.Abs( n.Y ) < 0.99f ? Vector3.Up : Vector3.Right );
				}

				t = t.Normalized();

				// Godot's binormal, cross( normal, tangent ) * sign, points towards falling v.
				var sign = n.Cross( t ).Dot( bitangents[ i ] ) < 0 ? 1 : -1;

				result[ i * 4 ] = t.X;
				result[ i * 4 + 1 ] = t.Y;
				result[ i * 4 + 2 ] = t.Z;
				result[ i * 4 + 3 ] = sign;
			}

			return result;
		}

		static bool Fits<T>( List<T> list, int count )
		{
			return list != null && list.Count == count && count > 0;
		}

		Godot.Collections.Array CreateSurfaceArrays( Mesh.PrimitiveType type, bool generateTangents, out Mesh.ArrayFormat format, List<int> surfaceIndices )
		{
			var arrays = new Godot.Collections.Array();
			arrays.Resize( (int) Mesh.ArrayType.Max );

			var count = vertices.Count;
			format = 0;

			arrays[ (int) Mesh.ArrayType.Vertex ] = vertices.ToArray();

			if ( Fits( normals, count ) )
			{
				arrays[ (int) Mesh.ArrayType.Normal ] = normals.ToArray();

				if ( generateTangents && type == Mesh.PrimitiveType.Triangles && Fits( uvs, count ) )
				{
					arrays[ (int) Mesh.ArrayType.Tangent ] = ComputeTangents();
				}
			}

			if ( Fits( uvs, count ) )
			{
				arrays[ (int) Mesh.ArrayType.TexUV ] = uvs.ToArray();
			}

			if ( Fits( uv2s, count ) )
			{
				arrays[ (int) Mesh.ArrayType.TexUV2 ] = uv2s.ToArray();
			}

			if ( Fits( colors, count ) )
			{
				arrays[ (int) Mesh.ArrayType.Color ] = colors.ToArray();
			}

			foreach ( var custom in customMeshAttributes )
			{
				if ( ! Fits( custom.values, count ) )
				{
					continue;
				}

				var values = new float[ count * 4 ];

				for ( int i = 0; i < count; i++ )
				{
					var v = custom.values[ i ];
					values[ i * 4 ] = v.X;
					values[ i * 4 + 1 ] = v.Y;
					values[ i * 4 + 2 ] = v.Z;
					values[ i * 4 + 3 ] = v.W;
				}

				arrays[ (int) Mesh.ArrayType.Custom0 + custom.customChannel ] = values;

				var shift = (int) Mesh.ArrayFormat.FormatCustomBase + custom.customChannel * (int) Mesh.ArrayFormat.FormatCustomBits;
				format |= (Mesh.ArrayFormat) ( (long) Mesh.ArrayCustomFormat.RgbaFloat << shift );
			}

			if ( surfaceIndices != null && surfaceIndices.Count > 0 )
			{
				arrays[ (int) Mesh.ArrayType.Index ] = surfaceIndices.ToArray();
			}

			return arrays;
		}

		/// <summary>
		/// Adds the geometry as a new surface to mesh (a new ArrayMesh when null) and returns the
		/// mesh. Tangents need normals and UVs and are made for triangles only.
		/// </summary>
		public ArrayMesh GenerateMesh( Mesh.PrimitiveType type = Mesh.PrimitiveType.Triangles, ArrayMesh mesh = null, bool generateTangents = true )
		{
			mesh ??= new ArrayMesh();

			var arrays = CreateSurfaceArrays( type, generateTangents, out var format, indices );
			mesh.AddSurfaceFromArrays( type, arrays, null, null, format );

			return mesh;
		}

		/// <summary>
		/// One surface whose vertex buffer holds all levels; lods[0] is drawn by default and every
		/// further level becomes an LOD index list keyed by its lodEdgeLength.
		/// </summary>
		public static ArrayMesh GenerateLODMesh( List<MeshGeometry> lods, Mesh.PrimitiveType type, ArrayMesh mesh = null, bool generateTangents = true )
		{
			var levels = new List<(float edgeLength, List<int> indices)>();
			var combined = CombineLevels( lods, levels );

			return combined.GenerateLODSurface( levels, type, mesh, generateTangents );
		}

		/// <summary>
		/// Triangle LOD mesh like GenerateLODMesh. With lerping data, lerpSteps extra levels are put
		/// between two neighbouring levels: at step fraction s (0 at the finer level, 1 at the
		/// coarser one) they keep the share lowerLevelWeights(1 - s) of the finer level's triangles
		/// and higherLevelWeights(s) of the coarser level's, spread evenly over each list, at an
		/// edge length lerped between both. Each curve thus maps the nearness to its level to the
		/// share kept, and two rising curves cross-fade the levels.
		/// </summary>
		public static Mesh GenerateTrianglesLODMesh( List<MeshGeometry> lods, LODLerpingData lerpingData )
		{
			var levels = new List<(float edgeLength, List<int> indices)>();
			var combined = CombineLevels( lods, levels );

			if ( lerpingData != null && lerpingData.lerpSteps > 0 )
			{
				var lerped = new List<(float edgeLength, List<int> indices)>();

				for ( int i = 0; i < levels.Count; i++ )
				{
					lerped.Add( levels[ i ] );

					if ( i == levels.Count - 1 )
					{
						continue;
					}

					var lower = levels[ i ];
					var higher = levels[ i + 1 ];

					for ( int step = 1; step <= lerpingData.lerpSteps; step++ )
					{
						var s = step / ( lerpingData.lerpSteps + 1f );
						var stepIndices = new List<int>();

						SelectTriangles( lower.indices, lerpingData.lowerLevelWeights.Sample( 1 - s ), stepIndices );
						SelectTriangles( higher.indices, lerpingData.higherLevelWeights.Sample( s ), stepIndices );

						lerped.Add( ( Mathf.Lerp( lower.edgeLength, higher.edgeLength, s ), stepIndices ) );
					}
				}

				levels = lerped;
			}

			return combined.GenerateLODSurface( levels, Mesh.PrimitiveType.Triangles, null, true );
		}

		/// <summary>
		/// Adds the share amount (0..1) of the triangles, picked evenly spread by a golden-ratio
		/// sequence.
		/// </summary>
		static void SelectTriangles( List<int> triangleIndices, float amount, List<int> output )
		{
			for ( int t = 0; t * 3 + 2 < triangleIndices.Count; t++ )
			{
				var key = ( t * 0.618034f ) % 1f;

				if ( key >= amount )
				{
					continue;
				}

				output.Add( triangleIndices[ t * 3 ] );
				output.Add( triangleIndices[ t * 3 + 1 ] );
				output.Add( triangleIndices[ t * 3 + 2 ] );
			}
		}

		static MeshGeometry CombineLevels( List<MeshGeometry> lods, List<(float edgeLength, List<int> indices)> levels )
		{
			var combined = lods[ 0 ].CreateLike();
			combined.indices = new List<int>();

			foreach ( var lod in lods )
			{
				var level = lod.Clone();
				level.EnsureIndices();

				var offset = combined.vertices.Count;
				var levelIndices = level.indices.ConvertAll( i => i + offset );

				combined.AppendVertices( level );

				levels.Add( ( lod.lodEdgeLength, levelIndices ) );
			}

			return combined;
		}

		ArrayMesh GenerateLODSurface( List<(float edgeLength, List<int> indices)> levels, Mesh.PrimitiveType type, ArrayMesh mesh, bool generateTangents )
		{
			mesh ??= new ArrayMesh();

			indices = levels[ 0 ].indices;

			var arrays = CreateSurfaceArrays( type, generateTangents, out var format, indices );
			var lodMap = new Godot.Collections.Dictionary();

			for ( int i = 1; i < levels.Count; i++ )
			{
				lodMap[ levels[ i ].edgeLength ] = levels[ i ].indices.ToArray();
			}

			mesh.AddSurfaceFromArrays( type, arrays, null, lodMap, format );

			return mesh;
		}
	}
}
