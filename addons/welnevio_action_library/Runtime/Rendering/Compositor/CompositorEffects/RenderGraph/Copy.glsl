#[compute]
#version 450

// Copies the input image to the output image.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform readonly image2D inputImage;
layout(rgba16f, set = 0, binding = 1) uniform writeonly image2D outputImage;

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);
	ivec2 size = imageSize(outputImage);

	if (pixel.x >= size.x || pixel.y >= size.y)
	{
		return;
	}

	imageStore(outputImage, pixel, imageLoad(inputImage, pixel));
}
