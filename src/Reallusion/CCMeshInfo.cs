/*
 * Reads one mesh's "Materials" object and builds a CCMaterialInfo for each key, in key order. When
 * ValidateMember rejects the member, the list stays empty.
 */
using System.Collections.Generic;

namespace Welnevio.Reallusion;

/// <summary>
/// One exported mesh; its materials follow the order of the mesh's surfaces.
/// </summary>
public class CCMeshInfo: CCImportFileBase
{
	public string name;
	public List<CCMaterialInfo> materials = new List<CCMaterialInfo>();

	public CCMeshInfo( CCImportFile file, string name ):base( file )
	{
		this.name = name;
	}

	public void ReadFrom( JSONData data )
	{
		var materialsKey = "Materials";

		if ( ! ValidateMember( data, materialsKey, "Checking materials of " + name, JSONDataType.OBJECT ) )
		{
			return;
		}

		var materialsObject = data.AsObject().GetObject( materialsKey );

		// A material is added even when its ReadFrom reports an error, so list positions always
		// match key positions.
		materialsObject.keys.ForEach( ( materialName ) =>
		{
			var material = new CCMaterialInfo( importFile, materialName );
			material.ReadFrom( materialsObject.GetObject( materialName ) );
			materials.Add( material );
		});
	}
}
