/*
 * Describes a camera effect as a set of curves, each driving one camera channel, and plays it
 * back. CameraEffectRunner stores the timeline position at creation and one random offset per
 * curve. Each Update reads the timeline again and measures elapsed time from that start. It then
 * resets and sums every curve's sample into position, rotation and field of view, and isFinished
 * compares the elapsed time with the longest curve.
 */
using Godot;
using System.Collections.Generic;
using Welnevio;

namespace Welnevio;

[Tool, GlobalClass]
public partial class CameraEffect:Resource
{
	[Export]
	public CameraEffectTargetAnimationCurve[] animations = new CameraEffectTargetAnimationCurve[0];

	[Export]
	public TimeLine timeline;

	/// <summary>
	/// This is the longest curve duration, starting from 0: durations 0.5 and 1.2 give 1.2, and an
	/// empty array gives 0.
	/// </summary>
	public float maxDuration 
	{ 
		get 
		{
			float m = 0;

			for (int i=0;i<animations.Length;i++)
			{
				m = Mathf.Max( animations[i].duration, m );
			}

			return m;
		}
	}
}

public class CameraEffectRunner
{
	public bool isFinished 
	{ 
		get
		{
			return timePosition >= effect.maxDuration;
		} 
	}

	public CameraEffect effect;

	public Vector3 position;
	public Quaternion rotation;

	public float fov;

	public float timePosition;
	public float timelineOffset;

	/// <summary>
	/// Entry i holds what curve i's Randomize returned, and it is passed back to that curve's
	/// Sample, so it must stay in the same order as animations.
	/// </summary>
	List<Vector3> randomOffsets = new List<Vector3>();

	public CameraEffectRunner( CameraEffect effect )
	{
		this.effect = effect;
		Start();
	}

	void Start()
	{
		timelineOffset = TimeLineManager.Ensure( effect.timeline ).position;
		randomOffsets = new List<Vector3>();

		Arrays.ForEach( effect.animations, a => 
		{
			randomOffsets.Add( a.Randomize() );
		});
	}

	public void Update()
	{
		var timelinePosition = TimeLineManager.Ensure( effect.timeline ).position;
				
		// This is the time elapsed since the runner started: a timeline at 10.0 on creation and
		// 10.3 now gives 0.3.
		timePosition = timelinePosition - timelineOffset;

		position = Vector3.Zero;
		rotation = Quaternion.Identity;
		fov = 0;

		for (int i=0;i<effect.animations.Length;i++)
		{
			Apply( effect.animations[ i ], i );
		}
	}

	void Apply( CameraEffectTargetAnimationCurve curve, int index )
	{
		float value = curve.Sample( timePosition, randomOffsets[ index ] );
		
		// The coin is tossed on every Update, so the sign can change from one frame to the next.
		if( curve.flipScaleYRandomly && GodotRandom.Get().FlipCoin() )
		{
			value = -value;
		}

		var target = curve.target;

		if( CameraEffectTargetType.Position_X == target )
		{
			position.X += value;
			return;
		}

		if( CameraEffectTargetType.Position_Y == target )
		{
			position.Y += value;
			return;
		}

		if( CameraEffectTargetType.Position_Z == target )
		{
			position.Z += value;
			return;
		}

		if( CameraEffectTargetType.Rotation_X == target )
		{
			// Rotations are multiplied in animation order, and quaternion products do not commute,
			// so reordering rotation curves can change the result.
			rotation = rotation * Math3D.RotateXDegrees( value );
			return;
		}
		
		if( CameraEffectTargetType.Rotation_Y == target )
		{
			rotation = rotation * Math3D.RotateYDegrees( value );
			return;
		}

		if( CameraEffectTargetType.Rotation_Z == target )
		{
			rotation = rotation * Math3D.RotateZDegrees( value );
			return;
		}

		if( CameraEffectTargetType.FOV == target )
		{
			fov += value;
			return;
		}
	}

}
