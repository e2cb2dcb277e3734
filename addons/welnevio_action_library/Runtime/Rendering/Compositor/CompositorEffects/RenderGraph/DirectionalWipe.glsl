#[compute]
#version 450

// Blends the screen toward the wipe colour behind an edge moving across the screen along angle
// (degrees). The wipe colour's alpha is the progress. Single wipes from one side, double from the
// centre line outwards.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba16f, set = 0, binding = 1) uniform writeonly image2D outputImage;

layout(push_constant, std430) uniform Params
{
	vec4 wipeColor;
	vec4 weights;
	float angle;
	float fade;
	float doubleSided;
	float pad;
} params;

vec3 blendWipe(vec3 color, vec4 wipeColor, vec4 weights)
{
	float lum = dot(color, vec3(0.299, 0.587, 0.114));

	vec3 replaced = wipeColor.rgb;
	vec3 added = color + wipeColor.rgb;
	vec3 multiplied = color * wipeColor.rgb;
	vec3 colorized = lum * wipeColor.rgb;

	return replaced * weights.x + added * weights.y + multiplied * weights.z + colorized * weights.w;
}

// 1 where value lies behind the wipe edge. The edge moves from just before 0 (progress 0) to
// just after 1 (progress 1), so the ends cover nothing and everything.
float wipeMask(float value, float progress, float fade)
{
	fade = max(fade, 0.0001);
	float edge = progress * (1.0 + 2.0 * fade) - fade;
	return 1.0 - smoothstep(edge - fade, edge + fade, value);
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
	float angleRadians = params.angle * 3.14159265 / 180.0;
	vec2 direction = vec2(cos(angleRadians), sin(angleRadians));
	float extent = 0.5 * (abs(direction.x) + abs(direction.y));
	float position = dot(uv - 0.5, direction) / extent;

	float value = params.doubleSided > 0.5 ? abs(position) : position * 0.5 + 0.5;
	float mask = wipeMask(value, params.wipeColor.a, params.fade);

	vec4 color = imageLoad(inputImage, pixel);
	imageStore(outputImage, pixel, vec4(mix(color.rgb, blendWipe(color.rgb, params.wipeColor, params.weights), mask), color.a));
}
