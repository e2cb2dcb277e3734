/*
 * Keeps an instance layout as three parallel arrays of positions, rotations and scales, and turns
 * it into scene output. QueueObject gathers transforms, and AddQueued breaks them into those
 * arrays, optionally shuffling them first with a seeded generator. Create merges the queue and
 * then builds one of three outputs: grid-split LODMultiMeshInstance3D chunks, one MeshInstance3D
 * per instance under a container, or a single merged mesh. Clear removes what the builders made.
 * Create does not call Clear itself.
 */
namespace Welnevio;

using Godot;
using System.Collections.Generic;
using System.Linq;

[Tool]
[GlobalClass]
public partial class MassRenderer:Node3D
{

	/// <summary>
	/// Chooses which builder Create runs.
	/// </summary>
	public enum Mode{ MultiMeshInstance3D, Combined, MeshInstance3D }

	[Export]
	public Mode mode;

	/// <summary>
	/// Seed for the queue shuffle; a negative value keeps insertion order.
	/// </summary>
	[Export]
	public int randomizeQueue = 1984;

	[ExportGroup("Mesh")]
	
	[Export]
	public Mesh mesh;

	[Export]
	public GeometryInstance3D.ShadowCastingSetting castShadows = GeometryInstance3D.ShadowCastingSetting.On;

	[Export]
	public Material materialOveride;

	[ExportGroup("Layout")]

	[Export]
	public Vector3[] positions = new Vector3[]{};
	
	/// <summary>
	/// Quaternions packed as Vector4; index i in positions, rotations and scales together describes
	/// one instance, so the three arrays must keep equal lengths.
	/// </summary>
	[Export]
	public Vector4[] rotations = new Vector4[]{};
	
	[Export]
	public Vector3[] scales = new Vector3[]{};

	[ExportGroup("Outputs")]

	[Export]
	public LODMultiMeshInstance3D[] multiMeshNodes;

	[Export]
	public float multiMeshSplitSize = 25;

	[Export]
	public float cullDistance = 100;
	
	[Export]
	public float cullRange = 50;
	
	[Export]
	public Vector3 multiMeshSplitNoiseAmount = new Vector3( 2, 0 , 2 );
	
	[Export]
	public Vector3 multiMeshSplitNoiseFrequency = new Vector3( 10, 10 , 10 );
	
	private Dictionary<Vector3I, LODMultiMeshInstance3D> multiMeshMapping = new Dictionary<Vector3I, LODMultiMeshInstance3D>();
	
	[Export]
	public Node3D meshesContainer;

	[Export]
	public MeshInstance3D combinedMesh;

	/// <summary>
	/// Pending transforms, held until AddQueued splits them into the layout arrays.
	/// </summary>
	private List<Transform3D> _queuedTransforms = new List<Transform3D>();

	public void QueueObject( Transform3D transform )
	{
		_queuedTransforms.Add( transform );
	}

	public void AddQueued()
	{
		// Null arrays become empty so the concatenation below always has both inputs.
		if ( positions == null )
		{
			positions = new Vector3[]{};
		}
		if ( rotations == null )
		{
			rotations = new Vector4[]{};
		}
		if ( scales == null )
		{
			scales = new Vector3[]{};
		}

		if ( randomizeQueue >= 0 )
		{
			// The shuffle runs before decomposition so all three arrays receive the same order.
			_queuedTransforms = RandomList<Transform3D>.Randomize( _queuedTransforms, LCG.WithSeed( randomizeQueue ) );
		}

		var ps = _queuedTransforms.Map( t => t.Origin );
		var qs = _queuedTransforms.Map( t => Math3D.QuaternionToVector4( t.Basis.GetRotationQuaternion() ) );
		var ss = _queuedTransforms.Map( t => t.Basis.Scale );

		// New entries go after the existing ones, so repeated calls accumulate instances.
		positions = Arrays.Concat( positions, ps.ToArray() );
		rotations = Arrays.Concat( rotations, qs.ToArray() );
		scales = Arrays.Concat( scales, ss.ToArray() );

		// Emptied so a later call does not append the same transforms again.
		_queuedTransforms.Clear();
	}

	public void Create()
	{
		AddQueued();

		if ( mode == Mode.MultiMeshInstance3D )
		{
			CreateMultiMeshes();
		}
		else if ( Mode.MeshInstance3D == mode )
		{
			CreateMeshes();
		}
		else if ( Mode.Combined == mode )
		{
			CreateCombined();
		}
	}

	public void Clear()
	{	
		if ( multiMeshNodes != null )
		{
			for ( var i = 0; i < multiMeshNodes.Length; i ++ )			
			{
				// Entries that come back null are skipped instead of deleted.
				multiMeshNodes[ i ] = Nodes.EnsureValid( multiMeshNodes[ i ] );
				if ( multiMeshNodes[i] != null )
				{
					Nodes.RemoveAndDelete( multiMeshNodes[i] );
				}
			}

			multiMeshNodes = new LODMultiMeshInstance3D[]{};
	}

		meshesContainer = Nodes.EnsureValid( meshesContainer );
		combinedMesh = Nodes.EnsureValid( combinedMesh );

		if ( meshesContainer != null )
		{
			Nodes.RemoveAndDeleteChildren( meshesContainer, false, true );
		}
		if ( combinedMesh != null )
		{
			// The node stays; only its geometry is dropped.
			combinedMesh.Mesh = null;
		}

	}

	private void CreateMultiMeshes()
	{
		var splitMap = new MapList<Vector3I, int>();

		for ( var i = 0; i < positions.Length; i ++ )
		{
			var p = positions[i];
			
			// Perlin noise on the position jitters cell borders so chunks are not perfect cubes;
			// with the default Y amount of 0, vertical splits get no jitter.
			var pv = Noise.Perlin3( p * multiMeshSplitNoiseFrequency, default, default ) ;

			var m = p / multiMeshSplitSize + pv * multiMeshSplitNoiseAmount;
			// Example: p=(60,0,12), size 25, zero noise gives (2.4,0,0.48), which rounds to cell
			// (2,0,0).
			var v = Math3D.RoundToInt( m );

			
			// Groups instance indices by cell; each cell becomes one multimesh node.
			splitMap.Add( v, i );
		}

		var multiMeshIndices = splitMap.Keys.ToList();
		var instances = multiMeshIndices.Count;		
		
		multiMeshNodes = new LODMultiMeshInstance3D[ instances ];

		for ( var m = 0; m < instances; m ++)
		{
			var multiMeshNode = Nodes.CreateChild<LODMultiMeshInstance3D>( this );
			// The node sits at the cell's scaled-back origin, for example (50,0,0) for cell
			// (2,0,0).
			var mmPreivew = new Vector3( multiMeshIndices[m].X, multiMeshIndices[m].Y, multiMeshIndices[m].Z ) * multiMeshSplitSize;		
			multiMeshNode.GlobalPosition  = mmPreivew;
			multiMeshNode.cullDistance = cullDistance;
			multiMeshNode.cullRange = cullRange;

			multiMeshNode.Multimesh = new MultiMesh();
			// The format is set while the instance count is still zero, because Godot only lets it
			// change then.
			multiMeshNode.Multimesh.TransformFormat = MultiMesh.TransformFormatEnum.Transform3D;
			
			multiMeshNodes[ m ] = multiMeshNode;

			var multimeshInstance = multiMeshNode.Multimesh;
			var mapping = splitMap[  multiMeshIndices[m] ];

			multimeshInstance.Mesh = mesh;
			multiMeshNode.CastShadow = castShadows;
			multimeshInstance.InstanceCount = mapping.Count;
			
			if (materialOveride != null )
			{
				multiMeshNode.MaterialOverride = materialOveride;
			}

			for (int i = 0; i < mapping.Count; ++i)
			{
				var index = mapping[i];			
				
				// The cell origin is subtracted so instance transforms are local to the node
				// placed at mmPreivew.
				var t = Math3D.TRS( positions[index] - mmPreivew, rotations[index], scales[index] ) ;

				multimeshInstance.SetInstanceTransform(i, t );
			}
		}		
	}

	private void CreateMeshes()
	{
		// The container is created once and reused by later builds.
		if ( meshesContainer == null ){ meshesContainer = Nodes.CreateChild<Node3D>( this ); }

		for ( var i = 0; i < positions.Length; ++i )
		{
			var t = Math3D.TRS( positions[i], rotations[i], scales[i] );
			var meshInstance = Nodes.CreateChild<MeshInstance3D>( meshesContainer );			
			meshInstance.Mesh = mesh;

			if (materialOveride != null )
			{
				meshInstance.MaterialOverride = materialOveride;
			}
						
			// Set after parenting, so instances land at world positions whatever the container's
			// transform.
			meshInstance.GlobalTransform = t;
		}
	}

	private void CreateCombined()
	{
		if ( combinedMesh == null ){ combinedMesh = Nodes.CreateChild<MeshInstance3D>( this ); }

		var combinedGeometry = new MeshGeometry( true, true, false, false );
		var genericMeshGeometry = MeshGeometry.From( mesh as ArrayMesh );

		for ( var i = 0; i < positions.Length; ++i )
		{
			var t = Math3D.TRS( positions[i], rotations[i], scales[i] );

			// Each instance appends a transformed copy of the source geometry into one merged
			// mesh.
			combinedGeometry.Add( genericMeshGeometry, t );
		}

		combinedMesh.Mesh = combinedGeometry.GenerateMesh();

		if (materialOveride != null )
		{
			combinedMesh.MaterialOverride = materialOveride;
		}
	}

}
