/*
 * Base for wrappers owning a RenderingDevice RID. Constructing one registers it with the context
 * for cleanup and logs it; `Free` releases the RID and marks the wrapper destroyed, after which
 * `valid` is false.
 */
using Godot;

namespace Welnevio;

public class RDObject
{
	protected RDContext _context;
	protected Rid _rid;
	protected bool _isDestroyed;

	public RDObject( RDContext context, Rid rid )
	{
		_context = context;
		_rid = rid;
		// `GetType` yields the subclass name, so the label reads like "RDPipeline@…".
		_context.AddToCleanUp( this, this.GetType().Name + "@" + _rid.ToString() );
		context.Verbose("Creating", this.GetType().Name, rid );
	}

	public RDContext context => _context;
	public Rid rid => _rid;
	public bool valid => !_isDestroyed && _context != null && _rid.IsValid;

	public void Free( RDContext context )
	{
		// The device of the passed context frees the RID, not necessarily the stored one.
		context.renderingDevice.FreeRid( _rid );
		_rid = new Rid();
		_context = null;
		_isDestroyed = true;
	}	
}
