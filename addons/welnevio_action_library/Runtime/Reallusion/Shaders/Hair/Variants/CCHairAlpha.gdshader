// Alpha-blended front faces of the hair, drawn after the back faces (CCHairAlphaBack).
shader_type spatial;
render_mode cull_back, depth_draw_always, blend_mix, diffuse_burley, specular_schlick_ggx;

#include "res://addons/welnevio_action_library/Runtime/Reallusion/Shaders/Hair/CCHairCommon.gdshaderinc"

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
}
