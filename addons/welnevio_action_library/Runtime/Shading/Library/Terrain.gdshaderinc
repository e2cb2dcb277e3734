#ifndef WELNEVIO_TERRAIN
#define WELNEVIO_TERRAIN

#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Transform.gdshaderinc"

// Lifts the vertex by the height map, which covers sizeXZ around centerXZ in world space.
void addTerrainOffset( mat4 modelMatrix, inout vec3 vertex, sampler2D heightMap, vec2 centerXZ, vec2 sizeXZ, float minHeight, float maxHeight )
{
  vec3 worldVertex = localToWorld( vertex, modelMatrix );
  vec2 uv = ( worldVertex.xz - centerXZ ) / sizeXZ + 0.5;
  worldVertex.y += mix( minHeight, maxHeight, textureLod( heightMap, uv, 0.0 ).r );
  vertex = worldToLocal( worldVertex, modelMatrix );
}

#endif
