#ifndef WELNEVIO_NOISE
#define WELNEVIO_NOISE

// Interleaved gradient noise, 0 to 1 per pixel.
float interleavedGradientNoise( vec2 pixel )
{
  return fract( 52.9829189 * fract( dot( pixel, vec2( 0.06711056, 0.00583715 ) ) ) );
}

// True where the pixel should be dropped, so that on average alpha of the pixels stay.
bool ditherDiscard( float alpha, vec4 fragCoord )
{
  return alpha <= interleavedGradientNoise( fragCoord.xy );
}

#endif
