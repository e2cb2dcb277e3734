/*
 * Resource whose CreateMaterial defaults to the material info's own builder; subclasses may
 * override it.
 */
using Godot;

namespace Welnevio.Reallusion;

[GlobalClass]
[Tool]
public partial class CCMaterialGenerator:Resource
{
	public virtual Material CreateMaterial( CCMaterialInfo materialInfo, CCMaterialSettings settings )
	{
		return materialInfo.CreateMaterial( settings );
	}
}
