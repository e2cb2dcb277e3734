namespace Welnevio;

/// <summary>
/// A node of an RDGraph: Process runs once per view in the graph's process order.
/// </summary>
public abstract class RGGraphProcessor
{
	protected RDGraph _graph;

	public RDContext context => _graph.context;

	public RGGraphProcessor( RDGraph graph )
	{
		_graph = graph;
		graph.AddNode( this );
	}

	public abstract void Process();
}
