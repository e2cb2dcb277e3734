// Packs channels of up to three textures into one colour: each texture (raised to its gamma) is
// multiplied by its colour matrix and the results are added. A zero matrix leaves a texture out.
shader_type spatial;
render_mode unshaded;

uniform sampler2D channelTextureA : hint_default_black;
uniform sampler2D channelTextureB : hint_default_black;
uniform sampler2D channelTextureC : hint_default_black;
uniform float gammaA = 1.0;
uniform float gammaB = 1.0;
uniform float gammaC = 1.0;
uniform mat4 colorMatrixA = mat4( 0.0 );
uniform mat4 colorMatrixB = mat4( 0.0 );
uniform mat4 colorMatrixC = mat4( 0.0 );
uniform vec3 uv1_scale = vec3( 1.0 );
uniform vec3 uv1_offset = vec3( 0.0 );

vec4 channel( sampler2D channelTexture, float gamma, mat4 colorMatrix, vec2 uv )
{
	vec4 value = texture( channelTexture, uv );
	return colorMatrix * vec4( pow( value.rgb, vec3( gamma ) ), value.a );
}

void fragment()
{
	vec2 uv = UV * uv1_scale.xy + uv1_offset.xy;

	vec4 color = channel( channelTextureA, gammaA, colorMatrixA, uv )
			   + channel( channelTextureB, gammaB, colorMatrixB, uv )
			   + channel( channelTextureC, gammaC, colorMatrixC, uv );

	ALBEDO = clamp( color.rgb, 0.0, 1.0 );
}
