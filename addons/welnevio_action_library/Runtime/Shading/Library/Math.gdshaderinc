#ifndef WELNEVIO_MATH
#define WELNEVIO_MATH

float clamp01( float value )
{
  return clamp( value, 0.0, 1.0 );
}

// Where value lies between minValue (0) and maxValue (1), unclamped.
float normalizeToRange( float value, float minValue, float maxValue )
{
  return ( value - minValue ) / ( maxValue - minValue );
}

float normalizeToRange01( float value, float minValue, float maxValue )
{
  return clamp01( normalizeToRange( value, minValue, maxValue ) );
}

#endif
