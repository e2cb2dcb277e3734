// Places one foliage instance per particle on a width x height grid of cells around the camera.
// Variance textures (sampled at the cell's world XZ) offset, rotate and scale each instance; the
// height map and coverage/colour maps cover mapSize around mapCenter. Instances
// beyond the visibility range (hideMax) and where the coverage is low are switched off; towards
// the end of the range and where the occupancy noise is low they are sunk (and shrunk) instead.
shader_type particles;
render_mode disable_velocity, disable_force;

uniform vec3 cameraPosition;
uniform float yaw;
uniform float cellSize = 1.0;
uniform int width = 64;
uniform int height = 64;

group_uniforms Position;
uniform sampler2D positionVariance : hint_default_black, filter_linear, repeat_enable;
uniform vec3 maxPositionOffset = vec3( 0.5, 0.0, 0.5 );
uniform vec3 positionOffset = vec3( 0.0 );
uniform vec2 positionUvScale = vec2( 0.01 );
uniform vec2 positionUvOffset = vec2( 0.0 );
uniform float heightOffset = 0.0;
uniform sampler2D heightMap : hint_default_black, filter_linear, repeat_disable;
uniform float minHeight = 0.0;
uniform float maxHeight = 0.0;

group_uniforms Rotation;
uniform sampler2D rotationVariance : hint_default_black, filter_linear, repeat_enable;
uniform vec3 minRotation = vec3( 0.0 );
uniform vec3 maxRotation = vec3( 0.0, 360.0, 0.0 );
uniform vec2 rotationUvScale = vec2( 0.01 );
uniform vec2 rotationUvOffset = vec2( 0.0 );

group_uniforms Scale;
uniform sampler2D scaleVariance : hint_default_white, filter_linear, repeat_enable;
uniform float scaleVarianceContrastScale = 1.0;
uniform float scaleVarianceContrastCenter = 0.5;
uniform vec3 minScale = vec3( 1.0 );
uniform vec3 maxScale = vec3( 1.0 );
uniform float uniScaleMin = 1.0;
uniform float uniScaleMax = 1.0;
uniform vec2 uniScaleUvOffset = vec2( 0.5 );
uniform vec2 scaleUvScale = vec2( 0.01 );
uniform vec2 scaleUvOffset = vec2( 0.0 );

group_uniforms Occupancy;
uniform float occupancyAmount = 1.0;
uniform float occupancyPower = 1.0;
uniform float occupancyTreshold = 0.0;
uniform float occupancyHideOffset = 0.0;
uniform float occupancyHideScale = 0.0;
uniform sampler2D occupancyVariance : hint_default_white, filter_linear, repeat_enable;
uniform vec2 occupancyUvScale = vec2( 0.01 );
uniform vec2 occupancyUvOffset = vec2( 0.0 );

group_uniforms Discard;
uniform float hideStart = 0.5;
uniform float hideMax = 1.0;
uniform float hideOffset = 0.0;
uniform float discardTreshold = 0.5;
uniform float discardOffset = 0.0;
uniform sampler2D coverageMap : hint_default_white, filter_linear, repeat_disable;
uniform sampler2D colorMap : source_color, hint_default_white, filter_linear, repeat_disable;

group_uniforms Map;
uniform vec2 mapSize = vec2( 1024.0 );
uniform vec2 mapCenter = vec2( 0.0 );
group_uniforms;

// Particle stages have no derivatives, so textures are read at the top mip level. A macro, not a
// function: Godot refuses one sampler parameter fed samplers of differing filter, repeat or hints.
#define sampleAt( map, uv ) textureLod( map, uv, 0.0 )

mat3 foliageEulerDegrees( vec3 degrees )
{
  vec3 r = radians( degrees );
  vec3 s = sin( r );
  vec3 c = cos( r );

  mat3 rx = mat3( vec3( 1.0, 0.0, 0.0 ), vec3( 0.0, c.x, s.x ), vec3( 0.0, -s.x, c.x ) );
  mat3 ry = mat3( vec3( c.y, 0.0, -s.y ), vec3( 0.0, 1.0, 0.0 ), vec3( s.y, 0.0, c.y ) );
  mat3 rz = mat3( vec3( c.z, s.z, 0.0 ), vec3( -s.z, c.z, 0.0 ), vec3( 0.0, 0.0, 1.0 ) );

  return ry * rx * rz;
}

void process()
{
  int cellX = int( INDEX ) % width;
  int cellZ = int( INDEX ) / width;

  // The grid moves with the camera in whole cells, so instances stay put while it moves.
  vec2 origin = floor( cameraPosition.xz / cellSize ) * cellSize;
  vec2 cell = origin + ( vec2( float( cellX ), float( cellZ ) ) - vec2( float( width ), float( height ) ) * 0.5 ) * cellSize;

  vec3 positionNoise = sampleAt( positionVariance, cell * positionUvScale + positionUvOffset ).rgb * 2.0 - 1.0;
  vec3 position = vec3( cell.x, 0.0, cell.y ) + positionNoise * maxPositionOffset + positionOffset;

  vec2 mapUV = ( position.xz - mapCenter ) / mapSize + 0.5;
  position.y += mix( minHeight, maxHeight, sampleAt( heightMap, mapUV ).r ) + heightOffset;

  vec3 rotationNoise = sampleAt( rotationVariance, position.xz * rotationUvScale + rotationUvOffset ).rgb;
  // Turned by the camera's yaw, so without rotation variance the instances face the camera.
  mat3 rotation = foliageEulerDegrees( mix( minRotation, maxRotation, rotationNoise ) + vec3( 0.0, degrees( yaw ), 0.0 ) );

  vec2 scaleUV = position.xz * scaleUvScale + scaleUvOffset;
  vec3 scaleNoise = sampleAt( scaleVariance, scaleUV ).rgb;
  scaleNoise = clamp( ( scaleNoise - scaleVarianceContrastCenter ) * scaleVarianceContrastScale + scaleVarianceContrastCenter, 0.0, 1.0 );
  float uniformScale = mix( uniScaleMin, uniScaleMax, sampleAt( scaleVariance, scaleUV + uniScaleUvOffset ).r );
  vec3 scale = mix( minScale, maxScale, scaleNoise ) * uniformScale;

  float occupancy = pow( clamp( sampleAt( occupancyVariance, position.xz * occupancyUvScale + occupancyUvOffset ).r * occupancyAmount, 0.0, 1.0 ), occupancyPower );

  if ( occupancy < occupancyTreshold )
  {
    scale *= occupancyHideScale;
    position.y += occupancyHideOffset;
  }

  // Over the last stretch of the visibility range (hideStart to hideMax from the camera) instances
  // sink by hideOffset; beyond it they are off.
  float cameraDistance = length( position.xz - cameraPosition.xz );
  float hidden = clamp( ( cameraDistance - hideStart ) / max( hideMax - hideStart, 0.0001 ), 0.0, 1.0 );
  position.y += hideOffset * hidden;

  float coverage = sampleAt( coverageMap, mapUV ).r + discardOffset;

  ACTIVE = cameraDistance <= hideMax && coverage >= discardTreshold;

  COLOR = sampleAt( colorMap, mapUV );
  TRANSFORM = mat4( vec4( rotation[ 0 ] * scale.x, 0.0 ), vec4( rotation[ 1 ] * scale.y, 0.0 ), vec4( rotation[ 2 ] * scale.z, 0.0 ), vec4( position, 1.0 ) );
}
