/*
 * Editor resource storing a scene or model file path; LoadScene loads it as a PackedScene, or
 * returns null when unset.
 */
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class SceneReference:Resource
	{
		[Export( PropertyHint.File, "*.tscn,*.gltf,*.glb,*.fbx,*.obj,*.dae") ] public string scenePath;
		
		public PackedScene LoadScene()
		{
			if ( scenePath != null && scenePath != "" )
			{
				return GD.Load<PackedScene>( scenePath );
			}

			return null;
		}

	}
}
