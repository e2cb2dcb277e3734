/*
 * Creates a render graph from the effect context on initialization and runs that graph once for
 * each rendered view.
 */
using Godot;

namespace Welnevio{
	[Tool]
	[GlobalClass]
	public abstract partial class RDGraphCompositorEffect:WelnevioCompositorEffect
	{
		protected RDGraph _graph;
		public RDGraph graph => _graph;

		protected override void OnInitialize()
		{
			_graph = new RDGraph( context );
		}

		protected override void RenderView()
		{
			_graph.ProcessForView();
		}
	}
}
