shader_type canvas_item;

// A slider drawn as a rounded track with a rounded handle. All sizes are in pixels of the element.

uniform float opacity = 1.0;
// Blends the handle over the track in linear colour space instead of sRGB.
uniform bool blendLinear = false;
uniform vec2 size = vec2( 200.0, 20.0 );
// Edge softness: 1 gives about one pixel of anti-aliasing, higher values harder edges.
uniform float sharpness = 1.0;
uniform float borderRadius = 0.0;
// Shrinks the track on every side.
uniform float offset = 0.0;

uniform vec4 fillColor : source_color = vec4( 1.0 );
uniform sampler2D fill : source_color, hint_default_white;
// xy scales and zw offsets the uv of the fill texture.
uniform vec4 fillUVTransform = vec4( 1.0, 1.0, 0.0, 0.0 );
uniform sampler2D screenFillMultiply : source_color, hint_default_white, repeat_enable;
uniform vec4 screenfillMultiplyUVTransform = vec4( 1.0, 1.0, 0.0, 0.0 );
// Screen uv units per second.
uniform vec2 screenfillMultiplyUVMovement = vec2( 0.0 );

uniform float strokeSize = 0.0;
uniform vec4 strokeColor : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform sampler2D stroke : source_color, hint_default_white;
uniform vec4 strokeUVTransform = vec4( 1.0, 1.0, 0.0, 0.0 );
uniform sampler2D screenStrokeMultiply : source_color, hint_default_white, repeat_enable;
uniform vec4 screenStrokeMultiplyUVTransform = vec4( 1.0, 1.0, 0.0, 0.0 );
uniform vec2 screenStrokeMultiplyUVMovment = vec2( 0.0 );

uniform vec2 sliderSize = vec2( 20.0, 20.0 );
// Space kept free between the track's edge and the handle's travel range.
uniform vec2 sliderSizeMargins = vec2( 0.0 );
// Corner radius of the handle.
uniform float sliderBorders = 0.0;
// Handle position in 0-1 along x and y of its travel range.
uniform vec2 sliderValue = vec2( 0.0, 0.5 );
uniform vec4 sliderFillColor : source_color = vec4( 1.0 );
uniform vec4 sliderStrokeColor : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform float sliderStrokeSize = 0.0;

varying vec4 vertex_color;

float rounded_box_distance( vec2 position, vec2 half_size, float radius )
{
	float r = min( radius, min( half_size.x, half_size.y ) );
	vec2 q = abs( position ) - half_size + r;
	return min( max( q.x, q.y ), 0.0 ) + length( max( q, 0.0 ) ) - r;
}

float coverage( float edge_distance )
{
	return clamp( 0.5 - edge_distance * sharpness, 0.0, 1.0 );
}

vec3 to_linear( vec3 c )
{
	return mix( c / 12.92, pow( ( c + 0.055 ) / 1.055, vec3( 2.4 ) ), step( vec3( 0.04045 ), c ) );
}

vec3 to_srgb( vec3 c )
{
	return mix( c * 12.92, 1.055 * pow( c, vec3( 1.0 / 2.4 ) ) - 0.055, step( vec3( 0.0031308 ), c ) );
}

// Draws a filled, stroked shape: the stroke is the outer stroke_width pixels inside the shape.
vec4 shape( float edge_distance, float stroke_width, vec4 fill_color, vec4 stroke_color )
{
	float outer = coverage( edge_distance );
	float inner = stroke_width > 0.0 ? coverage( edge_distance + stroke_width ) : outer;
	vec4 c = mix( stroke_color, fill_color, inner / max( outer, 0.0001 ) );
	c.a *= outer;
	return c;
}

vec4 over( vec4 top, vec4 bottom )
{
	float a = top.a + bottom.a * ( 1.0 - top.a );

	if ( a <= 0.0 )
	{
		return vec4( 0.0 );
	}

	vec3 top_rgb = blendLinear ? to_linear( top.rgb ) : top.rgb;
	vec3 bottom_rgb = blendLinear ? to_linear( bottom.rgb ) : bottom.rgb;
	vec3 rgb = ( top_rgb * top.a + bottom_rgb * bottom.a * ( 1.0 - top.a ) ) / a;

	return vec4( blendLinear ? to_srgb( rgb ) : rgb, a );
}

void vertex()
{
	vertex_color = COLOR;
}

void fragment()
{
	vec2 pixel = UV * size;

	// Track
	vec2 track_half = max( size * 0.5 - vec2( offset ), vec2( 0.0 ) );
	float track_distance = rounded_box_distance( pixel - size * 0.5, track_half, borderRadius );

	vec4 track_fill = fillColor
		* texture( fill, UV * fillUVTransform.xy + fillUVTransform.zw )
		* texture( screenFillMultiply, SCREEN_UV * screenfillMultiplyUVTransform.xy + screenfillMultiplyUVTransform.zw + TIME * screenfillMultiplyUVMovement );

	vec4 track_stroke = strokeColor
		* texture( stroke, UV * strokeUVTransform.xy + strokeUVTransform.zw )
		* texture( screenStrokeMultiply, SCREEN_UV * screenStrokeMultiplyUVTransform.xy + screenStrokeMultiplyUVTransform.zw + TIME * screenStrokeMultiplyUVMovment );

	vec4 track = shape( track_distance, strokeSize, track_fill, track_stroke );

	// Handle
	vec2 travel_min = sliderSizeMargins + sliderSize * 0.5;
	vec2 travel_max = size - sliderSizeMargins - sliderSize * 0.5;
	vec2 handle_center = mix( travel_min, travel_max, clamp( sliderValue, 0.0, 1.0 ) );
	float handle_distance = rounded_box_distance( pixel - handle_center, sliderSize * 0.5, sliderBorders );

	vec4 handle = shape( handle_distance, sliderStrokeSize, sliderFillColor, sliderStrokeColor );

	vec4 result = over( handle, track );
	result.a *= opacity;

	COLOR = result * vertex_color;
}
