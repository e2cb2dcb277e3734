/*
 * Shake length plus the X and Y strengths that ScreenShake turns into curves.
 */
using Godot;
using Welnevio;

namespace Welnevio;


[Tool, GlobalClass]
public partial class ScreenShakeSettings:Resource
{
	[Export]
	public Duration duration;

	[Export]
	public float shakeX = 1;

	[Export]
	public float shakeY = 1;
}
