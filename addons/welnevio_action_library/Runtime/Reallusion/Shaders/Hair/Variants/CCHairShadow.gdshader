// Hair pass that casts the shadow: the cards are pushed out by extending, and with distance the opacity is blurred and scaled, so thin far strands still shade.
shader_type spatial;
render_mode cull_disabled, depth_draw_opaque, diffuse_burley, specular_schlick_ggx;

#include "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/CCHairCommon.gdshaderinc"
uniform float opacityFarScale : hint_range( 0.0, 8.0 ) = 2.0;
uniform float opacityBlur : hint_range( 0.0, 8.0 ) = 0.0;
uniform float opacityBlurFarScale : hint_range( 0.0, 8.0 ) = 2.0;
uniform float opacityFarStart = 2.0;
uniform float opacityFarRange = 10.0;
uniform float opacityFarPower : hint_range( 0.01, 4.0 ) = 1.0;
uniform float extending = 0.0;

void vertex()
{
  VERTEX += NORMAL * extending;
}

void fragment()
{
  HairSurface s = hairSurface( UV, COLOR );

  ALBEDO = s.albedo;
  ROUGHNESS = s.roughness;
  METALLIC = s.metallic;
  SPECULAR = s.specular;
  EMISSION = s.emission;
  BACKLIGHT = s.backlight;
  AO = s.ao;
  AO_LIGHT_AFFECT = ao_light_affect;
  SSS_STRENGTH = subsurface_scattering_strength;
  ANISOTROPY_FLOW = texture( flowMap, UV ).rg * 2.0 - 1.0;
  ANISOTROPY = anisotropy_ratio;

  float farAmount = pow( clamp( ( length( VERTEX ) - opacityFarStart ) / max( opacityFarRange, 0.0001 ), 0.0, 1.0 ), opacityFarPower );
  float blur = opacityBlur * mix( 1.0, opacityBlurFarScale, farAmount );
  float blurredOpacity = textureLod( texture_opacity, UV, blur ).r * opacity;

  ALPHA = clamp( pow( clamp( blurredOpacity, 0.0, 1.0 ), opacityGamma ) * mix( 1.0, opacityFarScale, farAmount ), 0.0, 1.0 );
  ALPHA_SCISSOR_THRESHOLD = 0.5;
}
