// Foliage quads that face the camera: every quad of the mesh is drawn around its vertices' position
// as a size x size square (its UVs give the corner), turned by rotation plus noise and moved by
// wind. A gradient over the world height (yMapStart to yMapEnd) tints the albedo, a noise discards
// parts of it, and a fresnel rim adds colour.
shader_type spatial;
render_mode blend_mix, depth_draw_opaque, cull_disabled, diffuse_burley, specular_schlick_ggx, alpha_to_coverage;

uniform float size = 0.5;
uniform float randomPosition = 0.0;
uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float rotation = 0.0;
uniform float rotationNoiseAmount = 0.0;
uniform float rotationNoiseScale = 1.0;
uniform float normalBlendAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec3 normalBlendDirection = vec3( 0.0, 1.0, 0.0 );
uniform float roughness : hint_range( 0.0, 1.0 ) = 1.0;
uniform float metalness : hint_range( 0.0, 1.0 ) = 0.0;
uniform float specular : hint_range( 0.0, 1.0 ) = 0.5;
uniform float alpha_scissor_threshold : hint_range( 0.0, 1.0 ) = 0.5;
uniform float alpha_antialiasing_edge : hint_range( 0.0, 1.0 ) = 0.3;
uniform ivec2 albedo_texture_size;
uniform vec4 ao_texture_channel = vec4( 1.0, 0.0, 0.0, 0.0 );
uniform float ao_light_affect : hint_range( 0.0, 1.0 ) = 0.0;
uniform float yMapStart = 0.0;
uniform float yMapEnd = 1.0;
uniform float yMapNoiseAmount = 0.0;
uniform float yMapNoiseScale = 1.0;
uniform float discardNoiseScale = 1.0;
uniform float discardThreshold : hint_range( 0.0, 1.0 ) = 0.0;
uniform float fresnelNormalSource : hint_range( 0.0, 1.0 ) = 1.0;
uniform vec4 fresnelColor : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform float fresnelSharpness = 3.0;
uniform float fresnelScale = 0.0;
uniform float windAmount = 0.0;
uniform vec2 windSpeed = vec2( 0.5, 0.3 );
uniform float windNoiseScale = 0.2;
uniform float windStart = 0.0;
uniform float windEnd = 1.0;
uniform sampler2D texture_albedo : source_color, filter_linear_mipmap_anisotropic, repeat_enable;
uniform sampler2D texture_normals : hint_normal, filter_linear_mipmap_anisotropic, repeat_enable;
uniform sampler2D texture_ambient_occlusion : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform sampler2D texture_y_map_gradient : source_color, hint_default_white, filter_linear, repeat_disable;

varying float yMap;
varying vec3 worldCenter;

float quadHash( vec3 p )
{
  return fract( sin( dot( p, vec3( 12.9898, 78.233, 37.719 ) ) ) * 43758.5453 );
}

// Smooth value noise, 0 to 1.
float quadNoise( vec3 p )
{
  vec3 i = floor( p );
  vec3 f = fract( p );
  f = f * f * ( 3.0 - 2.0 * f );

  float x00 = mix( quadHash( i ), quadHash( i + vec3( 1.0, 0.0, 0.0 ) ), f.x );
  float x10 = mix( quadHash( i + vec3( 0.0, 1.0, 0.0 ) ), quadHash( i + vec3( 1.0, 1.0, 0.0 ) ), f.x );
  float x01 = mix( quadHash( i + vec3( 0.0, 0.0, 1.0 ) ), quadHash( i + vec3( 1.0, 0.0, 1.0 ) ), f.x );
  float x11 = mix( quadHash( i + vec3( 0.0, 1.0, 1.0 ) ), quadHash( i + vec3( 1.0, 1.0, 1.0 ) ), f.x );

  return mix( mix( x00, x10, f.y ), mix( x01, x11, f.y ), f.z );
}

void vertex()
{
  vec3 center = ( MODEL_MATRIX * vec4( VERTEX, 1.0 ) ).xyz;
  worldCenter = center;

  center += ( vec3( quadHash( center ), quadHash( center.zxy ), quadHash( center.yzx ) ) * 2.0 - 1.0 ) * randomPosition;

  float windWeight = clamp( ( VERTEX.y - windStart ) / max( windEnd - windStart, 0.0001 ), 0.0, 1.0 );
  vec2 windUV = center.xz * windNoiseScale + TIME * windSpeed;
  vec3 wind = vec3( quadNoise( vec3( windUV, 0.0 ) ) - 0.5, 0.0, quadNoise( vec3( windUV, 7.0 ) ) - 0.5 );
  center += wind * windAmount * windWeight;

  float angle = radians( rotation ) + ( quadNoise( center * rotationNoiseScale ) * 2.0 - 1.0 ) * rotationNoiseAmount * PI;
  vec2 corner = ( UV * 2.0 - 1.0 ) * vec2( 1.0, -1.0 );
  corner = vec2( corner.x * cos( angle ) - corner.y * sin( angle ), corner.x * sin( angle ) + corner.y * cos( angle ) );

  vec3 viewCenter = ( VIEW_MATRIX * vec4( center, 1.0 ) ).xyz;
  vec3 viewVertex = viewCenter + vec3( corner * size * 0.5, 0.0 );
  VERTEX = ( inverse( MODEL_MATRIX ) * ( INV_VIEW_MATRIX * vec4( viewVertex, 1.0 ) ) ).xyz;

  vec3 facingNormal = ( inverse( MODEL_MATRIX ) * ( INV_VIEW_MATRIX * vec4( 0.0, 0.0, 1.0, 0.0 ) ) ).xyz;
  vec3 blendNormal = ( inverse( MODEL_MATRIX ) * vec4( normalBlendDirection, 0.0 ) ).xyz;
  NORMAL = normalize( mix( normalize( facingNormal ), normalize( blendNormal ), normalBlendAmount ) );

  yMap = ( worldCenter.y - yMapStart ) / max( yMapEnd - yMapStart, 0.0001 ) + ( quadNoise( worldCenter * yMapNoiseScale ) - 0.5 ) * yMapNoiseAmount;
}

void fragment()
{
  vec4 albedoTexture = texture( texture_albedo, UV );
  vec4 gradient = texture( texture_y_map_gradient, vec2( clamp( yMap, 0.0, 1.0 ), 0.5 ) );

  if ( quadNoise( worldCenter * discardNoiseScale ) < discardThreshold )
  {
    discard;
  }

  ALBEDO = albedo.rgb * albedoTexture.rgb * gradient.rgb;
  ALPHA = albedo.a * albedoTexture.a;
  ALPHA_SCISSOR_THRESHOLD = alpha_scissor_threshold;
  ALPHA_ANTIALIASING_EDGE = alpha_antialiasing_edge;

  NORMAL_MAP = texture( texture_normals, UV ).rgb;
  ROUGHNESS = roughness;
  METALLIC = metalness;
  SPECULAR = specular;
  AO = dot( texture( texture_ambient_occlusion, UV ), ao_texture_channel );
  AO_LIGHT_AFFECT = ao_light_affect;

  vec3 fresnelNormal = normalize( mix( vec3( 0.0, 0.0, 1.0 ), NORMAL, fresnelNormalSource ) );
  float fresnel = pow( 1.0 - clamp( dot( fresnelNormal, VIEW ), 0.0, 1.0 ), fresnelSharpness ) * fresnelScale;
  EMISSION = fresnelColor.rgb * fresnel;
}
