/*
 * Holds one absolute drawing step from the path extractor and can flatten it into points or
 * describe it for logs. AddPoints appends points for the step to the caller's list. Lines, curves
 * and arcs leave out their start point, which the previous step's last point already supplies; a
 * move adds only its own point. Arcs are first turned into center form by SVGArc, and Bézier
 * curves are sampled through a CustomCurve2 whose length sets the point count.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
    public class SVGPathInstruction
	{
		public SVGPathCommand sourceCommand;
		public int sourceCommandIndex;
		public SVGPathInstructionType type;		
		public Vector2 startPoint = Vector2.Zero;
		public Vector2 controlPoint1 = Vector2.Zero;
		public Vector2 controlPoint2 = Vector2.Zero;
		public Vector2 endPoint = Vector2.Zero;
		public Vector2 radius = Vector2.Zero;
		public float angle;
		public bool largeArcFlag;
		public bool sweepFlag;

        public override string ToString()
        {
            return GetInfo();
        }

		/// <summary>
		/// resolution is the distance covered by each point, so a larger value gives fewer points;
		/// maxPoints caps the count.
		/// </summary>
		public void AddPoints( List<Vector2> pathPoints, float resolution = 1, int maxPoints = 1000 )
		{
			if( SVGPathInstructionType.MoveTo == type )
			{
				pathPoints.Add( startPoint );
				return;
			}

			if( SVGPathInstructionType.LineTo == type || SVGPathInstructionType.Close == type )
			{
				pathPoints.Add( endPoint );
				return;
			}

			if( SVGPathInstructionType.ArcTo == type )
			{
				Vector2 center;
				Vector2 radii;
				Vector2 endParameters;

				SVGArc.EndpointToCenterArc
				(
					startPoint, endPoint, radius,
					angle, largeArcFlag, sweepFlag,
					out center, out radii, out endParameters
				);

				// The point count comes from the longer radius divided by resolution, clamped to
				// 1..maxPoints. With radius 50 and resolution 2 this gives 25, so the loop adds
				// points for i = 1..23, and then the exact end point is added, 24 points in all.
				var longestRadius = Math.Max( radii.X, radii.Y );
				var segments = longestRadius / resolution;

				segments = Mathf.Clamp( segments, 1, maxPoints );

				RJLog.Log( "Arc Resolution", segments );

				for( var i = 1; i < segments - 1; i ++ )
				{   
					// Each inner point's angle is the start angle endParameters.X plus the
					// fraction i/(segments−1) of the sweep endParameters.Y.
					var endAngle = endParameters.Y * ( i / ( segments - 1 ) );
					var point = SVGArc.GetPointOnCenterArc( radii, angle, endParameters.X + endAngle ) + center;

					pathPoints.Add( point );
				}

				pathPoints.Add( endPoint );

				return;
			}

			if
			(
				SVGPathInstructionType.QuadraticBezierTo == type ||
				SVGPathInstructionType.CubicBezierTo == type
			)
			{
				var isQuadratic = SVGPathInstructionType.QuadraticBezierTo == type;

				CustomCurve2 curve = isQuadratic ?
					
					new CustomCurve2( t => QuadraticBezier.Compute( t, startPoint, controlPoint1, endPoint ) ):
					new CustomCurve2( t => CubicBezier.Compute( t, startPoint, controlPoint1, controlPoint2, endPoint ) );

				// The sampled curve length divided by resolution, rounded and clamped, gives the
				// point count. For length 30 and resolution 3 that is 10 points: t = 1/9 to 8/9
				// inside the loop, then t = 1. A count of 1 or 2 adds only the end.
				var targetLength = curve.ComputeLength( isQuadratic ? 4 : 6 ) / resolution;

				var points_count = Mathf.Clamp( Mathf.RoundToInt( targetLength ), 1, maxPoints);

				for( var p = 1; p < points_count - 1; p++ )
				{
					var t = p /(float)( points_count - 1 );
					pathPoints.Add( curve.SampleAt( t ));

				}

				pathPoints.Add( curve.SampleAt( 1 ));

			}
		}

        /// <summary>
        /// Builds a log string from the type followed by the fields that type uses. Close and any
        /// other type fall through to the last return, which holds only the type.
        /// </summary>
        public string GetInfo()
        {
            List<object> info = new List<object>();
			info.Add( type );

			if( SVGPathInstructionType.MoveTo == type )
			{
				info.Add( endPoint ); return RJLog.GetLogString( info.ToArray() ); 
			}
			
			if( SVGPathInstructionType.LineTo == type )
			{
				info.Add( startPoint );
				info.Add( endPoint );
				return RJLog.GetLogString( info.ToArray() ); 
			}

			if( SVGPathInstructionType.QuadraticBezierTo == type )
			{
				info.Add( startPoint );
				info.Add( controlPoint1 );				
				info.Add( endPoint );
				return RJLog.GetLogString( info.ToArray() ); 
			}

			if( SVGPathInstructionType.CubicBezierTo == type )
			{
				info.Add( startPoint );
				info.Add( controlPoint1 );
				info.Add( controlPoint2 );
				info.Add( endPoint );
				return RJLog.GetLogString( info.ToArray() ); 
			}

			if( SVGPathInstructionType.ArcTo == type )
			{
				info.Add( startPoint );
				info.Add( radius );
				info.Add( angle );
				info.Add( largeArcFlag );
				info.Add( sweepFlag );
				info.Add( endPoint );

				return RJLog.GetLogString( info.ToArray() ); 
			}

			return RJLog.GetLogString( info.ToArray() ); 
        }
    }
}
