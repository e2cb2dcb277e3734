using Godot;
using System;

namespace Welnevio
{
	public class Smoother
	{
		float _remainingDelta = 0;

		/// <summary>
		/// Moves value toward target by coefficient (0..1) once for every full stepDelta of time
		/// passed, so the result does not depend on the frame rate. Time left over is kept for the
		/// next call.
		/// </summary>
		public float SmoothWithCoefficient( float value, float target, float coefficient, float delta, float stepDelta )
		{
			_remainingDelta += delta;

			while ( _remainingDelta >= stepDelta )
			{
				value += ( target - value ) * coefficient;
				_remainingDelta -= stepDelta;
			}

			return value;
		}

		/// <summary>
		/// Exponential smoothing toward target that is independent of the frame rate: strength 0
		/// keeps value, larger strengths follow target faster.
		/// </summary>
		public static Vector3 SmoothTimeVariant( Vector3 value, Vector3 target, float delta, float strength )
		{
			var amount = 1f - MathF.Exp( - strength * delta );
			return value + ( target - value ) * amount;
		}
	}
}
