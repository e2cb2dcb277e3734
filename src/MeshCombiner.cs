/*
 * Merges the meshes found under the source nodes into one mesh in the editor, and can pack
 * same-type materials into one atlas material. Combine clears the per-run state, then runs four
 * steps in a fixed order: collect transformed surfaces, group them by material, build atlas
 * materials with a UV rectangle for each source material, then build geometry. Each step reads the
 * lists and dictionaries filled by the step before it. With mesh combining off, each surface
 * instead becomes its own instance under an output container, placed by its source transform.
 */
using Godot;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace Welnevio
{
	[ Tool, GlobalClass ]
	public partial class MeshCombiner:Node3D
	{
		/// <summary>
		/// Sets the order in which surfaces that share a material are appended into one geometry;
		/// it changes vertex and triangle order, not where surfaces are placed.
		/// </summary>
		public enum SortMode
		{
			No_Sorting,
			Sort_By_Pivot_Distance,
			Randomize
		}

		public enum TextureSizeMode
		{
			KeepOriginal,
			Custom
		}

		public enum UVCombineMode
		{
			Keep,
			Adjust_To_Combined_Material
		}

		[Export]
		public Node3D[] sourceNodes = Array.Empty<Node3D>();

		/// <summary>
		/// Inspector button; the class is a tool script, so Combine runs inside the editor.
		/// </summary>
		[ ExportToolButton( "Combine" ) ]
		public Callable CombineButton => Callable.From( () => { Combine(); } );

		[ ExportGroup("Mesh") ]

		[ Export ]
		public bool combineMeshes = true;

		[ Export ]
		public UVCombineMode uvCombineMode = UVCombineMode.Adjust_To_Combined_Material;

		/// <summary>
		/// When set, combined vertices are placed relative to its global position, and
		/// pivot-distance sorting measures from it instead of from the world origin.
		/// </summary>
		[ Export ]
		public Node3D pivot;

		[ Export ]
		public SortMode sortMode;

		[ Export ]
		public bool reverseSortOrder;

		/// <summary>
		/// Seeds the LCG used by Randomize, so the same seed gives the same order for the same
		/// surfaces.
		/// </summary>
		[ Export ]
		public int randomSortSeed = 1234;

		/// <summary>
		/// Applied to each geometry just before it is turned into a mesh surface.
		/// </summary>
		[ Export ]
		public X_MeshGeometryModifierResource[] meshModifiers;

		[ ExportGroup("Material") ]
		[ Export ]
		public bool combineMaterials = true;

		/// <summary>
		/// When set, the ambient occlusion atlas is also used as the roughness and metallic
		/// texture, and no separate atlases are built for those two.
		/// </summary>
		[ Export ]
		public bool combineORM = true;

		[ Export ]
		public TextureSizeMode textureSizeMode;

		/// <summary>
		/// Atlas size for every texture property when textureSizeMode is Custom.
		/// </summary>
		[ Export ]
		public Vector2I customTextureSize = new Vector2I( 1024, 1024 );

		[ExportGroup("Output")]
		[ Export ]
		public MeshInstance3D outputMesh;

		/// <summary>
		/// Parent of the separate instances when combineMeshes is off; it is created under this
		/// node when empty.
		/// </summary>
		[ Export ]
		public Node3D outputContainer;

		/// <summary>
		/// Filled after each run, in the same order as the output mesh's surfaces.
		/// </summary>
		[Export(PropertyHint.None, "")]
		public Godot.Material[] outputMaterials = Array.Empty<Godot.Material>();

		/// <summary>
		/// Geometry keyed by mesh, then by surface index; Clear does not empty it, so geometry
		/// built in one run is reused by later runs.
		/// </summary>
		MultiMap<Godot.Mesh, int, MeshGeometry> _meshGeometryCache = new MultiMap<Mesh, int, MeshGeometry>();

		/// <summary>
		/// Builds a surface's geometry with indices on first use, then returns that same shared
		/// instance on every later call, so callers clone it before changing it.
		/// </summary>
		MeshGeometry GetMeshGeometry( MeshSurface surface )
		{
			if( !_meshGeometryCache.Has( surface.mesh, surface.index ) )
			{
				var geo = MeshGeometry.From( surface.mesh, null, surface.index );
				geo.EnsureIndices();
				_meshGeometryCache.Set( surface.mesh, surface.index, geo );
				this.LogInfo( "Created mesh with triangles:", geo.numTriangles );
			}
			return _meshGeometryCache[ surface.mesh ][ surface.index ];
		}

		/// <summary>
		/// Resets the per-run collections; the geometry cache is kept.
		/// </summary>
		void Clear()
		{
			_surfaces.Clear();
			_materials.Clear();
			_materiaList.Clear();
			_uvTransform.Clear();
			_materialTypeGroups.Clear();
			_combinedMaterials.Clear();
			outputMesh = null;
		}

		/// <summary>
		/// An exception in any step stops the steps after it and is only logged.
		/// </summary>
		public async Task Combine()
		{
			Clear();

			try
			{
				await GrabSurfaces();
				await GrabMaterials();
				await CombineMaterials();
				await CombineMeshes();
			}
			catch( Exception e )
			{
				this.LogError( e ); 
			}
		}

		/// <summary>
		/// Every mesh surface found under the source nodes, each paired with its transform.
		/// </summary>
		List<Transformable<MeshSurface>> _surfaces = new List<Transformable<MeshSurface>>();

		async Task GrabSurfaces()
		{
			_surfaces = new List<Transformable<MeshSurface>>();

			foreach( var s in sourceNodes )
			{
				MeshExtractor.ExtractSurfacesInHierarchy( s, _surfaces );
			}
			
			this.LogInfo( "Surfaces found:", _surfaces.Count );
		}

		List<Godot.Material> _materials = new List<Godot.Material>();
		/// <summary>
		/// Surfaces grouped by material, while _materials keeps the distinct materials in
		/// first-seen order; that order later decides the output surface order.
		/// </summary>
		MapList<Godot.Material,Transformable<MeshSurface>> _materiaList = new MapList<Godot.Material, Transformable<MeshSurface>>();

		async Task GrabMaterials()
		{
			_materials = new List<Godot.Material>();
			_materiaList = new MapList<Godot.Material, Transformable<MeshSurface>>();
			var materialSet = new HashSet<Godot.Material>();

			_surfaces.ForEach( s =>
			{
				// Every surface is listed under its material, even when the material was seen
				// before.
				_materiaList.Add( s.item.material, s );

				if( materialSet.Contains( s.item.material ) )
				{
					return;
				}

				materialSet.Add( s.item.material );
				_materials.Add( s.item.material );
			
			});
		}

		/// <summary>
		/// The atlas UV rectangle for each material that was merged.
		/// </summary>
		Dictionary<Godot.Material, Transform2D> _uvTransform = new Dictionary<Godot.Material, Transform2D>();

		MapList<MaterialType, Godot.Material> _materialTypeGroups = new MapList<MaterialType, Godot.Material>();
		/// <summary>
		/// Maps each merged source material to the duplicated material that holds its atlas.
		/// </summary>
		Dictionary<Godot.Material, Godot.Material> _combinedMaterials = new Dictionary<Godot.Material, Godot.Material>();

		async Task CombineMaterials()
		{
			if( !combineMaterials )
			{
				return;
			}

			_materials.ForEach( m =>
			{
				// Reuses a group whose type matches; otherwise it derives a new type, and a
				// material whose type can't be derived stays out of merging and keeps its own
				// material.
				var exists = _materialTypeGroups.FindKey( (k) => k.EqualsTo( m ) );
				if( exists == null )
				{
					exists = MaterialType.From( m );

					if( exists == null )
					{
						this.LogInfo( "Invalid Type:", m );
					}
				}

				if( exists == null ){ return; }
				
				_materialTypeGroups.Add( exists, m );
			});
		
			this.LogInfo( "Found Groups:", _materialTypeGroups.Count );

			foreach( var g in _materialTypeGroups )
			{
				this.LogInfo( "Group:", g.Key, ">>", g.Value.Count );
				// A group with a single material is not merged, so that material keeps its
				// original textures and UVs.
				if( g.Value.Count > 1 )
				{
					await CombineStandardMaterials( g.Value );
				}
			}
		}

		async Task<StandardMaterial3D> CombineStandardMaterials( List<Godot.Material> anyMaterials )
		{
			// Only StandardMaterial3D members get atlas cells; the first one is duplicated to
			// carry the merged textures and all of its other settings.
			var materials = anyMaterials.FilterType<Godot.Material, StandardMaterial3D>();
			
			var outputMaterial = materials[ 0 ].Duplicate( false ) as StandardMaterial3D;
			// Grid dimensions derived from the group size; they set both each cell's box and the
			// atlas size.
			var alignment = TextureMerger.ComputeTextureAlignment( anyMaterials.Count );

			for( var i = 0; i < materials.Count; ++i)
			{
				var box = TextureMerger.GetUVAlignmentBoxFor( alignment, i );

				// Maps UV 0..1 into the cell by scaling with the cell size and then shifting to
				// its corner: a cell with min (0.5,0) and size (0.5,0.5) maps UV (1,1) to (1,0.5).
				var uvTransform = Transform2D.Identity;
				uvTransform = uvTransform.ScaledLocal( box.size );
				uvTransform.Origin = box.min;
				_uvTransform[ materials[ i ] ] = uvTransform;
				_combinedMaterials[ materials[ i ] ] = outputMaterial;

				this.LogInfo( "Set UV transform:", i, box.min, box.size.Inverse() );
			}

			// Base names of the texture properties; each one gets "_texture" appended to address a
			// sampler.
			var propertyNames = new List<string>
			{
				"albedo", "metallic", "roughness", "emission", "normal", "rim" , "clearcoat", "anisotropy_flowmap", "ao", "height", "subsurf_scatter", "backlight", "refraction"    	
			};

			var hasAlebdoAlpha = true;
			foreach( var n in propertyNames )
			{
				// With combineORM, roughness and metallic atlases are skipped and their slots read
				// the "ao" atlas (none without AO textures), which fills empty cells with (1,1,0,1)
				// instead of black.
				if( combineORM && ( n == "roughness" || n == "metallic" ) )
				{
					Sampler2DPropertyName.Create( n + "_texture" ).Set( outputMaterial, null );
					continue;
				}

				// Only the albedo atlas keeps alpha, and its background then has zero alpha.
				var hasAlpha = hasAlebdoAlpha && n == "albedo";

				var samplerName = Sampler2DPropertyName.Create( n + "_texture" );

				var textures = materials.Map( m => samplerName.Get( m ) );
				// When no material has this texture, the property is skipped and the duplicate's
				// empty slot stays as it is.
				var hasTexture = textures.Find( g => g != null ) != null;

				if( !hasTexture )
				{
					continue;
				}

				// Colour painted into cells whose material lacks this texture, so those cells
				// sample a neutral value: white albedo, a flat normal, (1,1,0,1) for the
				// ORM-packed ao atlas, and black otherwise.
				var fillColors = textures.Map( i => ( ( ( n == "ao" ) && combineORM )? new Color( 1, 1, 0, 1 ) : ( ( n == "albedo" )? new Color(1,1,1,1) : ( ( n == "normal" )? new Color( 0.5f, 0.5f, 1 ) : new Color(0,0,0,1) ) ) ) );

				var textureSize = new Vector2( 512, 512 );

				if( TextureSizeMode.Custom == textureSizeMode )
				{
					textureSize = customTextureSize;
				}
				else if( textureSizeMode == TextureSizeMode.KeepOriginal ) 
				{
					// Takes the largest texture size, never below 512, multiplies it by the grid
					// and rounds up to a power of two; widths 600 and 700 on a two-column grid
					// give 700*2 = 1400, which rounds up to 2048.
					textures.ForEach( t =>
					{
						if( t == null )
						{
							return;
						}
						textureSize.X = Mathf.Max( t.GetWidth(), textureSize.X );
						textureSize.Y = Mathf.Max( t.GetHeight(), textureSize.Y );
					});

					this.LogInfo( "Computing next power of two texture Size", textureSize, alignment );
					textureSize.X = MathX.NextPowerOfTwo( textureSize.X * alignment.X );
					textureSize.Y = MathX.NextPowerOfTwo( textureSize.Y * alignment.Y );
				}
				
				this.LogInfo( "Texture Size", n, ">>", textures.Count, textureSize, alignment );

				var combinedTexture = TextureCombinerBuffer.GridMerge( ( int ) textureSize.X, ( int ) textureSize.Y, new Color( 1, 0, 0, hasAlpha? 0 : 1 ), hasAlpha , true , alignment, textures, fillColors );
				this.LogInfo( "Combined textures:", n );
				samplerName.Set( outputMaterial, combinedTexture );

				if( combineORM && n == "ao" )
				{
					outputMaterial.RoughnessTexture = combinedTexture;
					outputMaterial.MetallicTexture = combinedTexture;
				}

				// Waits for the next frame before building the next atlas.
				await this.RequestNextFrame();
			}

			return outputMaterial;
		}

		/// <summary>
		/// Builds output per material in _materials order: unmerged materials get a surface right
		/// away, while geometry for merged materials is grouped by atlas material and added as
		/// surfaces afterwards; index is the next surface number, so materials line up with
		/// surfaces.
		/// </summary>
		async Task CombineMeshes()
		{
			var arrayMesh = new Godot.ArrayMesh();

			this.LogInfo( "Combining", _surfaces.Count, "meshes" );
			int index = 0;
			MapList< Godot.Material, MeshGeometry > combined = new MapList<Godot.Material, MeshGeometry>();
			var outputMaterials = new List<Godot.Material>();

			if( !combineMeshes )
			{
				if( outputContainer == null )
				{
					outputContainer = this.CreateChild<Node3D>();
				}

				// Earlier separate instances are removed before new ones are created.
				Nodes.DestroyChildren( outputContainer );
			}

			_materials.ForEach( m =>
			{
				var isCombinedMaterial = _combinedMaterials.ContainsKey( m );
				var usedMaterial = isCombinedMaterial? _combinedMaterials[ m ] : m;

				Transform2D? uvTransform = _uvTransform.ContainsKey( m )? _uvTransform[ m ] : null;
				
				var materialMeshes = _materiaList[ m ];

				if( SortMode.Sort_By_Pivot_Distance == sortMode )
				{
					var center = ( pivot == null)? Vector3.Zero : pivot.GlobalPosition; 
					materialMeshes.Sort((a,b) => 
					{
						var le = ( a.transform.Origin - center ).LengthSquared();
						var ri = ( b.transform.Origin - center ).LengthSquared();

						// The sign of the squared-distance difference orders surfaces from nearest
						// to farthest.
						return Mathf.Sign( le - ri );
					});
				}

				if( SortMode.Randomize == sortMode )
				{
					// Each material gets a freshly seeded generator, and each surface draws one
					// value before sorting, so the comparison stays consistent for the whole sort.
					var random = LCG.WithSeed( randomSortSeed );
					var randomValues = new Dictionary<Transformable<MeshSurface>, float>();
					materialMeshes.ForEach( s => randomValues[ s ] = random.Next() );

					materialMeshes.Sort((a,b) => 
					{
						var le = randomValues[ a ];
						var ri = randomValues[ b ];

						return Mathf.Sign( le - ri );
					});
				}

				if( reverseSortOrder )
				{
					materialMeshes.Reverse();
				}
				
				this.LogInfo( "Combining for Material", "combined?:", isCombinedMaterial, "material:", usedMaterial, materialMeshes.Count, "meshes"); 

				var geo = new MeshGeometry( true, true, false, false );
				materialMeshes.ForEach( s => 
				{
					// Cloned because the cache returns shared geometry.
					var sGeo = GetMeshGeometry( s.item ).Clone();

					if( uvTransform != null)
					{
						this.LogInfo( "Appling uvTransform:", uvTransform );
						sGeo.ApplyUVTransform( uvTransform.Value );
					}

					var transform = s.transform;
					if( combineMeshes )
					{
						if( pivot != null )
						{
							// Makes the vertices relative to the pivot, so the output mesh's
							// origin stands at the pivot's position.
							transform.Origin -= pivot.GlobalPosition;
						}
						sGeo.ApplyTransform( transform );
					}
					
					geo.Add( sGeo );

					// When not combining meshes, each surface becomes its own instance placed by
					// the source transform, since the vertices were not transformed.
					if( !combineMeshes )
					{
						geo.Apply( meshModifiers ).GenerateMesh( Mesh.PrimitiveType.Triangles, arrayMesh );

						// index stays 0 in this mode, which matches the single surface of each
						// fresh ArrayMesh.
						arrayMesh.SurfaceSetMaterial( index, usedMaterial );
						
						var instance = outputContainer.CreateChild<MeshInstance3D>();
						instance.Mesh = arrayMesh;
						instance.GlobalTransform = transform;

						geo = new MeshGeometry( true, true, false, false );
						arrayMesh = new Godot.ArrayMesh();

					}
				});
			
				// Merged geometry is held back so that all materials sharing one atlas end up in a
				// single surface.
				if( isCombinedMaterial && combineMeshes)
				{
					this.LogInfo( "Add material groups", m );
					combined.Add( _combinedMaterials[ m ], geo );
					return;
				}

				// In separate mode this adds each material once, not once per instance.
				outputMaterials.Add( usedMaterial );
				
				if( combineMeshes )
				{
					geo.Apply( meshModifiers ).GenerateMesh( Mesh.PrimitiveType.Triangles, arrayMesh );
					arrayMesh.SurfaceSetMaterial( index, usedMaterial );

					index ++;
				}

			});

			this.LogInfo( "Combining material groups", combined.Count );

			foreach( var kv in combined )
			{
				var mat = kv.Key;
				var geos = kv.Value;

				this.LogInfo( "Combining meshes", geos.Count );

				// Joins the geometries of all materials that share this atlas into one surface.
				var geo = MeshGeometry.Combine( geos );

				this.LogInfo( "Combed meshes, num tris:", geo.numTriangles );

				geo.Apply( meshModifiers ).GenerateMesh( Mesh.PrimitiveType.Triangles, arrayMesh );

				this.LogInfo( "Add surface", index );
				arrayMesh.SurfaceSetMaterial( index, mat );

				this.LogInfo( "Add material", mat );
				outputMaterials.Add( mat );

				this.LogInfo( "Increment index");
				index ++;
			}

			this.LogInfo( "Processing done, adding outputs", arrayMesh.GetSurfaceCount() );	

			this.outputMaterials = outputMaterials.ToArray();

			if( combineMeshes )
			{
				outputMesh = null;
				// Removes all earlier outputs under this node before adding the new mesh instance; a
				// container among them is forgotten, so the next separate run creates a new one.
				if( outputContainer != null && IsAncestorOf( outputContainer ) ){ outputContainer = null; }
				Nodes.DestroyChildren( this );
				outputMesh = this.CreateChild<MeshInstance3D>();
				outputMesh.Mesh = arrayMesh;
			}
		}
	}
}
