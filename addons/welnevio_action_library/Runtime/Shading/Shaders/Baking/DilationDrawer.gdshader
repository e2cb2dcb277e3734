// Draws textureAlbedo unshaded. Pixels with alpha at or under alphaTreshold take the colour of the
// nearest pixel above it within maxRadius pixels (mixed in by amount); their alpha is raised to
// at least assignedColorAlphaMinimum. genericAlphaOffset is added to every alpha. Alpha
// thresholds are in 0..255. Premultiplied blending keeps the colour of transparent pixels when
// drawn over a transparent background.
shader_type spatial;
render_mode unshaded, blend_premul_alpha, cull_disabled, depth_draw_never, shadows_disabled;

uniform sampler2D textureAlbedo : source_color, filter_nearest;
uniform vec2 resolution = vec2( 512.0 );
uniform float maxRadius = 3.0;
uniform float alphaTreshold = 30.0;
uniform float assignedColorAlphaMinimum = 0.0;
uniform float genericAlphaOffset = 0.0;
uniform float amount = 1.0;

void fragment()
{
	vec2 texel = 1.0 / resolution;
	vec4 color = texture( textureAlbedo, UV );
	float threshold = alphaTreshold / 255.0;

	vec3 result = color.rgb;
	float alpha = color.a;

	if ( color.a <= threshold )
	{
		int radius = int( maxRadius );
		int nearest = radius * radius * 2 + 1;
		bool found = false;
		vec3 nearestColor = color.rgb;

		for ( int x = -radius; x <= radius; x++ )
		{
			for ( int y = -radius; y <= radius; y++ )
			{
				int dist = x * x + y * y;

				if ( dist >= nearest )
				{
					continue;
				}

				vec4 neighbour = texture( textureAlbedo, UV + vec2( float( x ), float( y ) ) * texel );

				if ( neighbour.a > threshold )
				{
					nearest = dist;
					nearestColor = neighbour.rgb;
					found = true;
				}
			}
		}

		if ( found )
		{
			result = mix( color.rgb, nearestColor, amount );
			alpha = max( alpha, assignedColorAlphaMinimum / 255.0 );
		}
	}

	ALBEDO = result;
	ALPHA = clamp( alpha + genericAlphaOffset, 0.0, 1.0 );
}
