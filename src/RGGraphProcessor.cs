namespace Welnevio;

/// <summary>
/// A node of an RDGraph: Initialize runs once when the graph initializes its nodes, Process once
/// per view in the graph's process order.
/// </summary>
public abstract class RGGraphProcessor
{
	protected RDGraph _graph;

	public RDGraph graph => _graph;
	public RDContext context => _graph.context;

	public RGGraphProcessor( RDGraph graph )
	{
		_graph = graph;
		graph.AddNode( this );
	}

	public virtual void Initialize(){}

	public abstract void Process();
}
