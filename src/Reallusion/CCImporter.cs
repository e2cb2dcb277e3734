/*
 * Editor tool node that imports a character description in two button-driven steps. Import reads
 * the file at path, logs its messages, and builds importSettings with one mesh entry per imported
 * mesh and one material entry per surface, in file order. SetMaterials relies on both fields that
 * Import set. It copies the configuration into every material and assigns render priorities for
 * hair. It then builds a material for each surface of each matching MeshInstance3D under
 * characterRoot. When addCCMaterialsNode is set, it also collects hair and skin materials on a "CC
 * Materials" child.
 */
using Godot;
using System.Xml.Schema;

namespace Welnevio.Reallusion;

[GlobalClass]
[Tool]
public partial class CCImporter:Node
{
	[Export] public Node3D characterRoot;
	[Export] public string path;
	[Export] public CCImportConfiguration configuration;
	[Export] public bool addCCMaterialsNode = true;
	[Export] public CCImportSettings importSettings;
	/// <summary>
	/// When null, each CCMaterialInfo builds its own material.
	/// </summary>
	[Export] public CCMaterialGenerator materialGenerator;

	[ExportToolButton( "Import" )]
	public Callable ImportButton 
		=> Callable.From( () => 
			{
				Import();
			});

	[ExportToolButton( "Set Materials" )]
	public Callable SetMaterialsButton 
		=> Callable.From( () => 
			{
				SetMaterials();
			});

	CCImportFile importFile;


	public void Import()
	{
		Nodes.LogInfo( this, "Loading:", path );
		var tool = new CCImportTool();

		importFile = tool.Read( path );

		var sb = new System.Text.StringBuilder();

		importFile.messages.ForEach( (m) => 
		{
			sb.Append( m.type == MessageType.Error ? "Error: " : "Info: " );
			sb.Append( m.content );
			sb.Append( "\n" );
		});

		Nodes.LogInfo( this, sb );

		importSettings = new CCImportSettings();
		importSettings.configuration = this.configuration;

		int meshIndex = 0;


		// Entries are appended in the same order as ccObject.meshes, and SetMaterials pairs the
		// two lists by that position.
		importFile.ccObject.meshes.ForEach( (CCMeshInfo m) =>
		{
			CCMeshSettings ccMesh = new CCMeshSettings();
			ccMesh.meshName = m.name;

			for( int i = 0; i < m.materials.Count; i ++ )
			{
				var material = new CCMaterialSettings();
				material.meshName = m.name;
				material.materialName = m.materials[ i ].name;
				// The index is the surface slot the material is later assigned to.
				material.materialIndex = i;
				material.materialType = m.materials[ i ].GetMaterialType();

				ccMesh.materials = Arrays.AddEntry<CCMaterialSettings>( ccMesh.materials, material );
			}

			importSettings.meshes = Arrays.AddEntry<CCMeshSettings>( importSettings.meshes, ccMesh );


			meshIndex++;
		});
	}

	public void SetMaterials()
	{
		var meshIndex = -1;

		var ccMaterials = addCCMaterialsNode ? 
						  Nodes.GetOrCreateChild<CCMaterials>( characterRoot, "CC Materials" ) : null;

		if ( ccMaterials != null )
		{
			// Cleared so that repeated runs do not keep materials collected earlier.
			ccMaterials.Clear();
			ccMaterials.root = this.characterRoot;
		}

		for( int i = 0; i < importSettings.meshes.Length; i ++ )
		{
			CCMeshSettings s = importSettings.meshes[ i ];

			for( int j = 0; j < s.materials.Length; j ++ )
			{
				s.materials[ j ].configuration = importSettings.configuration;
			}
		}


		// Priorities are handed out in one increasing sequence: listed targets first, then the
		// back pass of every hair material, then its front pass. Example: two valid targets and
		// three hair materials give the targets 0 and 1, the backs 2 to 4 and the fronts 5 to 7.
		if ( importSettings.configuration.setRenderPrioritiesForHair )
		{
			var renderPriority = 0;

			for( int i = 0; i < importSettings.configuration.preRenderPriorityTargets.Length; i ++ )
			{
				CCMaterialTarget target = importSettings.configuration.preRenderPriorityTargets[ i ];
				var targetName = target.meshName;
				var index = target.materialSurfaceIndex;

				var mesh = Arrays.Find<CCMeshSettings>( 
									importSettings.meshes, ( m ) => { return m.meshName == targetName; } );
				
				// A target that names an unknown mesh or a surface index out of range is logged
				// and skipped without using up a priority.
				if ( mesh == null || index < 0 || index >= mesh.materials.Length )
				{
					Nodes.LogInfo( this, "Mesh not found:", targetName, ":", index );
					continue;
				}

				var materialSettings = mesh.materials[ index ];

				materialSettings.assignRenderPriority = true;
				materialSettings.materialRenderPriority = renderPriority;

				renderPriority ++;
			}	

			for( int i = 0; i < importSettings.meshes.Length; i ++ )
			{
				CCMeshSettings m = importSettings.meshes[ i ];

				for( int j = 0; j < m.materials.Length; j ++ )
				{
					if ( m.materials[ j ].materialType.shaderType == CCMaterialType.CCShaderType.RLHair )
					{
						m.materials[ j ].materialRenderPriorityIndexBack = renderPriority;
						renderPriority ++;
					}
				}
			}

			for( int i = 0; i < importSettings.meshes.Length; i ++ )
			{
				CCMeshSettings m = importSettings.meshes[ i ];

				for( int j = 0; j < m.materials.Length; j ++ )
				{
					
					if ( m.materials[ j ].materialType.shaderType == CCMaterialType.CCShaderType.RLHair )
					{
						m.materials[ j ].materialRenderPriorityIndexFront = renderPriority;
						renderPriority++;
					}
				}
			}
		}



		importFile.ccObject.meshes.ForEach( (CCMeshInfo m) =>
		{
			// Incremented before the instance lookup, so a skipped mesh still keeps the settings
			// index aligned with the mesh list.
			meshIndex ++;
			CCMeshSettings mesh = importSettings.meshes[ meshIndex ];

			// Searches recursively by the mesh name, and only among nodes that have an owner set.
			var meshInstance = characterRoot.FindChild( m.name, true, true ) as MeshInstance3D;

			if ( meshInstance == null )
			{
				return;
			}

			for( int i = 0; i < m.materials.Count; i ++ )
			{
				var settings = mesh.materials[ i ];

				var material = materialGenerator == null ? 
							   m.materials[ i ].CreateMaterial( settings ) : 
							   materialGenerator.CreateMaterial( m.materials[ i ], settings );
				
				// Applied before the override check, so an overwrite material keeps its own
				// priority.
				if ( settings.assignRenderPriority )
				{
					material.RenderPriority = settings.materialRenderPriority;
				}

				var overwriteMaterial = settings.configuration.GetOverwriteMaterial( m.name, i );

				if ( overwriteMaterial != null )
				{
					material = overwriteMaterial;
				}

				meshInstance.SetSurfaceOverrideMaterial( i, material);

				// Collecting needs the materials node, and an overwrite material is only collected
				// when it is a CustomMaterial.
				if ( ccMaterials == null || ( overwriteMaterial != null && !( overwriteMaterial is CustomMaterial ) ) )
				{
					continue;
				}

				if ( settings.materialType.shaderType == CCMaterialType.CCShaderType.RLHair )
				{
					var customMaterial = ((CustomMaterial)material);

					// Each material returned for the next-pass chain is added to the hair list.
					Materials.ResolveNextPasses( material ).ForEach( ( m ) => 
					{
						ccMaterials.hairMaterials = Arrays.AddEntry<Material>( ccMaterials.hairMaterials, m );
					});

					ccMaterials.hairSpecular.ReadFrom( customMaterial );
					ccMaterials.hairMetallic.ReadFrom( customMaterial );
					ccMaterials.hairRoughness.ReadFrom( customMaterial );
				}
				if ( 	settings.materialType.shaderType == CCMaterialType.CCShaderType.RLHead 
					|| 	settings.materialType.shaderType == CCMaterialType.CCShaderType.RLSkin )
				{
					var customMaterial = ((CustomMaterial)material);

					Materials.ResolveNextPasses( material ).ForEach( ( m ) => 
					{
						ccMaterials.skinMaterials = Arrays.AddEntry<Material>( ccMaterials.skinMaterials, m );
					});

					ccMaterials.skinAlbedoNoise.ReadFrom( customMaterial );
					ccMaterials.skinAlbedoNoiseOffset.ReadFrom( customMaterial );
				}
			}
		});

	}
}
