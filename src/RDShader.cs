using Godot;

namespace Welnevio;

public class RDShader:RDObject
{
	public RDShader( RDContext context, Rid rid ):base( context, rid )
	{}

	/// <summary>
	/// Loads an RDShaderFile (.glsl with a #[compute] or #[vertex]/#[fragment] header). Returns null
	/// after reporting an error when the file is missing or does not compile.
	/// </summary>
	public static RDShader FromPath( RDContext context, string path )
	{
		var shaderFile = GD.Load<RDShaderFile>( path );

		if ( shaderFile == null )
		{
			context.Error( "Couldn't load shader file:", path );
			return null;
		}

		return CreateFromSpirV( context, shaderFile.GetSpirV(), path );
	}

	public static RDShader CreateFromSpirV( RDContext context, RDShaderSpirV spirV, string name )
	{
		if ( spirV == null )
		{
			context.Error( "No SPIR-V for shader:", name );
			return null;
		}

		var rid = context.renderingDevice.ShaderCreateFromSpirV( spirV, name ?? "" );

		if ( ! rid.IsValid )
		{
			context.Error( "Couldn't create shader:", name, spirV.CompileErrorCompute );
			return null;
		}

		return new RDShader( context, rid );
	}
}
