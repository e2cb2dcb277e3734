#ifndef WELNEVIO_SDF
#define WELNEVIO_SDF

// Signed distance to a cone from a (radius r1) to b (radius r2) with rounded ends.
float sdRoundCone( vec3 p, vec3 a, vec3 b, float r1, float r2 )
{
  vec3 ba = b - a;
  float l2 = dot( ba, ba );
  float rr = r1 - r2;
  float a2 = l2 - rr * rr;
  float il2 = 1.0 / l2;

  vec3 pa = p - a;
  float y = dot( pa, ba );
  float z = y - l2;
  vec3 xv = pa * l2 - ba * y;
  float x2 = dot( xv, xv );
  float y2 = y * y * l2;
  float z2 = z * z * l2;

  float k = sign( rr ) * rr * rr * x2;

  if ( sign( z ) * a2 * z2 > k )
  {
    return sqrt( x2 + z2 ) * il2 - r2;
  }

  if ( sign( y ) * a2 * y2 < k )
  {
    return sqrt( x2 + y2 ) * il2 - r1;
  }

  return ( sqrt( x2 * a2 * il2 ) + y * rr ) * il2 - r1;
}

#endif
