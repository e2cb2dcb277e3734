/*
 * When triggered, applies one fixed value to one channel at the given index of a TextureAttributes
 * target, combined through the chosen operatorType.
 */
using System;
using System.Runtime.CompilerServices;
using Godot;
using Godot.Collections;

using Welnevio;


namespace Welnevio;

[Tool,GlobalClass]
public partial class SetTextureAttributeChannel:Action
{
	[Export]
	public TextureAttributes textureAttributes;
	[Export]
	public int index;
	[Export]
	public float value=1.0f;
	[Export] 
	public TextureAttributes.Channel channel;
	[Export] 
	public TextureAttributes.OperatorType operatorType;

	protected override void _OnTrigger()
	{
		// Falls back to the Unique instance when none is exported.
		var ta= textureAttributes??Unique<TextureAttributes>.Get();

		// If neither exists, the trigger does nothing.
		if( ta == null )
		{
			return;
		}

		ta.SetChannel( index, value, channel, operatorType );
	}
}
