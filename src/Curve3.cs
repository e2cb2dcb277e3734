/*
 * Evaluates a 3D parametric curve that subclasses define only through PositionAt, deriving
 * tangents, look rotations, poses and smoothed poses, sample lists, planar projections, length
 * estimates and a nearest-point search from it. A cached table of cumulative chord lengths maps a
 * fraction of arc length to a curve parameter. That mapping places the frames of
 * ComputeFresnetFrames at equal arc-length steps; a first normal is then chosen perpendicular to
 * the first tangent and carried along by rotating it between consecutive tangents. CustomCurve3
 * supplies PositionAt from a delegate.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Welnevio
{
		
	/// <summary>
	/// One frame along the curve: a unit tangent plus normal and binormal vectors filled in by
	/// Curve3's frame computation.
	/// </summary>
	public class FresnetFrame
	{
			public Vector3 tangent;
			public Vector3 normal;
			public Vector3 binormal;
	}

	public abstract class Curve3
	{
		/// <summary>
		/// Default number of divisions for the arc-length table, giving 21 cumulative entries.
		/// </summary>
		public const int CurveLengthDivisions = 20;


		/// <summary>
		/// Half-width of the finite-difference window used by TangentAt, 0.001 in parameter units.
		/// </summary>
		private float _tangentSamplingRange = Mathf.Pow( 10, -3 ); 
		/// <summary>
		/// Cumulative chord lengths at t = i/divisions, starting with 0. The table is rebuilt only
		/// when a different division count is requested, so after the curve's shape changes,
		/// ClearCurveLengths is what discards the stale values.
		/// </summary>
		private List< float > _curveLengths;

		public abstract Vector3 PositionAt( float t );		
		
		public virtual Quaternion RotationAt( float t )
		{
			return RotationFromTangent( t );
		}
		
		public Quaternion RotationFromTangent( float t )
		{
			return Math3D.LookRotation( TangentAt( t ), Vector3.Up, false );
		}
		
		public virtual Pose PoseAt( float t )
		{
			return Pose.Create( PositionAt( t ), RotationAt( t ) ); 
		}
		
		/// <summary>
		/// Blends the pose at t with pairs of poses stepSize*i to either side, each ring weighted
		/// by a further factor of fallOff. With steps 2 and fallOff 0.5 the raw weights are 1, 0.5,
		/// 0.5, 0.25, 0.25 with a total of 2.5. The weights list stays index-parallel to poses, and
		/// after normalising it sums to 1 before Pose.Merge.
		/// </summary>
		public virtual Pose SmoothedPoseAt( float t, float stepSize = 0.01f, int steps = 1, float fallOff = 0.5f )
		{
			var poses = new List< Pose >();
			poses.Add( PoseAt( t ) );
			
			var weights = new List< float >();
			
			float step = 1;
			weights.Add( step );
			
			float total = step;
			
			// Ring i samples t -/+ stepSize * i; steps = 1 with fallOff 0.5 gives weights 1, 0.5,
			// 0.5 normalised to 0.5, 0.25, 0.25.
			for ( int i = 1; i <= steps; i++ )
			{
				var p0 = PoseAt( t - stepSize * i );
				var p1 = PoseAt( t + stepSize * i );
				
				poses.Add( p0 );
				poses.Add( p1 );
				
				step *= fallOff;
				
				weights.Add( step );
				weights.Add( step );
				
				total += step * 2;
			}
						
			// Dividing by total makes the weights sum to 1, however many rings or whatever fallOff
			// is used.
			for ( int i = 0; i < weights.Count; i++ )
			{
				weights[ i ] = weights[ i ] / total;
			}
			
			return Pose.Merge( poses, weights );
		}

		public virtual void SampleMultiple( int numSamples, List< Vector3 > output )
		{
			SampleMultiple( new Range(   0, 1 ), numSamples, output );
		}
		
		/// <summary>
		/// Samples are spaced length/(numSamples-1) apart so both range ends are included.
		/// Positions are appended to output without clearing it.
		/// </summary>
		public virtual void SampleMultiple( Range range, int numSamples, List< Vector3 > output )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			for ( int i = 0; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				output.Add( PositionAt( t ) );
			}
		}

		public virtual Path2 SampleXZPath( int numSamples )
		{
			return SampleXZPath( new Range( 0, 1), numSamples );
		}
		
		/// <summary>
		/// Projects each sample onto the ground plane: X becomes the 2D X and Z becomes the 2D Y,
		/// and height is dropped.
		/// </summary>
		public virtual Path2 SampleXZPath( Range range, int numSamples )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			var output = new List< Vector2 >();
			
			for ( int i = 0; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				var value = PositionAt( t );
				output.Add( new Vector2( value.X, value.Z ) );
			}
			
			return new Path2( output );
		}
		
		public virtual Path2 SampleXYPath( int numSamples )
		{
			return SampleXYPath( new Range( 0, 1), numSamples );
		}
		
		/// <summary>
		/// Projects each sample onto the XY plane by dropping Z.
		/// </summary>
		public virtual Path2 SampleXYPath( Range range, int numSamples )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			var output = new List< Vector2 >();
			
			for ( int i = 0; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				var value = PositionAt( t );
				output.Add( new Vector2( value.X, value.Y ) );
			}
			
			return new Path2( output );
		}
		
		public void ClearCurveLengths()
		{
			_curveLengths = null;
		}
		
		/// <summary>
		/// Rebuilds the table by walking divisions+1 evenly spaced parameters and accumulating
		/// chord lengths, so the last entry is the estimated total length.
		/// </summary>
		private List< float > _getCurveLengths( int divisions = 20 )
		{
			if ( _curveLengths != null && _curveLengths.Count == divisions + 1 )
			{
				return _curveLengths;
			}
		
			_curveLengths = new List< float >();
			_curveLengths.Add( 0 );
			
			Vector3 last = PositionAt( 0 );
			
			float sum = 0;
			
			for ( int i = 1; i <= divisions; i ++ )
			{
				var p = PositionAt( (float)i / (float)divisions );
				
				sum += p.DistanceTo( last );
				
				_curveLengths.Add( sum );
				
				last = p;
			}
			
			return _curveLengths;
		}
		
		public float UtoT( float normalizedCurveLength, int numCurveLengths = -1 )
		{
			return ComputeTforNormalizedCurveLength( normalizedCurveLength, numCurveLengths );
		}
		
		/// <summary>
		/// Binary search for the last table entry not exceeding the target length, then linear
		/// interpolation inside that division. Lengths 0, 2, 5, 6 with 0.5 give a target of 3; the
		/// search ends at index 1, and (1 + (3-2)/3) / 3 is about 0.444. A negative count uses
		/// CurveLengthDivisions.
		/// </summary>
		public float ComputeTforNormalizedCurveLength( float normalizedCurveLength, int numCurveLengths = -1 )
		{
			var curveLengths = numCurveLengths < 0 ? 
									_getCurveLengths( CurveLengthDivisions )
										:
									_getCurveLengths( numCurveLengths );
			
			int i = 0;
			
			// From here on the variable holds the table size, which is divisions+1, not the
			// division count.
			numCurveLengths =  curveLengths.Count;
			
			var targetArcLength = normalizedCurveLength * curveLengths[ numCurveLengths - 1 ];
			
			int low = 0;
			int high = numCurveLengths - 1;

			var comparison = 0f;
			
			while ( low <= high ) 
			{
				
				i = Mathf.FloorToInt( ( low + (  high - low ) / 2  ) );

				comparison = curveLengths[ i ] - targetArcLength;

				if ( comparison < 0 ) 
				{
					low = i + 1;
				}
				else 
				if ( comparison > 0 ) 
				{
					high = i - 1;
				}
				else 
				{
					high = i;
					break;
				}
			}
			
			// After the loop, high is the last index whose length is below the target, or the
			// exact match if one was found.
			i = high;
			
			// An exact hit returns directly. For a target equal to the total length this avoids
			// reading past the last entry.
			if ( curveLengths[ i ] == targetArcLength )
			{
				return (float) i / ( numCurveLengths - 1 );
			}
			
			var lengthBefore  = curveLengths[ i ];
			var lengthAfter   = curveLengths[ i + 1 ] - lengthBefore;
			var segmentLength = ( targetArcLength - lengthBefore ) / lengthAfter;
						
			return ( i + segmentLength ) / ( numCurveLengths - 1 );
		}
		
		public virtual Vector3 TangentAt( float t )
		{
			return TangentAt( t, _tangentSamplingRange );
		}
		
		/// <summary>
		/// Unnormalised central difference; its length is about 2*samplingRange times the speed, so
		/// callers normalise it when only the direction matters.
		/// </summary>
		public virtual Vector3 TangentAt( float t, float samplingRange )
		{
			return PositionAt( t + samplingRange ) - PositionAt( t - samplingRange );
		}
				
	
		public virtual float ComputeLength( int numSamples )
		{
			return ComputeSubLength( Range.Of_01, numSamples );
		}
		
		
		/// <summary>
		/// The order is fixed: tangents must exist before the first normal is chosen, and the first
		/// normal must exist before the others are propagated from it.
		/// </summary>
		public List< FresnetFrame > ComputeFresnetFrames( int segments, bool closed )
		{
			var frames = _GetFresnetFramesWithTangents( segments, closed );
			
			_ComputeInitialNormalVector( frames );
			_ComputeNormalsAndBinormals( frames, closed );
						
			return frames;
		}
		
		

		/// <summary>
		/// Creates segments+1 frames at equal fractions of arc length rather than equal t, so frame
		/// spacing follows the default 20-division length table.
		/// </summary>
		private List< FresnetFrame > _GetFresnetFramesWithTangents( int segments, bool closed )
	    {
	        var frames = new List< FresnetFrame >();

	        for ( int i = 0; i <= segments; i++ ) 
	        {
	        	FresnetFrame f = new FresnetFrame();
	        	
	            float t = (float) i / (float) segments;

	            float param = ComputeTforNormalizedCurveLength( t);

	            f.tangent = TangentAt( param ).Normalized();
	            
	            frames.Add( f );
	        }
	        
	        return frames;	    
	    }


	    /// <summary>
	    /// Crossing with the axis least aligned to the tangent keeps the cross product far from
	    /// zero length. Ties go to the later axis, so tangent (0,0,1) picks Y, giving normal
	    /// (0,-1,0) and binormal (1,0,0).
	    /// </summary>
	    private void _ComputeInitialNormalVector( List< FresnetFrame > frames )
	    {
	        // The vector to cross with the tangent is abitrary, chosen by whatever
	        // unit-component of the tangent is the smallest.

	        frames[ 0 ].normal   = default(Vector3);
	        frames[ 0 ].binormal = default(Vector3);

	        var smallestTangentComponentValue = float.MaxValue;
	        
	        var tangent = frames[ 0 ].tangent;

	        var xPos = Math.Abs( tangent.X );
	        var yPos = Math.Abs( tangent.Y );
	        var zPos = Math.Abs( tangent.Z );
	        
	        var tangentUnitComponent = Vector3.Zero;
	        
	        if ( xPos <= smallestTangentComponentValue ) 
	        {
	            smallestTangentComponentValue = xPos;
	            tangentUnitComponent = new Vector3( 1, 0, 0);
	        }
	        
	        if ( yPos <= smallestTangentComponentValue ) 
	        {
	            smallestTangentComponentValue = yPos;
	            tangentUnitComponent = new Vector3( 0, 1, 0);
	        }

	        if ( zPos <= smallestTangentComponentValue ) 
	        {
	            tangentUnitComponent = new Vector3( 0, 0, 1);
	        }

	        

	        var t = tangent.Cross( tangentUnitComponent).Normalized();
	        
	        frames[ 0 ].normal = tangent.Cross( t );
	        frames[ 0 ].binormal = tangent.Cross( frames[ 0 ].normal );
	    }

	    /// <summary>
	    /// Carries each normal forward by rotating the previous normal through the angle between
	    /// consecutive tangents, about the axis perpendicular to both. When closed, the remaining
	    /// twist between the first and last normals is spread evenly along the frames.
	    /// </summary>
	    private void _ComputeNormalsAndBinormals( List< FresnetFrame > frames, bool closed )
	    {
	    	for ( var i = 1; i < frames.Count; i ++ )
	    	{
	    		var f = frames[ i ];
	    		var p = frames[ i - 1 ]; // previous	
	    		
	    		f.normal = p.normal;
	    		f.binormal = p.binormal;
	    		
	    		var a = p.tangent.Cross( f.tangent );
			
	    		// Nearly parallel tangents have no usable rotation axis, so the previous normal is
	    		// kept unchanged.
	    		if ( a.Length() > 0.000001f )
	    		{
	    			a = a.Normalized();
	    			
		    		// Clamping keeps the dot product inside Acos's domain when rounding pushes it
		    		// slightly past ±1.
		    		float computedAngle = Mathf.Acos( Mathf.Clamp( p.tangent.Dot( f.tangent), -1, 1 ) );
			
			        var t3d = Transform3D.Identity;
			        t3d = t3d.Rotated( a, computedAngle ); 
			        
			        f.normal = t3d * f.normal;
			    }		        
		        
		        
			    f.binormal = f.tangent.Cross( f.normal);
			    
	    	}

	        if ( closed )
	        {
	            // Angle between the first and last normals, split per step. With 21 frames and a
	            // 0.4 rad mismatch, frame i is twisted by 0.02*i, and frame 0 is left as it is.
	            var cornersAreClosedComputed = Mathf.Acos( Mathf.Clamp( frames[ 0 ].normal .Dot( frames[ frames.Count - 1 ].normal ), -1, 1) );
	            cornersAreClosedComputed /=  frames.Count - 1 ;

	            // The sign of the triple product decides which way the twist must turn about the
	            // tangent.
	            if ( frames[ 0 ].tangent.Dot( frames[ 0 ].normal.Cross( frames[frames.Count - 1].normal)) > 0 ) 
	            {
	                cornersAreClosedComputed = -cornersAreClosedComputed;
	            }
	            

	            for ( int i = 1; i < frames.Count; i ++ ) 
	            {
			        var t3d = Transform3D.Identity;
			        t3d = t3d.Rotated( frames[i].tangent, cornersAreClosedComputed * i);
			        
			        frames[ i ].normal = t3d * frames[ i ].normal; 
			        
			        frames[ i ].binormal = frames[ i ].tangent.Cross( frames[ i ].normal);
	            }
	        }	    
	    }
	
		
		/// <summary>
		/// Chord-length sum over numSamples evenly spaced samples; it undershoots on curved spans
		/// and improves as numSamples grows.
		/// </summary>
		public virtual float ComputeSubLength( Range range, int numSamples )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			Vector3 lastPosition = PositionAt( range.min );
					
			float distance = 0;
			
			for ( int i = 1; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				Vector3 position = PositionAt( t );
				
				distance += ( position - lastPosition ).Length();
				
				lastPosition = position;
			}
			
			return distance;
		}
		
		/// <summary>
		/// minSamples is raised to at least 2, and length uses 4*minSamples samples unless a
		/// positive count is given. A span of length 10 with minimumDistance 3 gives ceil(3.33) =
		/// 4.
		/// </summary>
		public virtual int ComputeNumSamplesFor( Range range, float minimumDistance, int minSamples = 2, int numSamplesForLengthComputation = -1 )
		{
			if ( minSamples < 2 )
			{
				minSamples = 2;
			}
			
			if ( numSamplesForLengthComputation <= 0 )
			{
				numSamplesForLengthComputation = minSamples * 4;
			}
		
			int computedNumSamples = Mathf.CeilToInt( ComputeSubLength( range, numSamplesForLengthComputation ) / minimumDistance );
			
			return Mathf.Max( minSamples, computedNumSamples );
		}
	
		
		public Vector3 GetClosestPositionTo(
				Vector3 position,
				int numSegments = 20,
				int depth = 0
			)
		{
			var t = GetClosestParameterTo( position, numSegments, depth );
			
			return PositionAt( t );
		}
		
		public float GetClosestParameterTo(
				Vector3 point,
				int numSegments = 20,
				int depth = 3
			)
		{
			return GetClosestParameterTo( 0, 1, point, numSegments, depth, 0 );
		}
		
		public float GetDistanceTo( Vector3 point,int numSegments = 20, int depth = 3 )
		{
			return ( GetClosestPositionTo( point, numSegments, depth ) - point ).Length();
		}
		
		/// <summary>
		/// Coarse-to-fine search: the chord of the sampled polyline nearest the point selects the
		/// next interval until currentDepth equals maxDepth. The last pass then picks the nearest
		/// of numSegments curve samples in the chosen chord. With 20 segments, each level narrows
		/// the interval by a factor of 19.
		/// </summary>
		protected float GetClosestParameterTo(
				
				float tStart, float tEnd,
				Vector3 position,
				int numSegments, int maxDepth, int currentDepth = 0
									
			)
		{
		 	float numSegmentF = ( tEnd - tStart ) / ( numSegments - 1.0f );
						
			float minDistance = float.MaxValue;
			
			float paramFirst = 0;
			float paramSecond = 1;
		

			Vector3 lastPoint = PositionAt( tStart );

			Line3 line = new Line3();

			var lastParam = tStart;
			
			for ( int i = 1; i < numSegments; i ++ )
			{
				var tCurrent = numSegmentF * i + tStart;
				
				Vector3 currentPoint = PositionAt( tCurrent );
				
				line.Set( lastPoint, currentPoint );
				
				var closestPoint = line.ClosestPointToPoint( position );
				
				var closestDistance =  ( position - closestPoint ).LengthSquared();
				
				if ( closestDistance < minDistance )
				{
					minDistance = closestDistance;
					
					paramFirst = lastParam;
					paramSecond = tCurrent;
				}
				
				lastPoint = currentPoint;
				lastParam = tCurrent; 
			}
						
			if ( maxDepth != currentDepth )
			{
				return GetClosestParameterTo( paramFirst, paramSecond, position, numSegments, maxDepth, currentDepth + 1  );
			}
			
			float step = ( paramSecond - paramFirst ) / ( numSegments - 1.0f );
			minDistance = float.MaxValue;
			
			float optimalParam = 0.5f;
			
			for ( int i = 0; i < numSegments; i ++ )
			{
				float t = i * step + paramFirst;
				
				var point = PositionAt( t );
				
				float dist = ( point - position ).LengthSquared();
				
				if ( dist < minDistance )
				{
					optimalParam = t;
					minDistance = dist;
				}
			}
			
			return optimalParam;		
		}
	}


	public class CustomCurve3 : Curve3
	{
		private Func< float, Vector3 > _customFunction;
		
		public CustomCurve3( Func< float, Vector3 > customFunction)
		{
			_customFunction = customFunction;
		}
	
		public override Vector3 PositionAt( float t )
		{
			return _customFunction.Invoke( t );
		}
	}
}
