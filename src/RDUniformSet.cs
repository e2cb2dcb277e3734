using System.Collections.Generic;

using Godot;

namespace Welnevio;

public class RDUniformSet:RDObject
{
	public RDUniformSet( RDContext context, Rid rid ):base( context, rid )
	{}

	/// <summary>
	/// Returns null after reporting an error when the uniforms don't match the shader's set.
	/// </summary>
	public static RDUniformSet Create( RDContext context, RDShader shader, int setIndex, List<RDUniform> uniforms )
	{
		var rid = context.renderingDevice.UniformSetCreate( Lists.ToGodotArray( uniforms ), shader.rid, (uint) setIndex );

		if ( ! rid.IsValid )
		{
			context.Error( "Couldn't create uniform set:", setIndex, "uniforms:", uniforms.Count );
			return null;
		}

		return new RDUniformSet( context, rid );
	}
}
