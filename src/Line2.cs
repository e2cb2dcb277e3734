/*
 * Represents a 2D line segment by its end points and derives from them the implicit-line
 * coefficients, direction, angle and centre. It intersects segments by solving the two implicit
 * equations and then keeping only points within both segments' coordinate bounds. It also projects
 * points onto the segment, and can be moved or scaled in place.
 */
using Godot;
using System.Runtime.CompilerServices;

namespace Welnevio
{
	public class Line2
	{
		public Vector2 start = Vector2.Zero;
		public Vector2 end 	 = Vector2.Zero;

		public Line2( Vector2 start, Vector2 end  )
		{
			Set( start, end );
		}
		
		public void Set( Vector2 start, Vector2 end )
		{
			this.start = start;
			this.end = end;
		}

		public Line2() 
		{
		}
		
	    /// <summary>
	    /// A and B are the coefficients of the implicit form A·x + B·y = C through both end points;
	    /// C is evaluated at start.
	    /// </summary>
	    public float A 
	    { 
	    	get{ return end.Y - start.Y; } 
	    }	    
	    public float B 
	    { 
	    	get{ return start.X - end.X; } 
	    }
	    
	    public float C 
	    { 
	    	get{ return A * start.X + B * start.Y; } 
	    }
	    
	    public Vector2 direction 
	    { 
	    	get{ return  end - start; }  
	    }
	    
	    public Vector2 reverseDirection 
	    { 
	    	get{ return  start - end; }  
	    }	    
	    
	    /// <summary>
	    /// Direction angle in radians from Atan2, in the range -π to π.
	    /// </summary>
	    public float angle 
	    { 
	    	get
	    	{ 
	    		var dir = direction;
	    		
	    		return Mathf.Atan2( dir.Y, dir.X );  
	    	}
	    }
	    
	    public float reverseAngle 
	    { 
	    	get
	    	{ 
	    		var dir = reverseDirection;
	    		
	    		return Mathf.Atan2( dir.Y, dir.X );  
	    	}
	    }
	    
	    public Vector2 center 
	    {
	    	get
	    	{
	    		return ( start + end ) / 2;
	    	}
	    }
	    
	    /// <summary>
	    /// Solves both implicit equations with Cramer's rule; a determinant below 1e-6 in magnitude
	    /// means the lines are treated as parallel and null is returned. (0,0)-(2,2) against
	    /// (0,2)-(2,0) gives det -8 and the point (1,1).
	    /// </summary>
	    public Vector2? InfiniteIntersectionOf( Line2 line2 )
	    {
		    var A1 = A;
		    var B1 = B;
		    var A2 = line2.A;
		    var B2 = line2.B;

		    var det = A1 * B2 - A2 * B1;
		    
		    if ( Mathf.Abs( det ) < 0.000001f )
		    {
		    	return null;
		    }
		    
		    var invDet = 1.0f / det;
		    
		    var C1 = A1 * start.X + B1 * start.Y;
		    var C2 = A2 * line2.start.X + B2 * line2.start.Y;
		   
		    var x = (B2 * C1 - B1*C2) *invDet;
		    var y = (A1 * C2 - A2*C1) *invDet;
		    
		    return new Vector2( x , y );
	    }	    
	    
	    /// <summary>
	    /// The infinite-line intersection counts only when it lies inside both segments' coordinate
	    /// bounds, with end points included.
	    /// </summary>
	    public Vector2? IntersectionOf( Line2 other )
	    {
		    var intersection = InfiniteIntersectionOf( other );
		    
		    if ( intersection == null )
		    {
		    	return null;
		    }
		    
		    Vector2 vec = (Vector2)intersection;
		    
		    if ( false == IsValueInRange( vec.X, start.X, end.X) )
		    {
		    	return null;
		    }
		    
		    if ( false == IsValueInRange( vec.Y, start.Y, end.Y) )
		    {
		    	return null;
		    }

		    if ( false == IsValueInRange( vec.X, other.start.X, other.end.X) )
		    {
		    	return null;
		    }
		    
		    if ( false == IsValueInRange( vec.Y, other.start.Y, other.end.Y) )
		    {
		    	return null;
		    }
		    
		    return vec;
	    }
	    
	    public bool IntersectsWith( Line2 other )
	    {
		    var intersection = IntersectionOf( other );
		    
		    return intersection != null;
	    }	    
	    
	    private bool IsValueInRange( float value, float start, float end  )
	    {
		  	var min = Mathf.Min( start, end );
		   	var max = Mathf.Max( start, end );
		    
		   	return min <= value && value <= max;
	    }
	    
	    public Vector2 GetPointAtParameter( float t )
	    {
	    	return start + direction * t;
	    }
		
		/// <summary>
		/// Clamping the projection parameter to 0..1 keeps the result on the segment, so points
		/// beyond an end snap to that end.
		/// </summary>
		public Vector2 ClosestPointToPoint( Vector2 point)
		{
			var t = MathX.Clamp01( ClostestParameterToPoint( point ) );
			return GetPointAtParameter( t );
		}
		
		/// <summary>
		/// Projection t = dot(end-start, point-start) / |end-start|²; 0 is start and 1 is end, and
		/// a zero-length segment returns 0.
		/// </summary>
		public float ClostestParameterToPoint( Vector2 point )
		{
			var startToPoint =  point - start;
			var startToEnd = end - start;
			
		    float lengthSquared = Math2D.Dot( startToEnd, startToEnd );
		    
		    float firstOverSecond = Math2D.Dot( startToEnd, startToPoint );
		    
		    if ( lengthSquared == 0 ) 
		    {
		        return 0;
		    }
		    
		    return firstOverSecond / lengthSquared;
		}
		
		public float DistanceToPoint( Vector2 point )
		{
			return ( point - ClosestPointToPoint( point ) ).Length();
		}	    
			public Vector2 GetAt( float t )
			{
				return ( direction * t ) +  start;
			}
			
			/// <summary>
			/// Keeps the centre fixed and scales the half-length: (0,0)-(2,0) scaled by 2 becomes
			/// (-1,0)-(3,0). A negative scale swaps the ends.
			/// </summary>
			public void ScaleFromCenter( float scale )
			{
				var ctr = GetAt( 0.5f );
				
				var toStart = direction * 0.5f;

				start = ctr - toStart * scale;
				end = ctr + toStart * scale;
			}
			
			public void Translate( Vector2 translation )
			{
				start += translation;
				end += translation;
			}
	}
}
