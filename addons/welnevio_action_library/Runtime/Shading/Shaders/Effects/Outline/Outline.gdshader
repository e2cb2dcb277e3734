// Outline drawn as the back faces of a grown shell around the mesh (use as overlay or next pass).
shader_type spatial;
render_mode unshaded, cull_front, depth_draw_never, blend_mix, shadows_disabled;

uniform vec4 albedo : source_color = vec4( 1.0 );
uniform float size = 0.02;
uniform float sizeCloseScale = 1.0;
uniform float sizeFarScale = 1.0;
uniform float closeDistance = 1.0;
uniform float farDistance = 20.0;
uniform float opacityModulationStrength : hint_range( 0.0, 1.0 ) = 0.0;
uniform float opacityModulationDuration = 1.0;

void vertex()
{
  // The shell grows by size, scaled from sizeCloseScale near the camera to sizeFarScale far away.
  vec3 worldPosition = ( MODEL_MATRIX * vec4( VERTEX, 1.0 ) ).xyz;
  float cameraDistance = length( worldPosition - CAMERA_POSITION_WORLD );
  float distanceScale = mix( sizeCloseScale, sizeFarScale, smoothstep( closeDistance, farDistance, cameraDistance ) );
  VERTEX += NORMAL * size * distanceScale;
}

void fragment()
{
  // Pulses the opacity down by up to opacityModulationStrength once per opacityModulationDuration.
  float modulation = 0.5 + 0.5 * cos( TIME * TAU / max( opacityModulationDuration, 0.001 ) );
  float modulatedOpacity = 1.0 - opacityModulationStrength * modulation;

  ALBEDO = albedo.rgb;
  ALPHA = albedo.a * modulatedOpacity;
}
