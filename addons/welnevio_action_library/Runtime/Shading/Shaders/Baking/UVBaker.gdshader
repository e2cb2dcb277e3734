// Draws the texture coordinates as colour: red = u, green = v.
shader_type spatial;
render_mode unshaded;

uniform vec3 uv1_scale = vec3( 1.0 );
uniform vec3 uv1_offset = vec3( 0.0 );

void fragment()
{
	vec2 uv = UV * uv1_scale.xy + uv1_offset.xy;
	ALBEDO = vec3( uv, 0.0 );
}
