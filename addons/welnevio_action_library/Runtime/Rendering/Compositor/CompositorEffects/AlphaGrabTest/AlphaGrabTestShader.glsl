#[compute]
#version 450

// Copies the screen colour into the buffer texture.

layout(local_size_x = 32, local_size_y = 32, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D screenColor;
layout(rgba16f, set = 1, binding = 0) uniform writeonly image2D bufferImage;

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);
	ivec2 size = imageSize(screenColor);

	if (pixel.x >= size.x || pixel.y >= size.y)
	{
		return;
	}

	imageStore(bufferImage, pixel, imageLoad(screenColor, pixel));
}
