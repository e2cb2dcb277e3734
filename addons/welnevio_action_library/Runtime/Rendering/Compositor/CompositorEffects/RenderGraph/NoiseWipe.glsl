#[compute]
#version 450

// Blends the screen toward the wipe colour where a value noise field lies under the progress (the
// wipe colour's alpha). amount mixes between an even field (everything at once) and the noise.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba16f, set = 0, binding = 1) uniform writeonly image2D outputImage;

layout(push_constant, std430) uniform Params
{
	vec4 wipeColor;
	vec4 weights;
	float amount;
	float frequency;
	vec2 offset;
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

float hash(vec2 p)
{
	return fract(sin(dot(p, vec2(12.9898, 78.233))) * 43758.5453);
}

float valueNoise(vec2 p)
{
	vec2 i = floor(p);
	vec2 f = fract(p);
	vec2 u = f * f * (3.0 - 2.0 * f);

	float a = hash(i);
	float b = hash(i + vec2(1.0, 0.0));
	float c = hash(i + vec2(0.0, 1.0));
	float d = hash(i + vec2(1.0, 1.0));

	return mix(mix(a, b, u.x), mix(c, d, u.x), u.y);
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
	vec2 aspect = vec2(float(size.x) / float(size.y), 1.0);
	float noise = valueNoise(uv * aspect * params.frequency + params.offset);
	float value = mix(0.5, noise, params.amount);
	float mask = wipeMask(value, params.wipeColor.a, 0.05);

	vec4 color = imageLoad(inputImage, pixel);
	imageStore(outputImage, pixel, vec4(mix(color.rgb, blendWipe(color.rgb, params.wipeColor, params.weights), mask), color.a));
}
