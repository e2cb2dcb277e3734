#ifndef WELNEVIO_COLORS
#define WELNEVIO_COLORS

float luminance( vec3 color )
{
  return dot( color, vec3( 0.2126, 0.7152, 0.0722 ) );
}

// A colour laid over black made into a colour with alpha: its brightest channel (up to 1) is the
// alpha, so black is fully transparent and the colour keeps its hue at full strength.
vec4 fade( vec3 color )
{
  float alpha = clamp( max( color.r, max( color.g, color.b ) ), 0.0, 1.0 );
  return vec4( alpha > 0.0 ? color / alpha : vec3( 0.0 ), alpha );
}

// top over bottom by top's alpha.
vec3 blend_alpha( vec3 bottom, vec4 top )
{
  return mix( bottom, top.rgb, top.a );
}

#endif
