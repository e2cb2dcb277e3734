#ifndef WELNEVIO_LIGHT
#define WELNEVIO_LIGHT

#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Math.gdshaderinc"

// Fresnel term of a view-space normal: 0 facing the camera, 1 at grazing angles.
float fresnelNormalizedFromView( vec3 viewNormal, float power )
{
  return pow( 1.0 - clamp01( dot( normalize( viewNormal ), vec3( 0.0, 0.0, 1.0 ) ) ), power );
}

float fresnelNormalizedFromViewAdvanced( vec3 viewNormal, float zOffset, float power, float postScale, float postOffset )
{
  float facing = clamp01( dot( normalize( viewNormal ), vec3( 0.0, 0.0, 1.0 ) ) + zOffset );
  return pow( 1.0 - facing, power ) * postScale + postOffset;
}

#endif
