/*
 * Runs one compute shader after transparent geometry and keeps its output in a screen-sized
 * texture that can be read back as an image. Each RenderView call resizes the textures, binds
 * screen colour and the buffer, then dispatches. GetImageTexture copies that buffer from the GPU
 * afterwards.
 */
using System;
using System.Threading.Tasks;
using Godot;


namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public abstract partial class AlphaGrabTestEffect : SingleShaderCompositorEffect
	{
		public static readonly string shaderPath = WelnevioCompositorEffect.Path( "AlphaGrabTest/AlphaGrabTestShader.glsl");
		
		private RDTexture _bufferTexture = null;
		private RDTexture _copyTexture = null;
		private bool _grabFlag = false;
		private byte[] _data = null;
		private bool _ready = false;
		private bool _canDraw = true;
		
		protected override void OnConfigure()
		{
			EffectCallbackType = EffectCallbackTypeEnum.PostTransparent;
			_shaderPath = shaderPath;
			// Sets the work-group size used when the compute program is dispatched.
			_groupSize = 32;
		}
		
		public async Task<Texture2D> GetImageTexture( Func<Task> waiter )
		{
			// _bufferTexture stays null until RenderView has run once, so calling this earlier
			// throws here.
			RDTextureFormat textureFormat = _bufferTexture.format;
			Image.Format imageFormat = Image.Format.Rgbah;
			
			// Reads layer 0 as raw bytes, which are read as half-float RGBA at 8 bytes per pixel,
			// so a 1920x1080 buffer gives 16,588,800 bytes.
			byte[] textureData = context.renderingDevice.TextureGetData( _bufferTexture.rid, 0 );
			
			return ImageTexture.CreateFromImage(
			Image.CreateFromData( (int)textureFormat.Width,
								(int)textureFormat.Height,
								false,
								imageFormat,
								textureData )
			) ;
		}

		protected  override void SetConstants()
		{
		}
		
		protected override void RenderView()
		{
			_bufferTexture = RDTexture.EnsureScreenSizeTexture( _bufferTexture, context, true );
			_copyTexture = RDTexture.EnsureScreenSizeTexture( _copyTexture, context, true );
			
			context.AssignScreenColorTexture( null, -1 );
			context.AssignTexture( _bufferTexture, null, -1 );
			context.ProcessComputeProgram();
		}
	}
}
