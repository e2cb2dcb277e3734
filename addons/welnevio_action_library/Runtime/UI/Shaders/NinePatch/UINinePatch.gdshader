shader_type canvas_item;

// Element size in pixels, written by UIImage through UISettings.sizePropertyName.
uniform vec2 size = vec2( 100.0, 100.0 );

// Border widths in texture pixels: left, right, top, bottom. The borders keep their pixel size,
// the middle part of the texture stretches over the rest of the element.
uniform vec4 borders = vec4( 0.0 );

varying vec4 vertex_color;

float nine_patch_axis( float pixel, float element_size, float texture_size, float border_start, float border_end )
{
	if ( pixel < border_start )
	{
		return pixel / texture_size;
	}

	if ( pixel > element_size - border_end )
	{
		return ( texture_size - ( element_size - pixel ) ) / texture_size;
	}

	float inner_element = max( element_size - border_start - border_end, 0.0001 );
	float inner_texture = texture_size - border_start - border_end;

	return ( border_start + ( pixel - border_start ) / inner_element * inner_texture ) / texture_size;
}

void vertex()
{
	vertex_color = COLOR;
}

void fragment()
{
	vec2 texture_size = vec2( textureSize( TEXTURE, 0 ) );
	vec2 pixel = UV * size;

	vec2 uv = vec2(
		nine_patch_axis( pixel.x, size.x, texture_size.x, borders.x, borders.y ),
		nine_patch_axis( pixel.y, size.y, texture_size.y, borders.z, borders.w )
	);

	COLOR = texture( TEXTURE, uv ) * vertex_color;
}
