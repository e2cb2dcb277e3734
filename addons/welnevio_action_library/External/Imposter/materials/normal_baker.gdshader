// Draws the surface normal in view space as colour: rgb = normal * 0.5 + 0.5 (x right, y up,
// z toward the camera), the layout of a tangent space normal map on a quad facing the camera.
shader_type spatial;
render_mode unshaded, cull_back;

uniform bool use_alpha_texture = true;
uniform bool use_normalmap = false;
// Rebuilds z from x and y, for normal maps that store only two channels.
uniform bool uncompressNormalMap = false;
// The mesh's own normals; without them flat face normals are used.
uniform bool useCustomNormals = true;

uniform sampler2D normal_texture : hint_normal;
uniform sampler2D albedo_texture : source_color, hint_default_white;
uniform float normal_scale = 1.0;
uniform float alpha_scissor_threshold = 0.5;
uniform vec4 albedo_color : source_color = vec4( 1.0 );
uniform vec3 uv1_scale = vec3( 1.0 );
uniform vec3 uv1_offset = vec3( 0.0 );

void vertex()
{
	UV = UV * uv1_scale.xy + uv1_offset.xy;
}

void fragment()
{
	vec3 normal = useCustomNormals ? NORMAL : normalize( cross( dFdx( VERTEX ), dFdy( VERTEX ) ) );

	if ( use_normalmap )
	{
		vec3 normalMap = texture( normal_texture, UV ).rgb * 2.0 - 1.0;

		if ( uncompressNormalMap )
		{
			normalMap.z = sqrt( max( 0.0, 1.0 - dot( normalMap.xy, normalMap.xy ) ) );
		}

		normalMap.xy *= normal_scale;
		normal = normalize( TANGENT * normalMap.x + BINORMAL * normalMap.y + normal * normalMap.z );
	}

	if ( use_alpha_texture )
	{
		ALPHA = texture( albedo_texture, UV ).a * albedo_color.a;
		ALPHA_SCISSOR_THRESHOLD = alpha_scissor_threshold;
	}

	ALBEDO = normal * 0.5 + 0.5;
}
