/*
 * Fills the box spanned by two corner nodes with a regular grid of points in local space. Corners
 * are ordered into min and max and are optionally snapped inward to a grid of spacing 1/density.
 * Each axis gets ceil(extent × density) points spread from edge to edge. With xzOnly the grid is
 * one layer at the corners' mean height, otherwise a full lattice.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class GenerateInBox:GeneratorScatterer
	{
		[Export]
		public Node3D cornerA;

		[Export]
		public Node3D cornerB;
		
		[Export]
		public bool xzOnly = true;

		[Export]
		public float density = 1.0f;

		[Export]
		public bool snapToWorldGrid;

		protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
		{
			CreateWeights();

			var origin = Math3D.MinLocalPosition( cornerA, cornerB );
			var ending = Math3D.MaxLocalPosition( cornerA, cornerB );

			if( snapToWorldGrid )
			{
				// Snapping origin up and ending down keeps every point inside the box, on
				// multiples of 1/density.
				var gridSize = Vector3.One / density;
				
				origin 		= Math3D.SnapCeiled( origin, gridSize );
				ending 		= Math3D.SnapFloored( ending, gridSize );
			}


			int xCount 	= Mathf.CeilToInt( ( ending.X - origin.X ) * density );
			int yCount 	= Mathf.CeilToInt( ( ending.Y - origin.Y ) * density );
			int zCount 	= Mathf.CeilToInt( ( ending.Z - origin.Z ) * density );

			var id = 0;

			if( xzOnly )
			{
				var y = ( cornerA.Position.Y + cornerB.Position.Y ) / 2.0f;

				for( var x_index = 0; x_index < xCount; x_index++ )
				{
					// First and last indices land on the box edges: an extent of 4 at density 1
					// gives points at 0, 4/3, 8/3 and 4.
					var x = MathX.Map( x_index, 0, xCount - 1, origin.X, ending.X );

					for( var z_index = 0; z_index < zCount; z_index++ )
					{
						var z = MathX.Map( z_index, 0, zCount - 1, origin.Z, ending.Z );

						

						id = CreatePoint( points, id, x, y, z );

					}
				}
			}
			else
			{
				for( var x_index = 0; x_index < xCount; x_index++ )
				{
					var x = MathX.Map( x_index, 0, xCount - 1, origin.X, ending.X );

					for( var y_index = 0; y_index < yCount; y_index++ )
					{
						var y = MathX.Map( y_index, 0, yCount - 1, origin.Y, ending.Y );

						for( var z_index = 0; z_index < zCount; z_index++ )
						{
							var z = MathX.Map( z_index, 0, zCount - 1, origin.Z, ending.Z );

							

							id = CreatePoint( points, id, x, y, z );

						}
					}
				}
			}


			return points;
		}

		int CreatePoint( List<ScatterPoint> points, int id, float x, float y, float z )
		{	
			// The point gets the current id and the incremented id is returned, so callers pass it
			// on to the next point.
			var point = new ScatterPoint( this, id ++ );
			point.position = new Vector3( x, y, z );
			point.useGlobalPosition = false;
			point.visible = !this.setDiscarded;
			point.seed = Noise.CreateSeed( point.position );
			AssginSceneAndContainer( point );
			points.Add( point );

			return id;
		}
	}
}
