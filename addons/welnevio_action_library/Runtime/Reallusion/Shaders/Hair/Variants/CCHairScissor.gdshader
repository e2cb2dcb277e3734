// Hair cut out by the alpha scissor, with antialiased edges.
shader_type spatial;
render_mode cull_disabled, depth_draw_opaque, diffuse_burley, specular_schlick_ggx;

#include "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/CCHairCommon.gdshaderinc"
uniform float alphaScissorTreshold : hint_range( 0.0, 1.0 ) = 0.5;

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

  ALPHA = s.alpha;
  ALPHA_SCISSOR_THRESHOLD = alphaScissorTreshold;
}
