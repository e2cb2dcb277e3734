#ifndef WELNEVIO_DEPTH
#define WELNEVIO_DEPTH

// View-space z of the opaque scene behind the pixel.
float getSceneViewZ( sampler2D depthTexture, vec2 screenUV, mat4 invProjectionMatrix )
{
  float depth = texture( depthTexture, screenUV ).r;
  vec4 view = invProjectionMatrix * vec4( screenUV * 2.0 - 1.0, depth, 1.0 );
  return view.z / view.w;
}

// 0 where the surface touches the scene behind it, 1 from fadeDistance in front of it.
float getDepthProximityAlpha( sampler2D depthTexture, vec2 screenUV, mat4 invProjectionMatrix, float viewZ, float fadeDistance )
{
  float sceneZ = getSceneViewZ( depthTexture, screenUV, invProjectionMatrix );
  return clamp( ( viewZ - sceneZ ) / max( fadeDistance, 0.00001 ), 0.0, 1.0 );
}

#endif
