#[compute]
#version 450

// Reads red, green and blue at positions shifted by their UV offsets. The shifts are scaled by
// shiftAll * 2 and fade out toward the centre: at distance d from the centre (in UV) they take
// min(d * unshiftCenter, 1) of their size. intensity mixes between the input and the result.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba16f, set = 0, binding = 1) uniform writeonly image2D outputImage;

layout(push_constant, std430) uniform Params
{
	vec2 rShift;
	vec2 gShift;
	vec2 bShift;
	float intensity;
	float shiftAll;
	float unshiftCenter;
	float pad0;
	float pad1;
	float pad2;
} params;

vec4 load(vec2 uv, ivec2 size)
{
	ivec2 pixel = clamp(ivec2(uv * vec2(size)), ivec2(0), size - 1);
	return imageLoad(inputImage, pixel);
}

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);
	ivec2 size = imageSize(outputImage);

	if (pixel.x >= size.x || pixel.y >= size.y)
	{
		return;
	}

	vec2 uv = (vec2(pixel) + 0.5) / vec2(size);
	float centerFade = clamp(length(uv - 0.5) * params.unshiftCenter, 0.0, 1.0);
	float scale = params.shiftAll * 2.0 * centerFade;

	vec4 original = imageLoad(inputImage, pixel);

	vec3 shifted = vec3(
		load(uv + params.rShift * scale, size).r,
		load(uv + params.gShift * scale, size).g,
		load(uv + params.bShift * scale, size).b
	);

	imageStore(outputImage, pixel, vec4(mix(original.rgb, shifted, params.intensity), original.a));
}
