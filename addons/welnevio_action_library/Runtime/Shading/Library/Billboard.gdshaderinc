#ifndef WELNEVIO_BILLBOARD
#define WELNEVIO_BILLBOARD

#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Transform.gdshaderinc"
#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Math.gdshaderinc"

// Bends the upper part of a camera-facing billboard (between minY and maxY) away from the camera
// the more the camera looks down on it, and along direction (e.g. the wind). The outer corners of
// the billboard bend edgeScale times as far as its centre. The bend never exceeds maxAmount.
void applyBillboardBendingWithDirection( inout vec3 vertex, vec3 cameraDirectionWorld, vec3 cameraPositionWorld,
                                         mat4 modelMatrix, mat4 viewMatrix, mat4 projectionMatrix, mat4 invViewMatrix,
                                         float amount, float maxAmount, float edgeScale, float minY, float maxY,
                                         vec3 direction )
{
  float weight = clamp01( normalizeToRange( vertex.y, minY, maxY ) );
  vec3 worldVertex = localToWorld( vertex, modelMatrix );

  float lookingDown = clamp01( dot( normalize( cameraDirectionWorld ), vec3( 0.0, -1.0, 0.0 ) ) );

  vec3 away = worldVertex - cameraPositionWorld;
  away.y = 0.0;
  away = length( away ) > 0.0001 ? normalize( away ) : vec3( 0.0 );

  vec3 cameraRight = normalize( ( invViewMatrix * vec4( 1.0, 0.0, 0.0, 0.0 ) ).xyz );
  float edge = clamp01( abs( dot( worldVertex - modelMatrix[ 3 ].xyz, cameraRight ) ) );

  vec3 bendDirection = away * lookingDown + direction;
  float bending = min( amount * length( bendDirection ), maxAmount ) * weight * mix( 1.0, edgeScale, edge );

  bendDirection = length( bendDirection ) > 0.0001 ? normalize( bendDirection ) : vec3( 0.0 );

  vertex = worldToLocal( worldVertex + bendDirection * bending, modelMatrix );
}

#endif
