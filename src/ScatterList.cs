/*
 * Runs its direct child scatterers as a pipeline, handing the point list from one to the next. On
 * each process tick it reacts to flags that clear the cache or containers, and to update requests
 * that rescatter and instantiate points.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	[Tool, GlobalClass]
	public partial class ScatterList:Scatterer
	{
		public override void _Process(double delta)
		{
			if( clearCache )
			{
				// Each flag is reset before its action runs, so setting it acts like a one-shot
				// button.
				clearCache = false;
				ClearCache();
			}

			if( clearContainers )
			{
				clearContainers = false;
				ClearContainers();
			}

			if( clearChildContainers )
			{
				clearChildContainers = false;
				this.ForEachDirectChild<Scatterer>( (s) => s.ClearContainers() );
			}
			

			if( !update && !updateAlways )
				return;

			update = false;

			ScatterAndInstantiatePoints();
		}
			
		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root = null )
		{
			if ( root == null )
				root = this;

			List<ScatterPoint> output = points;

			this.ForEachDirectChild<Scatterer>
			(
				( s ) => 
				{
					if( !IsChildEnabled( s ) )
						return;

					// Each enabled child receives the previous child's output. With no enabled
					// children, the input list comes back unchanged.
					output = s.Scatter( output, root );
				}
			);

			return output;
		}


		[Export(PropertyHint.None, "")]
		public bool childrenNeedToBeVisible = true;

		private bool IsChildEnabled( Scatterer s )
		{
			return IsChildEnabled( s, childrenNeedToBeVisible, childrenNeedToBeProcessing ); 
		}

		[Export(PropertyHint.None, "")]
		public bool childrenNeedToBeProcessing = false;


		[Export(PropertyHint.None, "")]
		public bool clearChildContainers = false;
	}
}
