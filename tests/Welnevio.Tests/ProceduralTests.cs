using System;
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class ProceduralTests
{
	static void Near( Vector3 expected, Vector3 actual, float tolerance = 0.01f )
	{
		Assert.True( expected.DistanceTo( actual ) <= tolerance, $"expected {expected}, got {actual}" );
	}

	// TreeGenerator's cluster check: boxes of nearby branches are found once each, others not.
	[Fact]
	public void OcTreeFindsEveryItemWhoseBoxOverlapsOnce()
	{
		var tree = new OcTree<string, Null>( Vector3.Zero, 16, 10 );

		tree.BoxInsert( "small", Box3.Create( new Vector3( 1, 1, 1 ), new Vector3( 1.5f, 1.5f, 1.5f ) ) );
		tree.BoxInsert( "across", Box3.Create( new Vector3( -2, -2, -2 ), new Vector3( 2, 2, 2 ) ) );
		tree.BoxInsert( "far", Box3.Create( new Vector3( -7, -7, -7 ), new Vector3( -6, -6, -6 ) ) );
		tree.BoxInsert( "outside", Box3.Create( new Vector3( 20, 0, 0 ), new Vector3( 21, 1, 1 ) ) );

		// The query 0.5..1.2 overlaps "small" (1..1.5) and "across" (-2..2) but not "far". Sorting
		// makes the check independent of result order, and list equality catches duplicates.
		var found = tree.GetInsideBox( Box3.Create( new Vector3( 0.5f, 0.5f, 0.5f ), new Vector3( 1.2f, 1.2f, 1.2f ) ) );
		found.Sort( string.CompareOrdinal );

		Assert.Equal( new List<string>{ "across", "small" }, found );
		// The box at x 20..21 is still found by any query that touches it.
		Assert.Equal( new List<string>{ "outside" }, tree.GetInsideBox( Box3.Create( new Vector3( 20.5f, 0, 0 ), new Vector3( 30, 1, 1 ) ) ) );
	}

	class Branch
	{
		public int[] children = new int[ 0 ];
		public float branchPosition;
	}

	// TreeGenerator picks the child grown farthest along a branch as its continuation.
	[Fact]
	public void CustomTreeWalkerPicksTheDirectChildWithTheHighestValue()
	{
		var branches = new List<Branch>
		{
			new Branch(){ children = new[]{ 1, 2, 3 } },
			new Branch(){ branchPosition = 0.3f, children = new[]{ 4 } },
			new Branch(){ branchPosition = 0.8f },
			new Branch(){ branchPosition = 0.5f },
			new Branch(){ branchPosition = 0.9f }
		};

		// The parent accessor is never needed for direct-children queries, so it may return null.
		var walker = new CustomTreeWalker<Branch>(
			b => null,
			( b, childIndex ) => branches[ b.children[ childIndex ] ],
			b => b.children.Length
		);

		// Branch 4 has the highest value, 0.9, but it is a grandchild, so only 0.3, 0.8 and 0.5
		// compete. A leaf gives null.
		Assert.Same( branches[ 2 ], walker.GetDirectChildWithHighestValue( branches[ 0 ], b => b.branchPosition ) );
		Assert.Null( walker.GetDirectChildWithHighestValue( branches[ 2 ], b => b.branchPosition ) );
	}

	// GrassPatch bends its blades by mapping them from a straight source spline onto a target.
	[Fact]
	public void SplinesDeformModifierCarriesVerticesWithinReachOntoTheTargetSpline()
	{
		var source = new SplineCurveCreator().Create( new List<Vector3>{ new Vector3( 0, 0, 0 ), new Vector3( 0, 1, 0 ) } );
		var target = new SplineCurveCreator().Create( new List<Vector3>{ new Vector3( 0, 0, 1 ), new Vector3( 0, 1, 1 ) } );
		source.AutoOrientateByTangents( Vector3.Back, false, 0f );
		target.AutoOrientateByTangents( Vector3.Back, false, 0f );

		var mg = new MeshGeometry( true, true, false, false );
		mg.vertices.Add( new Vector3( 0.1f, 0.5f, 0 ) );
		mg.vertices.Add( new Vector3( 3, 0.5f, 0 ) );
		mg.normals.Add( Vector3.Back );
		mg.normals.Add( Vector3.Back );

		var sdm = new SplinesDeformModifier();
		sdm.sourceSplines = new[]{ source };
		sdm.targetSplines = new[]{ target };
		// The vertex at x 0.1 lies within 2 of the source spline and is carried over; the one at x
		// 3 is out of reach.
		sdm.settings = new SplinesDeformerSettings(){ splineMaxDistance = 2 };

		var result = sdm.Modify( mg );

		// The target sits 1 further along z with the same orientation, so the vertex moves by +1
		// in z and its normal is unchanged.
		Near( new Vector3( 0.1f, 0.5f, 1 ), result.vertices[ 0 ] );
		Near( Vector3.Back, result.normals[ 0 ] );
		Near( new Vector3( 3, 0.5f, 0 ), result.vertices[ 1 ] );
		// Modify returns new geometry and leaves the input vertices as they were.
		Near( new Vector3( 0.1f, 0.5f, 0 ), mg.vertices[ 0 ] );
	}
}
