#ifndef WELNEVIO_CAMERAS
#define WELNEVIO_CAMERAS

// 0 at fadeOutDistance from the camera, 1 at fadeInDistance, smooth between. Works both ways:
// out < in fades near the camera, out > in fades in the distance.
float cameraDistanceFade( vec3 viewPosition, float fadeOutDistance, float fadeInDistance )
{
  float distanceToCamera = length( viewPosition );
  float range = fadeInDistance - fadeOutDistance;

  if ( abs( range ) < 0.00001 )
  {
    return distanceToCamera >= fadeInDistance ? 1.0 : 0.0;
  }

  float t = clamp( ( distanceToCamera - fadeOutDistance ) / range, 0.0, 1.0 );
  return t * t * ( 3.0 - 2.0 * t );
}

#endif
