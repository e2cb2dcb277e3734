/*
 * Treats an ordered list of points as a piecewise-linear curve whose parameter is spread evenly by
 * point index rather than by length. It can be built by sampling another Curve3, resampled so no
 * segment exceeds a spacing, subdivided into corner and interior points with directions to their
 * successors, and searched for the nearest point. UndistortParameter converts an index-based
 * parameter into a fraction of the exact polyline length.
 */
using System.Collections.Generic;
using Godot;
using System;

namespace Welnevio
{
	/// <summary>
	/// One subdivision point: its position, a direction vector and whether it is an original
	/// vertex.
	/// </summary>
	public class SubdivisionData
	{
		public Vector3 point;
		public Vector3 direction;
		public bool isCorner;

		public SubdivisionData( Vector3 p, Vector3 d, bool corner = false)
		{
			point = p;
			direction = d;
			isCorner = corner;
		}
	}

	/// <summary>
	/// Output holder that GetClosest fills with the nearest parameter, distance and point.
	/// </summary>
	public class LerpCurveClosestToPointResult
	{
		public float parameter;
		public float distance;
		public Vector3 point;
	}

	public class LerpCurve3 : Curve3
	{
		/// <summary>
		/// The constructor stores the caller's list by reference, so later changes to that list
		/// change the curve.
		/// </summary>
		private List< Vector3 > 		 points;
		
		private Line3 					line;
		public LerpCurve3( List< Vector3 > list )
		{
			points = list;
			
			if ( list.Count == 0 )
			{
				RJLog.Log( "LERP CURVE WITH EMPTY LIST" );
			}
		}
		
		/// <summary>
		/// Sums the exact segment lengths; numSamples is not used.
		/// </summary>
		public override float ComputeLength( int numSamples )
		{
			float length = 0;
			int count = points.Count - 1;
			
			for ( var i = 0; i < count; i ++ )
			{
				var a = points[ i ];
				var b = points[ i + 1 ];

				length += a.DistanceTo( b );
			}
			
			return length;
		}
		
		public int numSegments
		{
			get{ return ( points.Count - 1 ); }
		}
		
		public float GetSegmentDistance( int i )
		{
			return ( points[ i + 1 ] - points[ i ] ).Length();
		}
		
		/// <summary>
		/// Starts from segment 0, so the curve needs at least two points.
		/// </summary>
		public float GetMinimumSegmentDistance()
		{
			float current = GetSegmentDistance( 0 );
			
			for ( int i = 1; i < numSegments; i ++ )
			{
				current = Mathf.Min( current, GetSegmentDistance( i ) );
			}
			
			return current;
		}
		
		/// <summary>
		/// Splits each segment into ceil(length/minSpace) equal parts, so no gap exceeds minSpace:
		/// a segment of length 5 with minSpace 2 becomes 3 pieces of about 1.67. A zero-length
		/// segment yields 0 pieces and adds no point.
		/// </summary>
		public LerpCurve3 CreateMinimumSpaced( float minSpace )
		{
			int count = points.Count - 1;
			
			var newList = new List< Vector3 >();
			
			var line = new Line3();
			
			for ( int i = 0; i < count; i ++ )
			{
				line.start = points[ i ];
				line.end = points [ i + 1 ];
				
				var dir = line.direction;
				
				int segmentCount = Mathf.CeilToInt( dir.Length() / minSpace );
				
				
				// Each segment adds segmentCount points starting at its own start point; its end
				// is added by the next segment or the final Add.
				for ( int j = 0; j < segmentCount; j ++ )
				{
					float frac = j / (float) segmentCount;
					
					newList.Add( line.PositionAt( frac ) );
				}
			}
			
			newList.Add( points[ points.Count - 1 ] );
			
			return new LerpCurve3( newList );
		}
		
		public static LerpCurve3 SampledFrom( Curve3 curve, int numSamples )
		{
			var points = new List< Vector3 >();
			
			for ( var i = 0; i < numSamples; i ++ )
			{
				var param = i / ( numSamples - 1.0f); 
				var p = curve.PositionAt( param );
				
				points.Add( p );
				
			}

			return new LerpCurve3( points );
		}
		
		/// <summary>
		/// resolution is treated as samples per unit of length: a length of 12.5 at resolution 2
		/// gives 25 samples.
		/// </summary>
		public static LerpCurve3 SampledWithResolution( Curve3 curve, float resolution, int lengthSampleResolution = 20 )
		{
			int num = Mathf.CeilToInt( curve.ComputeLength( lengthSampleResolution ) * resolution );
		
			return SampledFrom( curve, num );
		}
		
		/// <summary>
		/// Samples the curve, then resamples with a spacing no larger than the shortest sampled
		/// segment divided by smallestSegmentDivision and no larger than minDistance.
		/// </summary>
		public static LerpCurve3 SampledEqually( Curve3 curve, float minDistance, float smallestSegmentDivision = 2, int lengthSampleResolution = 20 )
		{
			var lerp = SampledWithResolution( curve, minDistance, lengthSampleResolution );
			
			var maxDist = Mathf.Min( lerp.GetMinimumSegmentDistance() / smallestSegmentDivision, minDistance );
			
			return lerp.CreateMinimumSpaced( maxDist );
		}
		
		/// <summary>
		/// Converts an index-based parameter to a fraction of total length. Points at x = 0, 1, 4
		/// give segment lengths 1 and 3; parameter 0.25 lies halfway along the first segment, which
		/// is 0.5 of length, and 0.5/4 = 0.125. A parameter inside no segment's span returns 1.
		/// </summary>
		public float UndistortParameter( float parameter )
		{
			float length = ComputeLength( 0 );	
			
			int cnt = points.Count - 1;
			
			float stepSize = 1.0f / (points.Count - 1);
			
			float tPoint = 0;
			
			for ( int i = 0; i < cnt; i ++ )
			{
				var p0 = points[ i ];
				var p1 = points[ i + 1 ];
				
				float startParameter = i * stepSize;
				float endParameter = (i + 1) * stepSize;
				
				float segLength = p0.DistanceTo( p1 );
				
				if ( startParameter <= parameter && parameter <= endParameter )
				{
					tPoint += segLength * ( parameter - startParameter  ) / stepSize;
					
					return tPoint / length;
				}
				
				tPoint += segLength;
			}
			
			return 1;
		}
				
		/// <summary>
		/// Each segment, plus the segment from the last point back to the first when close is set,
		/// emits its start as a corner and ceil(length/distance)-1 interior points. An open curve
		/// needs at least two points and ends with its last point as a corner.
		/// </summary>
		public List< SubdivisionData > Subdivide( float distance, bool close )
		{
			var data = new List< SubdivisionData >();
			
			int cnt = points.Count - 1;
			
			if ( close )
			{
				cnt ++;
			}
			
			for ( int i = 0; i < cnt; i ++ )
			{
				var p0 = points[ i ];
				var p1 = points[ i == points.Count - 1 ? 0 : i + 1 ];
				
				var dir = p1 - p0;
				
				var segments = Mathf.CeilToInt( dir.Length() / distance );
				
				data.Add( new SubdivisionData( p0, dir, true ) );
				
				for ( int j = 1; j < segments; j ++ )
				{
					float t = j / (float)segments;
					
					var lerp = p0.Lerp( p1, t );
										
					data.Add( new SubdivisionData( lerp, dir, false ) );
				}
			}
			
			if ( close == false ) 
			{
				var penultima = points[ points.Count - 2];
				var ultima = points[ points.Count - 1];
				
				var lastDir = -penultima + ultima;
			
				data.Add( new SubdivisionData(  ultima, lastDir, true ) );
			}
			
			    
			// Rewrites each direction as the vector to the next data point. When closed, the last
			// entry points back to the first; when open, the last entry keeps its segment
			// direction.
			var dataCount = close ? data.Count : data.Count - 1;

			for ( int i = 0; i < dataCount; ++ i ) 
			{
			    int nextIndex = i == data.Count - 1 ? 0 : i + 1;

			    data[i].direction = ( data[nextIndex].point - data[i].point);
			}
			
			return data;
		}
		
		/// <summary>
		/// t is split into a segment index and a fraction: with 5 points, t = 0.6 gives 2.4, so the
		/// result lies 0.4 of the way from points[2] to points[3]. Values below 0 clamp to the
		/// first point and values of 1 or more to the last.
		/// </summary>
		public override Vector3 PositionAt( float t )
		{
			if ( t < 0 )
			{
				return points[ 0 ];
			}

			if ( t >= 1.0f )
			{
				return points[ points.Count - 1 ];
			}
			
			if ( points.Count == 1)
			{
				return points[ 0 ];
			}
			
			var parameter = t * ( points.Count - 1 );
			
			int listIndex = ( int )Mathf.Floor( parameter );
			
			var over = parameter - listIndex;
			
			if ( listIndex < 0 ||  listIndex >= points.Count - 1 )
			{
				RJLog.Log( "Out of range index:", listIndex, " t:", t, " listIndex", parameter,"Count:", points.Count );
			}
			
			var b = points[ listIndex ];
			var a = points[ listIndex + 1 ];
						
			return Math3D.LerpUnclamped( b, a, over );
		}
	
	
		/// <summary>
		/// Samples the given curve over the range into a new polyline; it uses nothing from this
		/// instance.
		/// </summary>
		public LerpCurve3 FromRange( Curve3 curve, Range range, int numSamples )
		{
			var vectors = new List< Vector3 >();
			curve.SampleMultiple( range, numSamples, vectors );

			return new LerpCurve3( vectors );
		}

		public LerpCurve3 From( Curve3 curve, int numSamples )
		{
			return FromRange( curve, Range.Of_01, numSamples );
		}
		
		public static LerpCurve3 FromPoints( Vector3 first, Vector3 second, params Vector3[] others)
		{
			var list = new List< Vector3 > { first, second };
			list.AddRange( others );
			
			return new LerpCurve3( list );
		}
			
		/// <summary>
		/// Clamps each segment's projection to that segment and compares squared distances. The
		/// winning segment's local parameter is mapped as (param + i)/(Count-1), the same spacing
		/// PositionAt uses. The line object is created once and reused across calls.
		/// </summary>
		public void GetClosest( Vector3 point, LerpCurveClosestToPointResult result )
		{
			float minimalDistanceSquared = float.MaxValue;
			
			Vector3 minimalPoint = Vector3.Zero;
			
			float minimalParameter = 0;
			
			if ( line == null )
			{
				line = new Line3( Vector3.Zero, Vector3.Zero );
			}
			
			int cnt = points.Count - 1;
			
			float step = 1.0f / ( points.Count - 1);
						
			for ( int i = 0; i < cnt; i ++ )
			{
				line.start = points[ i ];
				line.end = points[ i + 1 ];
				
				float param = Mathf.Clamp( line.ClostestParameterToPoint( point ), 0, 1 );
				
				var p = line.GetPointAtParameter( param );
				
				float dist = ( point - p ).LengthSquared();
				
				if ( dist < minimalDistanceSquared )
				{
					minimalDistanceSquared = dist;
					
					minimalPoint =  p;
					minimalParameter = ( param + i) * step;
					
				}			
			}

			result.distance = Mathf.Sqrt( minimalDistanceSquared );
			result.point = minimalPoint;		
			result.parameter = minimalParameter;
		}
	}
}
