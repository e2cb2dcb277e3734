#[compute]
#version 450

// Pixels with alpha under the threshold take the colour of the nearest pixel above it within
// the radius and keep their own alpha.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba8, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba8, set = 0, binding = 1) uniform writeonly image2D outputImage;

const float ALPHA_THRESHOLD = 0.5;
const int RADIUS = 16;

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);
	ivec2 size = imageSize(outputImage);

	if (pixel.x >= size.x || pixel.y >= size.y)
	{
		return;
	}

	vec4 color = imageLoad(inputImage, pixel);

	if (color.a >= ALPHA_THRESHOLD)
	{
		imageStore(outputImage, pixel, color);
		return;
	}

	int nearest = RADIUS * RADIUS * 2 + 1;
	vec3 nearestColor = color.rgb;

	for (int x = -RADIUS; x <= RADIUS; x++)
	{
		for (int y = -RADIUS; y <= RADIUS; y++)
		{
			ivec2 p = pixel + ivec2(x, y);
			int dist = x * x + y * y;

			if (dist >= nearest || p.x < 0 || p.y < 0 || p.x >= size.x || p.y >= size.y)
			{
				continue;
			}

			vec4 neighbour = imageLoad(inputImage, p);

			if (neighbour.a >= ALPHA_THRESHOLD)
			{
				nearest = dist;
				nearestColor = neighbour.rgb;
			}
		}
	}

	imageStore(outputImage, pixel, vec4(nearestColor, color.a));
}
