// Flat colour laid over the surface, with a pulsing opacity.
shader_type spatial;
render_mode unshaded, cull_back, depth_draw_never, blend_mix, shadows_disabled;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float opacityModulationStrength : hint_range( 0.0, 1.0 ) = 0.0;
uniform float opacityModulationDuration = 1.0;

void fragment()
{
  // Pulses the opacity down by up to opacityModulationStrength once per opacityModulationDuration.
  float modulation = 0.5 + 0.5 * cos( TIME * TAU / max( opacityModulationDuration, 0.001 ) );
  float modulatedOpacity = 1.0 - opacityModulationStrength * modulation;

  ALBEDO = albedo.rgb;
  ALPHA = albedo.a * modulatedOpacity;
}
