// Character skin: albedo broken up by a noise texture, roughness with an overwrite, a micro
// normal map blended in where its mask allows, rim light and subsurface scattering.
shader_type spatial;
render_mode blend_mix, depth_draw_opaque, cull_back, diffuse_burley, specular_schlick_ggx;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform sampler2D texture_albedo : source_color, filter_linear_mipmap_anisotropic, repeat_enable;
uniform sampler2D texture_albedoNoise : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float albedoNoise : hint_range( 0.0, 1.0 ) = 0.0;
uniform float albedoNoiseOffset : hint_range( -1.0, 1.0 ) = 0.0;
uniform float albedoNoiseUVScale = 10.0;
uniform float albedoNoiseToRoughness : hint_range( -1.0, 1.0 ) = 0.0;

uniform float roughness : hint_range( 0.0, 1.0 ) = 0.5;
uniform float roughnessOffset : hint_range( -1.0, 1.0 ) = 0.0;
uniform float roughnessOverwriteAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform float roughnessOverwriteValue : hint_range( 0.0, 1.0 ) = 0.5;
uniform sampler2D texture_roughness : hint_roughness_r, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float specular : hint_range( 0.0, 1.0 ) = 0.5;
uniform sampler2D texture_specular : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;

uniform sampler2D texture_normal : hint_normal, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float normal_scale : hint_range( -16.0, 16.0 ) = 1.0;
uniform sampler2D microNormalTexture : hint_normal, filter_linear_mipmap_anisotropic, repeat_enable;
uniform sampler2D microNormalMaskTexture : hint_default_black, filter_linear_mipmap, repeat_enable;
uniform float microNormalScale = 20.0;

uniform float rim : hint_range( 0.0, 1.0 ) = 0.0;
uniform float rim_tint : hint_range( 0.0, 1.0 ) = 0.5;
uniform sampler2D texture_ambient_occlusion : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float ao_light_affect : hint_range( 0.0, 1.0 ) = 0.0;

uniform float subsurface_scattering_strength : hint_range( 0.0, 1.0 ) = 0.0;
uniform sampler2D texture_subsurface_scattering : hint_default_white, filter_linear_mipmap, repeat_enable;

uniform vec3 uv1_scale = vec3( 1.0 );
uniform vec3 uv1_offset = vec3( 0.0 );
uniform vec3 uv2_scale = vec3( 1.0 );
uniform vec3 uv2_offset = vec3( 0.0 );

void vertex()
{
  UV = UV * uv1_scale.xy + uv1_offset.xy;
  UV2 = UV2 * uv2_scale.xy + uv2_offset.xy;
}

void fragment()
{
  vec4 albedoTexture = texture( texture_albedo, UV );
  float noise = texture( texture_albedoNoise, UV * albedoNoiseUVScale ).r + albedoNoiseOffset;
  float noiseAmount = ( noise - 0.5 ) * albedoNoise;

  ALBEDO = albedo.rgb * albedoTexture.rgb * ( 1.0 + noiseAmount );

  float surfaceRoughness = texture( texture_roughness, UV ).r * roughness + roughnessOffset + noiseAmount * albedoNoiseToRoughness;
  ROUGHNESS = clamp( mix( surfaceRoughness, roughnessOverwriteValue, roughnessOverwriteAmount ), 0.0, 1.0 );
  SPECULAR = specular * texture( texture_specular, UV ).r;

  vec3 normalMap = texture( texture_normal, UV ).rgb;
  vec3 microNormal = texture( microNormalTexture, UV * microNormalScale ).rgb;
  float microMask = texture( microNormalMaskTexture, UV ).r;
  // The micro normal's slopes are added to the base normal's where the mask allows.
  vec3 baseNormal = normalMap * 2.0 - 1.0;
  vec3 detailNormal = microNormal * 2.0 - 1.0;
  NORMAL_MAP = normalize( vec3( baseNormal.xy + detailNormal.xy * microMask, baseNormal.z ) ) * 0.5 + 0.5;
  NORMAL_MAP_DEPTH = normal_scale;

  RIM = rim;
  RIM_TINT = rim_tint;
  AO = texture( texture_ambient_occlusion, UV ).r;
  AO_LIGHT_AFFECT = ao_light_affect;
  SSS_STRENGTH = subsurface_scattering_strength * texture( texture_subsurface_scattering, UV ).r;
}
