// Texture projected from the three world axes and blended by the normal, scrolling over time;
// a shield-like overlay that needs no UVs.
shader_type spatial;
render_mode unshaded, cull_back, depth_draw_never, blend_mix, shadows_disabled;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float uv_blend_sharpness : hint_range( 0.0, 150.0 ) = 1.0;
uniform vec3 uv_scale = vec3( 1.0 );
uniform vec3 uv_offset = vec3( 0.0 );
uniform vec3 uvMovement = vec3( 0.0 );
uniform sampler2D texture_albedo : source_color, hint_default_white, filter_linear_mipmap, repeat_enable;

varying vec3 triplanarPosition;
varying vec3 triplanarWeights;

void vertex()
{
  vec3 worldNormal = normalize( ( MODEL_MATRIX * vec4( NORMAL, 0.0 ) ).xyz );
  triplanarWeights = pow( abs( worldNormal ), vec3( uv_blend_sharpness ) );
  triplanarWeights /= dot( triplanarWeights, vec3( 1.0 ) );

  vec3 worldPosition = ( MODEL_MATRIX * vec4( VERTEX, 1.0 ) ).xyz;
  triplanarPosition = worldPosition * uv_scale + uv_offset + TIME * uvMovement;
  triplanarPosition *= vec3( 1.0, -1.0, 1.0 );
}

void fragment()
{
  vec4 color = texture( texture_albedo, triplanarPosition.zy ) * triplanarWeights.x
             + texture( texture_albedo, triplanarPosition.xz ) * triplanarWeights.y
             + texture( texture_albedo, triplanarPosition.xy ) * triplanarWeights.z;

  color *= albedo;

  ALBEDO = color.rgb;
  ALPHA = color.a;
}
