#[compute]
#version 450

// Darkens toward the corners by amount.

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform image2D screenColor;

layout(push_constant, std430) uniform Params
{
	vec2 internalSize;
	float amount;
	float pad;
} params;

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);

	if (pixel.x >= int(params.internalSize.x) || pixel.y >= int(params.internalSize.y))
	{
		return;
	}

	vec2 uv = (vec2(pixel) + 0.5) / params.internalSize;
	float distanceToCentre = length(uv - 0.5) * 1.41421356;
	float darkening = params.amount * smoothstep(0.3, 1.0, distanceToCentre);

	vec4 color = imageLoad(screenColor, pixel);
	imageStore(screenColor, pixel, vec4(color.rgb * (1.0 - darkening), color.a));
}
