#[compute]
#version 450

// Pass 1 blurs the screen horizontally into a downscaled buffer, pass 2 blurs that vertically
// into a second buffer, pass 3 scales the second buffer back onto the screen.

layout(local_size_x = 16, local_size_y = 16, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform writeonly image2D outputImage;
layout(set = 1, binding = 0) uniform sampler2D sourceTexture;

layout(push_constant, std430) uniform Params
{
	vec2 size;
	float dither;
	int type;
	int samples;
	int width;
	int pass;
	int pad;
} params;

float hash(vec2 p)
{
	return fract(sin(dot(p, vec2(12.9898, 78.233))) * 43758.5453);
}

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);

	if (pixel.x >= int(params.size.x) || pixel.y >= int(params.size.y))
	{
		return;
	}

	vec2 uv = (vec2(pixel) + 0.5) / params.size;

	if (params.pass == 3)
	{
		imageStore(outputImage, pixel, textureLod(sourceTexture, uv, 0.0));
		return;
	}

	vec2 direction = params.pass == 1 ? vec2(1.0 / params.size.x, 0.0) : vec2(0.0, 1.0 / params.size.y);
	int samples = max(params.samples, 1);
	float width = float(params.width);
	float sigma = max(width / 3.0, 0.0001);
	float jitter = (hash(vec2(pixel) + float(params.pass)) - 0.5) * params.dither;

	vec4 sum = vec4(0.0);
	float weights = 0.0;

	for (int i = 0; i < samples; i++)
	{
		float t = samples == 1 ? 0.0 : float(i) / float(samples - 1) - 0.5;
		float x = (t + jitter / float(samples)) * width;
		float w = params.type == 1 ? exp(-(x * x) / (2.0 * sigma * sigma)) : 1.0;

		sum += textureLod(sourceTexture, uv + direction * x, 0.0) * w;
		weights += w;
	}

	imageStore(outputImage, pixel, sum / weights);
}
