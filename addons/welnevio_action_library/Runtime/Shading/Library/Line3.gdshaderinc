#ifndef WELNEVIO_LINE3
#define WELNEVIO_LINE3

struct Line3
{
  vec3 start;
  vec3 end;
};

// Distance from the point to the closest point of the segment.
float Line3_getDistance( Line3 line, vec3 point )
{
  vec3 direction = line.end - line.start;
  float lengthSquared = max( dot( direction, direction ), 0.0000001 );
  float t = clamp( dot( point - line.start, direction ) / lengthSquared, 0.0, 1.0 );
  return length( point - ( line.start + direction * t ) );
}

#endif
