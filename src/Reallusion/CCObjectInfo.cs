using System.Collections.Generic;

namespace Welnevio.Reallusion;

/// <summary>
/// The "Object" part of an export: each character in it lists its meshes under "Meshes".
/// </summary>
public class CCObjectInfo: CCImportFileBase
{
	public List<CCMeshInfo> meshes = new List<CCMeshInfo>();

	public CCObjectInfo( CCImportFile file ):base( file )
	{}

	public void ReadFrom( JSONObject data )
	{
		data.keys.ForEach( ( key ) =>
		{
			var meshesKey = "Meshes";

			if ( ! ValidateMember( data.Get( key ), meshesKey, "Checking meshes of " + key, JSONDataType.OBJECT ) )
			{
				return;
			}

			var meshesObject = data.GetObject( key ).GetObject( meshesKey );

			meshesObject.keys.ForEach( ( meshName ) =>
			{
				var mesh = new CCMeshInfo( importFile, meshName );
				mesh.ReadFrom( meshesObject.Get( meshName ) );
				meshes.Add( mesh );
			});
		});
	}
}
