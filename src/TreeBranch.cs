using Godot;

namespace Welnevio
{
	/// <summary>
	/// One branch of a generated tree: its place in the branch list (index, parent, children),
	/// its size and taper, and the Spline node that carries its shape.
	/// </summary>
	[Tool]
	[GlobalClass]
	public partial class TreeBranch:Resource
	{
		[Export] public int index;
		[Export] public int parent = -1;
		[Export] public int level;
		[Export] public int[] children = new int[ 0 ];
		[Export] public int startSeed;

		[Export] public float height;

		/// <summary>
		/// 3 when the taper runs radius (start), radius2 (fork) and radius3 (tip); otherwise the
		/// tube narrows from radius to its thinnest child.
		/// </summary>
		[Export] public int numRadi;
		[Export] public float radius;
		[Export] public float radius2;
		[Export] public float radius3;

		[Export] public float branchPosition;
		[Export] public Curve curve;

		[Export] public NodePath spline;
		[Export] public Vector3 start;
		[Export] public Vector3 end;

		public Spline GetSpline( Node context )
		{
			return context.GetNode<Spline>( spline );
		}

		public Line3 GetLine3()
		{
			return new Line3( start, end );
		}
	}
}
