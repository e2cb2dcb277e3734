// Physically based character material (Godot's standard material parameters) with its opacity
// taken from a separate opacity texture.
shader_type spatial;
render_mode blend_mix, depth_draw_opaque, cull_back, diffuse_burley, specular_schlick_ggx;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform sampler2D texture_albedo : source_color, filter_linear_mipmap_anisotropic, repeat_enable;
uniform ivec2 albedo_texture_size;
uniform float point_size : hint_range( 0.1, 128.0, 0.1 ) = 1.0;

uniform sampler2D texture_opacity : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float opacity : hint_range( 0.0, 1.0 ) = 1.0;

uniform float roughness : hint_range( 0.0, 1.0 ) = 1.0;
uniform sampler2D texture_metallic : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform vec4 metallic_texture_channel = vec4( 1.0, 0.0, 0.0, 0.0 );
uniform sampler2D texture_roughness : hint_roughness_r, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float specular : hint_range( 0.0, 1.0, 0.01 ) = 0.5;
uniform float metallic : hint_range( 0.0, 1.0, 0.01 ) = 0.0;

uniform sampler2D texture_emission : source_color, hint_default_black, filter_linear_mipmap_anisotropic, repeat_enable;
uniform vec4 emission : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform float emission_energy : hint_range( 0.0, 100.0, 0.01 ) = 1.0;

uniform sampler2D texture_normal : hint_normal, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float normal_scale : hint_range( -16.0, 16.0 ) = 1.0;

uniform float rim : hint_range( 0.0, 1.0, 0.01 ) = 0.0;
uniform float rim_tint : hint_range( 0.0, 1.0, 0.01 ) = 0.5;
uniform sampler2D texture_rim : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;

uniform float clearcoat : hint_range( 0.0, 1.0, 0.01 ) = 0.0;
uniform float clearcoat_roughness : hint_range( 0.0, 1.0, 0.01 ) = 0.5;
uniform sampler2D texture_clearcoat : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;

uniform sampler2D texture_ambient_occlusion : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform vec4 ao_texture_channel = vec4( 1.0, 0.0, 0.0, 0.0 );
uniform float ao_light_affect : hint_range( 0.0, 1.0, 0.01 ) = 0.0;

uniform float subsurface_scattering_strength : hint_range( 0.0, 1.0, 0.01 ) = 0.0;
uniform sampler2D texture_subsurface_scattering : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform vec4 transmittance_color : source_color = vec4( 1.0, 1.0, 1.0, 1.0 );
uniform float transmittance_depth : hint_range( 0.001, 8.0, 0.001 ) = 0.1;
uniform sampler2D texture_subsurface_transmittance : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float transmittance_boost : hint_range( 0.0, 1.0, 0.01 ) = 0.0;

uniform vec4 backlight : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform sampler2D texture_backlight : hint_default_black, filter_linear_mipmap_anisotropic, repeat_enable;

uniform sampler2D texture_heightmap : hint_default_black, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float heightmap_scale : hint_range( -16.0, 16.0, 0.001 ) = 0.0;
uniform int heightmap_min_layers : hint_range( 1, 64 ) = 8;
uniform int heightmap_max_layers : hint_range( 1, 64 ) = 16;
uniform vec2 heightmap_flip = vec2( 1.0 );

uniform vec3 uv1_scale = vec3( 1.0 );
uniform vec3 uv1_offset = vec3( 0.0 );
uniform vec3 uv2_scale = vec3( 1.0 );
uniform vec3 uv2_offset = vec3( 0.0 );

void vertex()
{
  UV = UV * uv1_scale.xy + uv1_offset.xy;
  UV2 = UV2 * uv2_scale.xy + uv2_offset.xy;
  POINT_SIZE = point_size;
}

void fragment()
{
  vec2 base_uv = UV;

  // Steep parallax: march from the surface into the height map, more layers at grazing angles.
  if ( heightmap_scale != 0.0 )
  {
    vec3 view_dir = normalize( normalize( -VERTEX + EYE_OFFSET ) * mat3( TANGENT * heightmap_flip.x, -BINORMAL * heightmap_flip.y, NORMAL ) );
    float num_layers = mix( float( heightmap_max_layers ), float( heightmap_min_layers ), abs( dot( vec3( 0.0, 0.0, 1.0 ), view_dir ) ) );
    float layer_depth = 1.0 / num_layers;
    vec2 p = view_dir.xy * heightmap_scale * 0.01;
    vec2 delta = p / num_layers;
    vec2 ofs = base_uv;
    float depth = 1.0 - texture( texture_heightmap, ofs ).r;
    float current_depth = 0.0;

    while ( current_depth < depth )
    {
      ofs -= delta;
      depth = 1.0 - texture( texture_heightmap, ofs ).r;
      current_depth += layer_depth;
    }

    vec2 prev_ofs = ofs + delta;
    float after_depth = depth - current_depth;
    float before_depth = ( 1.0 - texture( texture_heightmap, prev_ofs ).r ) - current_depth + layer_depth;
    float weight = after_depth / ( after_depth - before_depth );
    base_uv = mix( ofs, prev_ofs, weight );
  }

  vec4 albedo_tex = texture( texture_albedo, base_uv );
  ALBEDO = albedo.rgb * albedo_tex.rgb;
  ALPHA = albedo.a * albedo_tex.a * texture( texture_opacity, base_uv ).r * opacity;

  METALLIC = dot( texture( texture_metallic, base_uv ), metallic_texture_channel ) * metallic;
  ROUGHNESS = texture( texture_roughness, base_uv ).r * roughness;
  SPECULAR = specular;

  EMISSION = ( emission.rgb + texture( texture_emission, base_uv ).rgb ) * emission_energy;

  NORMAL_MAP = texture( texture_normal, base_uv ).rgb;
  NORMAL_MAP_DEPTH = normal_scale;

  vec2 rim_tex = texture( texture_rim, base_uv ).xy;
  RIM = rim * rim_tex.x;
  RIM_TINT = rim_tint * rim_tex.y;

  vec2 clearcoat_tex = texture( texture_clearcoat, base_uv ).xy;
  CLEARCOAT = clearcoat * clearcoat_tex.x;
  CLEARCOAT_ROUGHNESS = clearcoat_roughness * clearcoat_tex.y;

  AO = dot( texture( texture_ambient_occlusion, base_uv ), ao_texture_channel );
  AO_LIGHT_AFFECT = ao_light_affect;

  SSS_STRENGTH = subsurface_scattering_strength * texture( texture_subsurface_scattering, base_uv ).r;
  SSS_TRANSMITTANCE_COLOR = transmittance_color * texture( texture_subsurface_transmittance, base_uv );
  SSS_TRANSMITTANCE_DEPTH = transmittance_depth;
  SSS_TRANSMITTANCE_BOOST = transmittance_boost;

  BACKLIGHT = ( backlight.rgb + texture( texture_backlight, base_uv ).rgb );
}
