using Welnevio.Reallusion;
using Xunit;

namespace Welnevio.Tests;

public class CCImportTests
{
	const string Export = @"{ ""Kim"": { ""Version"": ""1"", ""Object"": { ""Kim"": { ""Meshes"": {
		""CC_Base_Body"": { ""Materials"": {
			""Std_Skin_Head"": { ""Custom Shader"": { ""Shader Name"": ""RLHead"", ""Variable"": { ""Micro Normal Strength"": 0.5 } } },
			""Std_Nails"": { ""Textures"": { ""Base Color"": { ""Texture Path"": ""t/nails.png"" } } } } },
		""Hair"": { ""Materials"": { ""Hair_Transparency"": { ""Custom Shader"": { ""Shader Name"": ""RLHair"" } } } } } } } } }";

	[Fact]
	public void ReadsMeshesMaterialsAndShaders()
	{
		var file = new CCImportFile();
		file.ReadFrom( JSON.Parse( Export ) );

		Assert.Equal( "Kim", file.name );
		Assert.Equal( new[]{ "CC_Base_Body", "Hair" }, file.ccObject.meshes.ConvertAll( m => m.name ) );

		var head = file.ccObject.meshes[ 0 ].materials[ 0 ];
		Assert.Equal( "Std_Skin_Head", head.name );
		Assert.Equal( "RLHead", head.customShader.name );
		Assert.Equal( 0.5f, head.customShader.GetFloatVariable( "Micro Normal Strength" ) );
		Assert.Null( file.ccObject.meshes[ 0 ].materials[ 1 ].customShader );
		Assert.Equal( "Hair_Transparency", file.ccObject.meshes[ 1 ].materials[ 0 ].name );
		// "Set Materials" asks for custom images the export may not have: a missing one is null
		Assert.Null( file.ccObject.meshes[ 1 ].materials[ 0 ].customShader.GetHairRootMap() );
	}
}
