/*
 * Shared base for wipe effects: a subclass hands its processor node to InitializeWipe, which feeds
 * the screen color texture into both of its texture slots and orders it after that texture. For
 * each view, subclasses call SetWipeConstants, which writes the gradient-sampled wipe color and
 * the blend weights before the subclass-specific constants.
 */
using System;
using Godot;

namespace Welnevio{
	[Tool]
	[GlobalClass]
	public abstract partial class WipeCompositorEffect:RDGraphCompositorEffect
	{
		[ExportGroup("Wipe", "")]
		[Export(PropertyHint.Range, "0,1")] public float wipeState;
		[Export] public Gradient wipeGradient = new Gradient();
		[ExportGroup("Blend Mode", "")]
		[Export] public float replace = 1.0f;
		[Export] public float add;
		[Export] public float multiply;
		[Export] public float colorize;
		[Export] public bool normalizeBlendWeights = true;

		public Color GetWipeColor()
		{
			var alpha = MathX.Clamp01( wipeState , 0 );
			var color = wipeGradient.Sample( alpha );
			// The clamped state both picks the gradient sample and scales its alpha, so a
			// wipeState of 0.5 on an opaque gradient gives an A of 0.5.
			color.A *= alpha;
			return color;
		}
		
		protected CEG_ImageProcessor wipe;
		protected CEG_ScreenColorTexure screenColorTexture;

		protected void InitializeWipe( CEG_ImageProcessor wipe )
		{
			this.wipe = wipe;
	
			screenColorTexture = new CEG_ScreenColorTexure( graph );
			graph.InitializeNodes();
			wipe.SetTextureSlotInputs( screenColorTexture, screenColorTexture );

			graph.SetProcessOrder( screenColorTexture, wipe );
		}

		protected void SetWipeConstants( params object[] wipeConstants )
		{
			var weights = GetBlendModeWeights();
			var color = GetWipeColor();
			wipe.constants.SetOrAdd( true, color.R, color.G, color.B, color.A, weights.X, weights.Y, weights.Z, weights.W );
			wipe.constants.SetOrAdd( false, wipeConstants );
		}

		public Vector4 GetBlendModeWeights()
		{
			var replace = this.replace;
			var add = this.add;
			var multiply = this.multiply;
			var colorize = this.colorize;
			var weights = new Vector4( replace , add , multiply , colorize );
			
			if ( normalizeBlendWeights )
			{
				var sum = replace + add + multiply + colorize;
				// Normalization makes the weights sum to 1, so a replace of 1 and an add of 1
				// become 0.5 each.
				weights = weights / sum;
			}


			return weights;
		}
	}
}
