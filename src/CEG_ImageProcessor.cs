using Godot;

namespace Welnevio;

/// <summary>
/// Runs one compute shader over the screen: the input slot is bound as storage image 0 and the
/// output slot as storage image 1 of set 0, the constants are the push constants, and there is
/// one thread per pixel of the internal size.
/// </summary>
public class CEG_ImageProcessor:RGGraphProcessor
{
	public readonly CEG_TextureSlot input = new CEG_TextureSlot();
	public readonly CEG_TextureSlot output = new CEG_TextureSlot();
	public readonly RDPushConstants constants = new RDPushConstants();

	protected string _shaderPath;
	protected int _groupSize = 8;
	protected RDProgram _program;

	public CEG_ImageProcessor( RDGraph graph, string shaderPath ):base( graph )
	{
		_shaderPath = shaderPath;
	}

	public void Initialize()
	{
		_program = RDProgram.ComputeFromPath( context, _shaderPath );
	}

	public void SetTextureSlotInputs( RGGraphProcessor input, RGGraphProcessor output )
	{
		SetTextureSlotInputs( GetTextureSlot( input ), GetTextureSlot( output ) );
	}

	public void SetTextureSlotInputs( CEG_TextureSlot input, CEG_TextureSlot output )
	{
		this.input.Connect( input );
		this.output.Connect( output );
	}

	/// <summary>
	/// The slot holding a node's texture: the texture of screen and buffer nodes, the output of
	/// image processors.
	/// </summary>
	static CEG_TextureSlot GetTextureSlot( RGGraphProcessor processor )
	{
		if ( processor is CEG_ScreenColorTexure screenColor )
		{
			return screenColor.texture;
		}

		if ( processor is CEG_BufferTexture buffer )
		{
			return buffer.texture;
		}

		if ( processor is CEG_ImageProcessor imageProcessor )
		{
			return imageProcessor.output;
		}

		return null;
	}

	public override void Process()
	{
		if ( _program == null )
		{
			context.Error( "No program for:", _shaderPath );
			return;
		}

		context.SetShaderAndPipeline( _program.shader, _program.pipeline );
		context.AssignTextureRid( input.GetTexture() );
		context.AssignTextureRid( output.GetTexture() );
		context.pushConstants = constants;
		context.CalculateSceneComputeGroups( _groupSize );
		context.ProcessComputeProgram();
	}
}
