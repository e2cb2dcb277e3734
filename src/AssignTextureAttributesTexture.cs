/*
 * When triggered, sets the material's sampler property named by texturePropertyName to the texture
 * of the exported textureAttributes, which has no Unique fallback here.
 */
using System;
using System.Runtime.CompilerServices;
using Godot;
using Godot.Collections;

using Welnevio;


namespace Welnevio;

[Tool,GlobalClass]
public partial class AssignTextureAttributesTexture:Action
{
	[Export]
	public TextureAttributes textureAttributes;
	[Export]
	public Material material;
	[Export]
	public Sampler2DPropertyName texturePropertyName;

	protected override void _OnTrigger()
	{
		texturePropertyName.Set( material, textureAttributes.texture );
	}
}
