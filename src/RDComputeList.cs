/*
 * Wraps a RenderingDevice compute-list id so the usual sequence reads as method calls: `Begin`,
 * bind a pipeline and uniform sets, set push constants, dispatch, then `End`. Each call forwards
 * to the device with the stored id.
 */
using Godot;

namespace Welnevio;

public class RDComputeList 
{
	RenderingDevice _rd;
	long _computeListID;

	public RenderingDevice rd => _rd;
	public long id => _computeListID;

	public RDComputeList( RenderingDevice rd, long id )
	{
		_rd = rd;
		_computeListID = id;
	}

	public void End()
	{
		rd.ComputeListEnd();
		// After `End` the device reference is null, so any further call on this wrapper throws.
		_computeListID = 0;
		_rd = null;
	}

	public void BindPipeline( RDPipeline pipeline )
	{
		rd.ComputeListBindComputePipeline( _computeListID, pipeline.rid );
	}

	public void BindUniformSet( RDUniformSet uniformSet, int index )
	{
		rd.ComputeListBindUniformSet( _computeListID, uniformSet.rid, (uint) index );
	}

	public void SetPushConstants( RDPushConstants constants )
	{
		// The byte array is read once so the length passed matches the padded data sent.
		var bytes = constants.bytes;
		rd.ComputeListSetPushConstant( _computeListID, bytes, (uint) bytes.Length );
	}

	public void Dispatch( Vector3I groups )
	{
		// The three components are workgroup counts per axis, cast to uint, so negative values
		// wrap.
		rd.ComputeListDispatch(_computeListID, (uint) groups.X, (uint) groups.Y, (uint) groups.Z );
	}

	public static RDComputeList Begin( RenderingDevice rd )
	{
		return new RDComputeList( rd, rd.ComputeListBegin() );
	}
}
