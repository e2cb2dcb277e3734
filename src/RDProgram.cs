/*
 * Pairs a shader with the pipeline built from it. `ComputeFromPath` loads the shader and creates a
 * compute pipeline, logging an error through the context and returning null if either step yields
 * a null or invalid RID.
 */
using System;

using Godot;
using Godot.Collections;

namespace Welnevio;

public class RDProgram 
{
	public enum Type
	{
		VertexFragment, Compute
	}

	protected RDContext _context;

	protected Type _type;

	protected RDShader _shader;
	protected RDPipeline _pipeline;

	public RDContext context => _context;

	public RDProgram( RDContext context )
	{
		_context = context;
	}

	public Type type => _type;
	public RDShader shader => _shader;
	public RDPipeline pipeline => _pipeline;

	public static RDProgram ComputeFromPath( RDContext context, string path )
	{
		var program = new RDProgram( context );
		program._shader = RDShader.FromPath( context, path );

		if ( program._shader == null || !program._shader.rid.IsValid )
		{
			context.Error("Invalid shader", path );
			return null;
		}

		// The pipeline is created only after the shader has been checked, since it is built from
		// the shader's RID.
		program._pipeline = RDPipeline.CreateCompute( context, program._shader );

		if ( program._pipeline == null || !program._pipeline.rid.IsValid)
		{
			context.Error("Invalid pipeline", path );
			return null;
		}

		return program;
	}	
}
