using Godot;

namespace Welnevio;


[Tool]
[GlobalClass]
public partial class Manual_BakingFDSettings:_XX_BakingFDSettings
{
	[Export]
	public float cameraDistance = 10.0f;

	[Export]
	public float cameraFOV = 75;

	public override Vector2 ComputeFOVDistance( float size )
	{
		return new Vector2( cameraFOV, cameraDistance );
	}

	public static Manual_BakingFDSettings Create( float fov, float distance )
	{
		return new Manual_BakingFDSettings ()
		{
			cameraDistance = distance,
			cameraFOV = fov
		};
	}
}
