/*
 * Builds a noise wipe node at construction, and for each view sends the noise amount, the
 * frequency and an offset that moves as the wipe progresses.
 */
using System;
using Godot;

namespace Welnevio{
	[Tool]
	[GlobalClass]
	public partial class NoiseWipeEffect:WipeCompositorEffect
	{
		[ExportGroup("Noise", "")]
		[Export(PropertyHint.Range, "0,1")] public float noiseAmount = 1.0f;
		[Export(PropertyHint.Range, "0.1,100")] public float noiseFrequency = 10.0f;
		[Export] public Vector2 noisePosition = Vector2.Zero;
		[Export] public Vector2 noiseWipeOffset = Vector2.Zero;

		public NoiseWipeEffect()
		{
			InitializeWipe( new RG_NoiseWipe( graph));
		}

		protected override void ForAllViews()
		{
			// The offset slides by noiseWipeOffset scaled by the wipe alpha, so an alpha of 0.5
			// with an offset of (2,0) adds (1,0).
			var noiseMixOffset = noisePosition + noiseWipeOffset * GetWipeColor().A;
			SetWipeConstants( noiseAmount, noiseFrequency, noiseMixOffset.X, noiseMixOffset.Y );
		}
	}

}
