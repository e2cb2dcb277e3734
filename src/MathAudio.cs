using System;

namespace Welnevio
{
	public static class MathAudio
	{
		/// <summary>
		/// 0 dB gives 1, -6 dB about 0.5.
		/// </summary>
		public static float DecibelsToAmplitude( float decibels )
		{
			return MathF.Pow( 10f, decibels / 20f );
		}

		/// <summary>
		/// 1 gives 0 dB, 0.5 about -6 dB; 0 gives negative infinity.
		/// </summary>
		public static float AmplitudeToDecibels( float amplitude )
		{
			return 20f * MathF.Log10( amplitude );
		}
	}
}
