using System;
using Godot;

namespace Welnevio.Reallusion;

/// <summary>
/// One exported material: its "Textures" and, when present, its "Custom Shader" with the shader
/// name, images and variables.
/// </summary>
public class CCMaterialInfo: CCImportFileBase
{
	public string name;
	public CCCustomShader customShader;

	JSONObject _data;

	public CCMaterialInfo( CCImportFile file, string name ):base( file )
	{
		this.name = name;
	}

	public void ReadFrom( JSONObject data )
	{
		if ( data == null )
		{
			Error( "Material is not an object:", name );
			return;
		}

		_data = data;

		var shaderObject = data.GetObject( "Custom Shader" );

		if ( shaderObject == null )
		{
			return;
		}

		var shaderName = shaderObject.ByPath<JSONValue>( "Shader Name" );

		customShader = new CCCustomShader( importFile, shaderName == null ? null : shaderName.stringValue );
		customShader.ReadFrom( shaderObject );
	}

	/// <summary>
	/// Shaders without an own CCShaderType value, and materials without a custom shader, are Pbr.
	/// </summary>
	CCMaterialType.CCShaderType GetShaderType()
	{
		CCMaterialType.CCShaderType shaderType;

		if ( customShader != null && Enum.TryParse( customShader.name, out shaderType ) )
		{
			return shaderType;
		}

		return CCMaterialType.CCShaderType.Pbr;
	}

	public CCMaterialType GetMaterialType()
	{
		return new CCMaterialType(){ shaderType = GetShaderType() };
	}

	/// <summary>
	/// Hair gets a CCHairMaterial (front, render priority index front) with a CCHairAlphaBackMaterial
	/// as next pass (index back); head and skin a CCSkinMaterial; everything else a
	/// CCPBROpacityMaterial. Textures of the export are assigned where the material has a slot.
	/// </summary>
	public Material CreateMaterial( CCMaterialSettings settings )
	{
		var shaderType = GetShaderType();

		if ( shaderType == CCMaterialType.CCShaderType.RLHair )
		{
			var front = new CCHairMaterial();
			AssignHair( front.textureAlbedo, front.textureOpacity, front.textureRoughness, front.textureAmbientOcclusion, front.rootMap, front.flowMap, front.idMap );
			front.RenderPriority = settings.materialRenderPriorityIndexFront;

			var back = new CCHairAlphaBackMaterial();
			AssignHair( back.textureAlbedo, back.textureOpacity, back.textureRoughness, back.textureAmbientOcclusion, back.rootMap, back.flowMap, back.idMap );
			back.RenderPriority = settings.materialRenderPriorityIndexBack;

			front.NextPass = back;

			return front;
		}

		if ( shaderType == CCMaterialType.CCShaderType.RLHead || shaderType == CCMaterialType.CCShaderType.RLSkin )
		{
			var skin = new CCSkinMaterial();
			Assign( skin.textureAlbedo, "Base Color" );
			Assign( skin.textureNormal, "Normal" );
			Assign( skin.textureRoughness, "Roughness" );
			Assign( skin.textureSpecular, "Specular" );
			Assign( skin.textureAmbientOcclusion, "AO" );
			Assign( skin.microNormalTexture, customShader.GetMicroNormal() );
			Assign( skin.microNormalMaskTexture, customShader.GetMicroNormalMask() );
			Assign( skin.textureSubsurfaceScattering, customShader.GetSSSMap() );

			return skin;
		}

		var pbr = new CCPBROpacityMaterial();
		Assign( pbr.textureAlbedo, "Base Color" );
		Assign( pbr.textureOpacity, "Opacity" );
		Assign( pbr.textureNormal, "Normal" );
		Assign( pbr.textureRoughness, "Roughness" );
		Assign( pbr.textureMetallic, "Metallic" );
		Assign( pbr.textureAmbientOcclusion, "AO" );
		Assign( pbr.textureEmission, "Glow" );

		return pbr;
	}

	/// <summary>
	/// The textures shared by the front and the back pass of hair.
	/// </summary>
	void AssignHair
	(
		CustomMaterialProperty<Texture2D> albedo, CustomMaterialProperty<Texture2D> opacity,
		CustomMaterialProperty<Texture2D> roughness, CustomMaterialProperty<Texture2D> ambientOcclusion,
		CustomMaterialProperty<Texture2D> rootMap, CustomMaterialProperty<Texture2D> flowMap,
		CustomMaterialProperty<Texture2D> idMap
	)
	{
		Assign( albedo, "Base Color" );
		Assign( opacity, "Opacity" );
		Assign( roughness, "Roughness" );
		Assign( ambientOcclusion, "AO" );
		Assign( rootMap, customShader.GetHairRootMap() );
		Assign( flowMap, customShader.GetHairFlowMap() );
		Assign( idMap, customShader.GetHairIDMap() );
	}

	void Assign( CustomMaterialProperty<Texture2D> property, string textureName )
	{
		Assign( property, GetTexture( textureName ) );
	}

	void Assign( CustomMaterialProperty<Texture2D> property, Texture2D texture )
	{
		if ( texture != null )
		{
			property.Set( texture );
		}
	}

	/// <summary>
	/// Loads "Textures" / textureName / "Texture Path" relative to the export's directory; null
	/// when the entry is missing or the texture can't be loaded.
	/// </summary>
	Texture2D GetTexture( string textureName )
	{
		var path = _data == null ? null : _data.ByPath<JSONValue>( "Textures", textureName, "Texture Path" );

		if ( path == null || string.IsNullOrEmpty( path.stringValue ) )
		{
			return null;
		}

		var full = FilePath.Absolute( importFile.directory ).MakeRelative( path.stringValue );

		try
		{
			return ResourceLoader.Load<Texture2D>( full.fullPath, cacheMode:ResourceLoader.CacheMode.Reuse );
		}
		catch ( Exception e )
		{
			Error( "Could not load texture", path.stringValue, full.fullPath, e );
		}

		return null;
	}
}
