/*
 * Represents one point-cloud sample and derives new samples from existing ones: Lerp blends two
 * and AsAverage averages a list. Each re-normalizes the blended normal and blends color as a
 * ColorX Vector4.
 */
using Godot;
using System.Collections.Generic;
using Welnevio;


namespace Welnevio.PointClouds
{
    public class Point
    {
        public Vector3 position;
        public Color color;
        public Vector3 normal;
        public Vector2 uv;

        public Point Lerp( Point point, float amount )
        {
            // The normal is normalized after blending because a linear mix of two unit vectors can
            // be shorter than unit length.
            return new Point()
            {
                position = position.Lerp( point.position , amount ),
                normal   = normal  .Lerp( point.normal   , amount ).Normalized(),
                uv       = uv      .Lerp( point.uv       , amount ),
                color    = ColorX.ToColor( ColorX.ToVector4( color ).Lerp( ColorX.ToVector4( point.color ) , amount ) )
            };
        }

        public static Point AsAverage( List<Point> points )
        {
            Point avgPoint      = new Point();
            Vector4 avgColorVec = new Vector4();

            for(int i=0; i< points.Count; i++ )
            {
                // This is a running mean: each step moves the average 1/(i+1) of the way toward
                // the new value without keeping a sum. For example, 2, 4 and 6 give 2, then 3,
                // then 4.
                float amount = 1.0f / ( i + 1 );

                avgPoint.position += amount * ( points[ i ].position - avgPoint.position );
                avgPoint.normal   += amount * ( points[ i ].normal   - avgPoint.normal   );
                avgPoint.uv       += amount * ( points[ i ].uv       - avgPoint.uv       );
                avgColorVec       += amount * ( ColorX.ToVector4( points[ i ].color ) - avgColorVec       );
            }

            avgPoint.normal = avgPoint.normal.Normalized();
            avgPoint.color = ColorX.ToColor( avgColorVec );

            return avgPoint; 
        }
    }
}
