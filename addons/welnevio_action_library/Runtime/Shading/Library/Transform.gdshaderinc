#ifndef WELNEVIO_TRANSFORM
#define WELNEVIO_TRANSFORM

vec3 localToWorld( vec3 position, mat4 modelMatrix )
{
  return ( modelMatrix * vec4( position, 1.0 ) ).xyz;
}

vec3 worldToLocal( vec3 position, mat4 modelMatrix )
{
  return ( inverse( modelMatrix ) * vec4( position, 1.0 ) ).xyz;
}

vec3 localToView( vec3 position, mat4 modelViewMatrix )
{
  return ( modelViewMatrix * vec4( position, 1.0 ) ).xyz;
}

vec3 worldToView( vec3 position, mat4 viewMatrix )
{
  return ( viewMatrix * vec4( position, 1.0 ) ).xyz;
}

vec3 viewToWorld( vec3 position, mat4 invViewMatrix )
{
  return ( invViewMatrix * vec4( position, 1.0 ) ).xyz;
}

// Normalized device coordinates.
vec3 viewToClip( vec3 position, mat4 projectionMatrix )
{
  vec4 clip = projectionMatrix * vec4( position, 1.0 );
  return clip.xyz / clip.w;
}

vec3 clipToView( vec3 position, mat4 invProjectionMatrix )
{
  vec4 view = invProjectionMatrix * vec4( position, 1.0 );
  return view.xyz / view.w;
}

// Screen coordinates from 0 to 1.
vec2 viewToScreen( vec3 position, mat4 projectionMatrix )
{
  return viewToClip( position, projectionMatrix ).xy * 0.5 + 0.5;
}

vec2 worldToScreen( vec3 position, mat4 viewMatrix, mat4 projectionMatrix )
{
  return viewToScreen( worldToView( position, viewMatrix ), projectionMatrix );
}

// Unit world direction of a local direction.
vec3 localToWorldDirection( vec3 direction, mat4 modelMatrix )
{
  return normalize( mat3( modelMatrix ) * direction );
}

// Keeps the length in world units, so a world offset moves a vertex that far whatever the scale.
vec3 worldToLocalDirection( vec3 direction, mat4 modelMatrix )
{
  return inverse( mat3( modelMatrix ) ) * direction;
}

// Rotation in Godot's default order YXZ.
vec3 rotateEulerDegrees( vec3 position, vec3 degrees )
{
  vec3 r = radians( degrees );
  vec3 s = sin( r );
  vec3 c = cos( r );

  mat3 rx = mat3( vec3( 1.0, 0.0, 0.0 ), vec3( 0.0, c.x, s.x ), vec3( 0.0, -s.x, c.x ) );
  mat3 ry = mat3( vec3( c.y, 0.0, -s.y ), vec3( 0.0, 1.0, 0.0 ), vec3( s.y, 0.0, c.y ) );
  mat3 rz = mat3( vec3( c.z, s.z, 0.0 ), vec3( -s.z, c.z, 0.0 ), vec3( 0.0, 0.0, 1.0 ) );

  return ry * rx * rz * position;
}

#endif
