// A band that scans over the object along its local y axis: offset moves the band (0 puts it
// below a unit-sized object, 3 above), range is its height and scanTexture the gradient across it.
// Both wobble over time, and a noise distorts the band's edge.
shader_type spatial;
render_mode unshaded, cull_back, depth_draw_never, blend_mix, shadows_disabled;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float grow = 0.0;
uniform float range = 0.5;
uniform float offset = 0.0;
uniform float rangeWobble = 0.0;
uniform float rangeWobbleDuration = 1.0;
uniform float offsetWobble = 0.0;
uniform float offsetWobbleDuration = 1.0;
uniform float noiseScale = 1.0;
uniform vec3 noiseOffset = vec3( 0.0 );
uniform float noiseAmount = 0.0;
uniform float rgbScale = 1.0;
uniform float alphaScale = 1.0;
uniform sampler2D texture_albedo : source_color, hint_default_white, filter_linear_mipmap, repeat_enable;
uniform sampler2D scanTexture : source_color, hint_default_white, filter_linear, repeat_disable;

varying vec3 localPosition;

float scanHash( vec3 p )
{
  return fract( sin( dot( p, vec3( 12.9898, 78.233, 37.719 ) ) ) * 43758.5453 );
}

// Smooth value noise, 0 to 1.
float scanNoise( vec3 p )
{
  vec3 i = floor( p );
  vec3 f = fract( p );
  f = f * f * ( 3.0 - 2.0 * f );

  float x00 = mix( scanHash( i ), scanHash( i + vec3( 1.0, 0.0, 0.0 ) ), f.x );
  float x10 = mix( scanHash( i + vec3( 0.0, 1.0, 0.0 ) ), scanHash( i + vec3( 1.0, 1.0, 0.0 ) ), f.x );
  float x01 = mix( scanHash( i + vec3( 0.0, 0.0, 1.0 ) ), scanHash( i + vec3( 1.0, 0.0, 1.0 ) ), f.x );
  float x11 = mix( scanHash( i + vec3( 0.0, 1.0, 1.0 ) ), scanHash( i + vec3( 1.0, 1.0, 1.0 ) ), f.x );

  return mix( mix( x00, x10, f.y ), mix( x01, x11, f.y ), f.z );
}

void vertex()
{
  VERTEX += NORMAL * grow;
  localPosition = VERTEX;
}

void fragment()
{
  float currentRange = max( range + rangeWobble * sin( TIME * TAU / max( rangeWobbleDuration, 0.001 ) ), 0.001 );
  float currentOffset = offset + offsetWobble * sin( TIME * TAU / max( offsetWobbleDuration, 0.001 ) );

  float noise = ( scanNoise( localPosition * noiseScale + noiseOffset ) - 0.5 ) * noiseAmount;
  float position = ( localPosition.y + 1.5 - currentOffset + noise ) / currentRange + 0.5;
  float inside = step( 0.0, position ) * step( position, 1.0 );

  vec4 color = albedo * texture( texture_albedo, UV ) * texture( scanTexture, vec2( clamp( position, 0.0, 1.0 ), 0.5 ) );

  ALBEDO = color.rgb * rgbScale;
  ALPHA = clamp( color.a * alphaScale * inside, 0.0, 1.0 );
}
