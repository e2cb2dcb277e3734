#ifndef WELNEVIO_WIND
#define WELNEVIO_WIND

#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Transform.gdshaderinc"
#include "res://addons/welnevio_action_library/Runtime/Shading/Library/Math.gdshaderinc"

// World size of the global wind noise texture and the speed at which it moves fastest; the wind
// manager scrolls rj_GlobalWindPosition in units of this size.
const float GLOBAL_WIND_TEXTURE_SIZE = 2048.0;
const float GLOBAL_WIND_MAX_SPEED_KMH = 100.0;

// 0 below start, 1 above end; weightCurve 0.5 is linear, lower bends near the ground, higher near the top.
float windHeightWeight( float y, float start, float end, float weightCurve )
{
  float h = clamp01( ( y - start ) / max( end - start, 0.0001 ) );
  return pow( h, mix( 0.25, 4.0, weightCurve * weightCurve ) );
}

void applyWindOffset( mat4 modelMatrix, inout vec3 vertex, inout vec3 normal, inout float ao, vec3 worldOffset, float windAmount, float occlusionAmount, float heightCompensation, float normalBending )
{
  vec3 worldVertex = localToWorld( vertex, modelMatrix ) + worldOffset;
  // Bending sways the top down a little, so it does not seem to grow.
  worldVertex.y -= length( worldOffset ) * heightCompensation;
  vertex = worldToLocal( worldVertex, modelMatrix );

  normal = normalize( normal + worldToLocalDirection( worldOffset, modelMatrix ) * normalBending );
  ao = 1.0 - clamp01( windAmount ) * occlusionAmount;
}

// Wind of one material: noise scrolled over the world by time and speed gives angle and strength.
void applyWind( float time, mat4 modelMatrix, inout vec3 vertex, inout vec3 normal, inout float ao, float occlusionAmount,
                float strength, vec2 speed, float scale, sampler2D noise, vec2 noiseAngleOffset, vec2 noiseStrengthOffset,
                float start, float end, float weightCurve, float heightCompensation, float normalBending )
{
  vec3 worldVertex = localToWorld( vertex, modelMatrix );
  vec2 uv = worldVertex.xz * scale + time * speed;

  float angle = textureLod( noise, uv + noiseAngleOffset, 0.0 ).r * TAU;
  float amount = textureLod( noise, uv + noiseStrengthOffset, 0.0 ).r;
  float weight = windHeightWeight( vertex.y, start, end, weightCurve );

  vec3 offset = vec3( cos( angle ), 0.0, sin( angle ) ) * amount * strength * weight;

  applyWindOffset( modelMatrix, vertex, normal, ao, offset, amount * weight, occlusionAmount, heightCompensation, normalBending );
}

// Project-wide wind: the shared noise texture at the scrolled position, blowing in the shared
// direction, as strong as the shared speed (km/h) allows.
void applyGlobalWind( mat4 modelMatrix, inout vec3 vertex, inout vec3 normal, inout float ao, float occlusionAmount,
                      sampler2D noise, vec2 position, vec2 direction, float speed,
                      float maxStrength, float maxRotation, float strengthCurve,
                      float start, float end, float weightCurve, float heightCompensation, float normalBending )
{
  vec3 worldVertex = localToWorld( vertex, modelMatrix );
  vec2 uv = worldVertex.xz / GLOBAL_WIND_TEXTURE_SIZE + position;

  float amount = textureLod( noise, uv, 0.0 ).r;
  float speed01 = clamp01( speed / GLOBAL_WIND_MAX_SPEED_KMH );
  float strength = maxStrength * pow( speed01, mix( 0.25, 4.0, strengthCurve * strengthCurve ) );
  float weight = windHeightWeight( vertex.y, start, end, weightCurve );

  // The noise turns the direction by up to maxRotation (radians) either way.
  float rotation = ( textureLod( noise, uv.yx, 0.0 ).r * 2.0 - 1.0 ) * maxRotation;
  vec2 windDirection = length( direction ) > 0.0001 ? normalize( direction ) : vec2( 0.0 );
  windDirection = vec2( windDirection.x * cos( rotation ) - windDirection.y * sin( rotation ),
                        windDirection.x * sin( rotation ) + windDirection.y * cos( rotation ) );

  vec3 offset = vec3( windDirection.x, 0.0, windDirection.y ) * amount * strength * weight;

  applyWindOffset( modelMatrix, vertex, normal, ao, offset, amount * weight, occlusionAmount, heightCompensation, normalBending );
}

#endif
