using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	/// <summary>
	/// One step of a scatter pipeline: takes the points of the steps before and returns them
	/// changed, filtered or extended. A root step (ScatterList) instantiates the final points:
	/// scenes as nodes under each point's parent, instanced points as MassRenderer multimeshes.
	/// </summary>
	[Tool]
	[GlobalClass]
	[Icon( "res://addons/welnevio_action_library/Icons/Scatterer.svg" )]
	public partial class Scatterer:Node3D
	{
		[Export]
		public bool update;

		[Export]
		public bool updateAlways;

		[Export]
		public bool clearCache;

		[Export]
		public bool clearContainers;

		List<ScatterPoint> _instantiatedPoints = new List<ScatterPoint>();
		List<Node3D> _instances = new List<Node3D>();
		List<MassRenderer> _massRenderers = new List<MassRenderer>();

		/// <summary>
		/// A step that adds, changes or hides nothing passes the points on as they are.
		/// </summary>
		protected virtual List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root = null )
		{
			return points;
		}

		public List<ScatterPoint> Scatter( List<ScatterPoint> points, Scatterer root = null )
		{
			return _Scatter( points, root );
		}

		public bool IsChildEnabled( Scatterer child, bool needsToBeVisible, bool needsToBeProcessing )
		{
			if ( needsToBeVisible && ! child.Visible )
			{
				return false;
			}

			if ( needsToBeProcessing && ! child.CanProcess() )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Forgets the nodes made by the last instantiation; they stay in the scene and are no
		/// longer reused or removed by the next run.
		/// </summary>
		public void ClearCache()
		{
			_instantiatedPoints.Clear();
			_instances.Clear();
			_massRenderers.Clear();
		}

		/// <summary>
		/// Removes every child of the containers (point parents) this scatterer fills, except
		/// this scatterer itself and the nodes it sits in.
		/// </summary>
		public void ClearContainers()
		{
			var containers = new HashSet<Node3D>();

			Scatter( new List<ScatterPoint>() ).ForEach(
				( p ) =>
				{
					if ( p.parent != null )
					{
						containers.Add( p.parent );
					}
				}
			);

			foreach ( var container in containers )
			{
				foreach ( var child in container.GetChildren() )
				{
					if ( child == this || child.IsAncestorOf( this ) )
					{
						continue;
					}

					child.SelfDestroy();
				}
			}

			ClearCache();
		}

		/// <summary>
		/// Runs the pipeline from an empty list and brings the scene in line with the result.
		/// Nodes of the last run are kept and moved when the point at the same place in the order
		/// wants the same scene under the same parent, otherwise replaced.
		/// </summary>
		public void ScatterAndInstantiatePoints()
		{
			var points = Scatter( new List<ScatterPoint>() );

			var nodePoints = new List<ScatterPoint>();
			var instancedPoints = new Dictionary<(Node3D, PackedScene), List<ScatterPoint>>();

			points.ForEach(
				( p ) =>
				{
					if ( ! p.visible || p.scene == null || p.parent == null )
					{
						return;
					}

					if ( ! p.instanced )
					{
						nodePoints.Add( p );
						return;
					}

					var key = ( p.parent, p.scene );

					if ( ! instancedPoints.ContainsKey( key ) )
					{
						instancedPoints[ key ] = new List<ScatterPoint>();
					}

					instancedPoints[ key ].Add( p );
				}
			);

			var instances = new List<Node3D>();

			for ( int i = 0; i < nodePoints.Count; i++ )
			{
				var p = nodePoints[ i ];
				var old = i < _instances.Count ? Nodes.EnsureValid( _instances[ i ] ) : null;

				if ( old != null && ! old.IsQueuedForDeletion() && _instantiatedPoints[ i ].CanBeReusedBy( p ) )
				{
					p.UpdateInstantiated( old );
					instances.Add( old );
					continue;
				}

				old?.SelfDestroy();

				instances.Add( p.Instantiate() );
			}

			for ( int i = nodePoints.Count; i < _instances.Count; i++ )
			{
				Nodes.EnsureValid( _instances[ i ] )?.SelfDestroy();
			}

			_instantiatedPoints = nodePoints;
			_instances = instances;

			_massRenderers.ForEach( m => Nodes.EnsureValid( m )?.SelfDestroy() );
			_massRenderers = new List<MassRenderer>();

			foreach ( var group in instancedPoints.Values )
			{
				var massRenderer = CreateMassRenderer( group );

				if ( massRenderer != null )
				{
					_massRenderers.Add( massRenderer );
				}
			}
		}

		/// <summary>
		/// One MassRenderer under the group's parent, drawing the mesh of the group's scene at
		/// every point. Settings come from the first point. Returns null when the scene has no
		/// mesh.
		/// </summary>
		MassRenderer CreateMassRenderer( List<ScatterPoint> group )
		{
			var first = group[ 0 ];
			var sceneNode = first.scene.Instantiate();
			var meshInstance = sceneNode as MeshInstance3D ?? Nodes.GetAnyChild<MeshInstance3D>( sceneNode );
			var mesh = meshInstance?.Mesh;
			var materialOverride = meshInstance?.MaterialOverride;

			sceneNode.Free();

			if ( mesh == null )
			{
				this.LogError( "Instanced scene has no mesh:", first.scene.ResourcePath );
				return null;
			}

			var massRenderer = Nodes.CreateChild<MassRenderer>( first.parent, Name + " Instances" );

			massRenderer.mode = MassRenderer.Mode.MultiMeshInstance3D;
			massRenderer.mesh = mesh;
			massRenderer.materialOveride = materialOverride;
			massRenderer.castShadows = first.shadowCasting;
			massRenderer.multiMeshSplitSize = first.instanceSplitSize;
			massRenderer.multiMeshSplitNoiseAmount = first.instancingSplitScatterNoiseAmount;
			massRenderer.multiMeshSplitNoiseFrequency = first.instancingSplitScatterNoiseFrequency;
			massRenderer.cullDistance = first.instanceCullDistance;
			massRenderer.cullRange = first.instanceCullRange;

			group.ForEach( p => massRenderer.QueueObject( p.globalTransform ) );

			massRenderer.Create();

			return massRenderer;
		}
	}
}
