using System.Collections.Generic;

namespace Welnevio;

/// <summary>
/// The nodes of a compositor effect. Nodes add themselves when constructed; InitializeNodes loads
/// the programs of the image processors, and ProcessForView runs the nodes of the process order
/// for the context's current view, stopping at the first error.
/// </summary>
public class RDGraph
{
	protected RDContext _context;
	protected List<RGGraphProcessor> _nodes = new List<RGGraphProcessor>();
	protected List<RGGraphProcessor> _processOrder = new List<RGGraphProcessor>();

	public RDContext context => _context;

	public RDGraph( RDContext context )
	{
		_context = context;
	}

	public void AddNode( RGGraphProcessor node )
	{
		_nodes.Add( node );
	}

	public void InitializeNodes()
	{
		_nodes.ForEach( n => ( n as CEG_ImageProcessor )?.Initialize() );
	}

	public void SetProcessOrder( List<RGGraphProcessor> processors )
	{
		_processOrder = new List<RGGraphProcessor>( processors );
	}

	public void SetProcessOrder( params RGGraphProcessor[] processors )
	{
		_processOrder = new List<RGGraphProcessor>( processors );
	}

	public void ProcessForView()
	{
		for ( int i = 0; i < _processOrder.Count; i++ )
		{
			if ( _context.HasError() )
			{
				return;
			}

			_processOrder[ i ].Process();
		}
	}
}
