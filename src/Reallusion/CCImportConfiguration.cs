using System;
using Godot;

namespace Welnevio.Reallusion;

[Tool]
[GlobalClass]
public partial class CCImportConfiguration:Resource
{
	/// <summary>
	/// When set, the preRenderPriorityTargets get the first render priorities, then every hair
	/// back pass and then every hair front pass.
	/// </summary>
	[Export] public bool setRenderPrioritiesForHair = true;
	[Export] public CCMaterialTarget[] preRenderPriorityTargets = Array.Empty<CCMaterialTarget>();

	/// <summary>
	/// overwriteMaterials[ i ] replaces the generated material of overwriteTargets[ i ].
	/// </summary>
	[ExportGroup( "Overwrite Materials" )]
	[Export] public CCMaterialTarget[] overwriteTargets = Array.Empty<CCMaterialTarget>();
	[Export] public Material[] overwriteMaterials = Array.Empty<Material>();

	/// <summary>
	/// Returns null when no overwrite is set for the surface.
	/// </summary>
	public Material GetOverwriteMaterial( string meshName, int materialIndex )
	{
		for ( int i = 0; i < overwriteTargets.Length && i < overwriteMaterials.Length; i++ )
		{
			var target = overwriteTargets[ i ];

			if ( target != null && target.meshName == meshName && target.materialSurfaceIndex == materialIndex )
			{
				return overwriteMaterials[ i ];
			}
		}

		return null;
	}
}
