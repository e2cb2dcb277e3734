/*
 * Samples a 2D parametric curve. Subclasses define it only through SampleAt, and every other query
 * is built from repeated calls to that one method: evenly spaced sample lists and paths,
 * finite-difference gradients, polyline length estimates, sample counts for a target spacing, and
 * a coarse-to-fine nearest-point search. CustomCurve2 supplies SampleAt from a delegate.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio
{
	public abstract class Curve2
	{
		/// <summary>
		/// Half-width of the finite-difference window that GradientAt uses by default, 0.001 in
		/// parameter units.
		/// </summary>
		private float _gradientSamplingRange = Mathf.Pow( 10, -3 ); 
		
		public abstract Vector2 SampleAt( float t );

		public virtual void SampleMultiple( int numSamples, List< Vector2 > output )
		{
			SampleMultiple( new Range( 0, 1 ), numSamples, output );
		}
		
		/// <summary>
		/// Samples are spaced length/(numSamples-1) apart so both ends of the range are hit; 5
		/// samples over 0..1 give t = 0, 0.25, 0.5, 0.75, 1. Results are appended, so output keeps
		/// whatever it already held.
		/// </summary>
		public virtual void SampleMultiple( Range range, int numSamples, List< Vector2 > output )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;

			float stepSize = rangeLength / divisions;

			for ( int i = 0; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				output.Add( SampleAt( t ) );
			}
		}

		public virtual Path2 SamplePath( int numSamples )
		{
			return SamplePath( new Range( 0, 1), numSamples );
		}
		
		/// <summary>
		/// Uses the same spacing as SampleMultiple, but collects the samples into a new list that
		/// is handed to the returned Path2.
		/// </summary>
		public virtual Path2 SamplePath( Range range, int numSamples )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			var output = new List< Vector2 >();
			
			for ( int i = 0; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				var value = SampleAt( t );
				output.Add( new Vector2( value.X, value.Y ) );
			}
			
			return new Path2( output );
		}		
		
		public virtual Vector2 GradientAt( float t )
		{
			return GradientAt( t, _gradientSamplingRange );
		}
		
		/// <summary>
		/// Central difference not divided by the spacing: the result is about 2*samplingRange times
		/// the derivative, so its direction is meaningful but its length scales with samplingRange.
		/// </summary>
		public virtual Vector2 GradientAt( float t, float samplingRange )
		{
			return SampleAt( t + samplingRange ) - SampleAt( t - samplingRange );
		}
	
		public virtual float ComputeLength( int numSamples )
		{
			return ComputeSubLength( Range.Of_01, numSamples );
		}
		
		/// <summary>
		/// Sums chord lengths between numSamples evenly spaced samples; on a curved span this falls
		/// short of the true arc length and approaches it as numSamples grows.
		/// </summary>
		public virtual float ComputeSubLength( Range range, int numSamples )
		{
			float divisions = numSamples - 1;
			float rangeLength = range.length;
		
			float stepSize = rangeLength / divisions;
			
			Vector2 lastPosition = SampleAt( range.min );
					
			float distance = 0;
			
			for ( int i = 1; i < numSamples; i ++ )
			{
				float t = range.min + i * stepSize;
				
				Vector2 position = SampleAt( t );
				
				distance += ( position - lastPosition ).Length();
				
				lastPosition = position;
			}
			
			return distance;
		}
		
		/// <summary>
		/// minSamples is raised to at least 2, and the length estimate uses 4*minSamples samples
		/// unless a positive count is given. A span of length 10 with minimumDistance 3 gives
		/// ceil(3.33) = 4, which is then raised to minSamples if smaller.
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
	
		public Vector2 GetClosestPositionTo(
				Vector2 position,
				int numSegments = 20,
				int depth = 0
			)
		{
			var t = GetClosestParameterTo( position, numSegments, depth );
			
			return SampleAt( t );
		}
		
		public float GetClosestParameterTo(
				Vector2 point,
				int numSegments = 20,
				int depth = 3
			)
		{
			return GetClosestParameterTo( 0, 1, point, numSegments, depth, 0 );
		}
		
		public float GetDistanceTo( Vector2 point, int numSegments = 20, int depth = 3 )
		{
			return ( GetClosestPositionTo( point, numSegments, depth ) - point ).Length();
		}
		
		/// <summary>
		/// Samples numSegments points over tStart..tEnd, keeps the chord nearest the point and
		/// recurses into that chord's interval until currentDepth equals maxDepth. With 20 segments
		/// and depth 3 the interval shrinks 1, 1/19, 1/361, 1/6859, and the final pass tests 20
		/// samples inside a chord 1/130321 wide.
		/// </summary>
		protected float GetClosestParameterTo(
				
				float tStart, float tEnd,
				Vector2 position,
				int numSegments, int maxDepth, int currentDepth = 0
									
			)
		{
		 	float numSegmentF = ( tEnd - tStart ) / ( numSegments - 1.0f );
						
			float minDistance = float.MaxValue;
			
			float paramFirst = 0;
			float paramSecond = 1;
		

			Vector2 lastPoint = SampleAt( tStart );

			Line2 line = new Line2();

			var lastParam = tStart;
			
			for ( int i = 1; i < numSegments; i ++ )
			{
				var tCurrent = numSegmentF * i + tStart;
				
				Vector2 currentPoint = SampleAt( tCurrent );
				
				line.Set( lastPoint, currentPoint );
				
				var closestPoint = line.ClosestPointToPoint( position );
				
				// Squared distances keep the same ordering as distances and skip the square root.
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
			
			// The last level compares curve samples directly, so the returned parameter is one of
			// these sampled values.
			float step = ( paramSecond - paramFirst ) / ( numSegments - 1.0f );
			minDistance = float.MaxValue;
			
			float optimalParam = 0.5f;
			
			for ( int i = 0; i < numSegments; i ++ )
			{
				float t = i * step + paramFirst;
				
				var point = SampleAt( t );
				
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


	public class CustomCurve2 : Curve2
	{
		private Func< float, Vector2 > _customFunction;
		
		public CustomCurve2( Func< float, Vector2 > customFunction)
		{
			_customFunction = customFunction;
		}
	
		public override Vector2 SampleAt( float t )
		{
			return _customFunction.Invoke( t );
		}
	}
}
