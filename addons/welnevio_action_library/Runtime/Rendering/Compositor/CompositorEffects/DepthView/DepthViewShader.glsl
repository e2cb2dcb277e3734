#[compute]
#version 450

// Writes the depth as grey: 1 at the near plane, 0 at the far plane. The depth buffer is
// reversed (1 near, 0 far).

layout(local_size_x = 8, local_size_y = 8, local_size_z = 1) in;

layout(rgba16f, set = 0, binding = 0) uniform image2D screenColor;
layout(set = 0, binding = 1) uniform sampler2D screenDepth;

layout(push_constant, std430) uniform Params
{
	vec2 internalSize;
	float near;
	float far;
} params;

void main()
{
	ivec2 pixel = ivec2(gl_GlobalInvocationID.xy);

	if (pixel.x >= int(params.internalSize.x) || pixel.y >= int(params.internalSize.y))
	{
		return;
	}

	vec2 uv = (vec2(pixel) + 0.5) / params.internalSize;
	float depth = textureLod(screenDepth, uv, 0.0).r;

	float linearDepth = params.near * params.far / (depth * (params.far - params.near) + params.near);
	float value = 1.0 - clamp((linearDepth - params.near) / (params.far - params.near), 0.0, 1.0);

	vec4 color = imageLoad(screenColor, pixel);
	imageStore(screenColor, pixel, vec4(vec3(value), color.a));
}
