#[compute]
#version 450

// Smooths the colour where the depth jumps or the colour contrast is high.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform image2D screenColor;
layout(set = 0, binding = 1) uniform sampler2D screenDepth;

layout(push_constant, std430) uniform Params
{
	vec2 internalSize;
	vec2 greyAndDepthAmount;
	float effectStrength;
	float depthEdgeThreshold;
	float depthEdgeIntensity;
	float colorContrastThreshold;
	float colorContrastIntensity;
	float debugView;
	float pad0;
	float pad1;
} params;

float luminance(vec3 c)
{
	return dot(c, vec3(0.299, 0.587, 0.114));
}

float depthAt(ivec2 pixel)
{
	vec2 uv = (vec2(clamp(pixel, ivec2(0), ivec2(params.internalSize) - 1)) + 0.5) / params.internalSize;
	return textureLod(screenDepth, uv, 0.0).r;
}

vec4 colorAt(ivec2 pixel)
{
	return imageLoad(screenColor, clamp(pixel, ivec2(0), ivec2(params.internalSize) - 1));
}

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);

	if (pixel.x >= int(params.internalSize.x) || pixel.y >= int(params.internalSize.y))
	{
		return;
	}

	ivec2 offsets[4] = ivec2[](ivec2(1, 0), ivec2(-1, 0), ivec2(0, 1), ivec2(0, -1));

	vec4 color = colorAt(pixel);
	float depth = depthAt(pixel);
	float lum = luminance(color.rgb);

	float depthEdge = 0.0;
	float colorEdge = 0.0;
	vec3 neighbours = vec3(0.0);

	for (int i = 0; i < 4; i++)
	{
		vec4 n = colorAt(pixel + offsets[i]);
		neighbours += n.rgb;
		depthEdge = max(depthEdge, abs(depthAt(pixel + offsets[i]) - depth));
		colorEdge = max(colorEdge, abs(luminance(n.rgb) - lum));
	}

	neighbours /= 4.0;

	float depthMask = clamp((depthEdge - params.depthEdgeThreshold) * params.depthEdgeIntensity, 0.0, 1.0);
	float colorMask = clamp((colorEdge - params.colorContrastThreshold) * params.colorContrastIntensity, 0.0, 1.0);
	float edge = max(depthMask, colorMask);

	vec3 result = mix(color.rgb, (color.rgb + neighbours) * 0.5, edge * params.effectStrength);

	result = mix(result, vec3(luminance(result)), params.greyAndDepthAmount.x);
	result = mix(result, vec3(depth), params.greyAndDepthAmount.y);
	result = mix(result, vec3(depthMask, colorMask, 0.0), params.debugView);

	imageStore(screenColor, pixel, vec4(result, color.a));
}
