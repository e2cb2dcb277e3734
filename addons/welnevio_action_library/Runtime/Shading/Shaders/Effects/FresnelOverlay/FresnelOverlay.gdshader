// Rim glow over a slightly grown surface: opaque where the surface turns away from the camera.
shader_type spatial;
render_mode unshaded, cull_back, depth_draw_never, blend_mix, shadows_disabled;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float grow = 0.0;
uniform float fresnelSharpness = 2.0;
uniform float fresnelMultiply = 1.0;
uniform float fresnelOffset = 0.0;
uniform sampler2D texture_albedo : source_color, hint_default_white, filter_linear_mipmap, repeat_enable;

void vertex()
{
  VERTEX += NORMAL * grow;
}

void fragment()
{
  float facing = clamp( dot( normalize( NORMAL ), normalize( VIEW ) ), 0.0, 1.0 );
  float fresnel = pow( 1.0 - facing, fresnelSharpness ) * fresnelMultiply + fresnelOffset;
  vec4 color = albedo * texture( texture_albedo, UV );

  ALBEDO = color.rgb;
  ALPHA = clamp( color.a * fresnel, 0.0, 1.0 );
}
