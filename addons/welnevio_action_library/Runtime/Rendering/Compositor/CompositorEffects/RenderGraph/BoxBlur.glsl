#[compute]
#version 450

// Averages (2 * kernelRadius + 1)^2 samples spread kernelOffset pixels apart per radius step,
// jittered by up to noise pixels. intensity mixes between the input and the blur.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba16f, set = 0, binding = 1) uniform writeonly image2D outputImage;

layout(push_constant, std430) uniform Params
{
	float intensity;
	float noise;
	float kernelOffset;
	float kernelRadius;
} params;

float hash(vec2 p)
{
	return fract(sin(dot(p, vec2(12.9898, 78.233))) * 43758.5453);
}

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);
	ivec2 size = imageSize(outputImage);

	if (pixel.x >= size.x || pixel.y >= size.y)
	{
		return;
	}

	int radius = max(int(params.kernelRadius), 1);
	float spacing = params.kernelOffset / float(radius);

	vec4 sum = vec4(0.0);
	float count = 0.0;

	for (int x = -radius; x <= radius; x++)
	{
		for (int y = -radius; y <= radius; y++)
		{
			vec2 jitter = (vec2(hash(vec2(pixel) + vec2(x, y)), hash(vec2(pixel) - vec2(y, x))) - 0.5) * params.noise;
			ivec2 samplePixel = clamp(pixel + ivec2(vec2(x, y) * spacing + jitter), ivec2(0), size - 1);
			sum += imageLoad(inputImage, samplePixel);
			count += 1.0;
		}
	}

	vec4 original = imageLoad(inputImage, pixel);
	imageStore(outputImage, pixel, mix(original, sum / count, params.intensity));
}
