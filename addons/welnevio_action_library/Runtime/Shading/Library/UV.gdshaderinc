#ifndef WELNEVIO_UV
#define WELNEVIO_UV

// UV 0 to 1 over an area of the given size around center.
vec2 mapUV( vec2 position, vec2 size, vec2 center )
{
  return ( position - center ) / size + 0.5;
}

#endif
