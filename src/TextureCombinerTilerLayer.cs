/*
 * Layer that fills the processing rect with its texture, sampled bilinearly at each pixel's
 * rect-relative UV after wrapping it into 0 to 1. The buffer is rebuilt on every call while
 * updateTexture is set, and otherwise only when it is missing.
 */
using System;
using Godot;
using System.Threading.Tasks;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class TextureCombinerTilerLayer:TextureCombinerLayer
  {
    [Export] public Texture2D texture;
    [Export] public Vector2 start = Vector2.Zero;
    [Export] public Vector2 end = Vector2.Zero;
    [Export] public Vector2 fading = Vector2.Zero;
    [Export] public bool updateTexture = true;

    TextureCombinerBuffer textureBuffer;


    public override async Task Process( TextureCombinerProcessingRect processingRect )
    {
      var timer = Async.StartTimer();
      if( updateTexture || textureBuffer == null )
      {
        textureBuffer = TextureCombinerBuffer.From( this.texture );
        timer = await Async.WaitIfExceeded( timer );
      }

      for( int x = 0; x < processingRect.processingWidth; x++)
      for( int y = 0; y < processingRect.processingHeight; y++)
      {
        var uv = processingRect.GetRelativeUV( x, y );
        // A UV outside the rect, such as 1.25, wraps back into the texture as 0.25.
        uv = uv.PosMod(1);

        var textureColor = textureBuffer.SampleBilinearUV( uv );
        processingRect.SetOutputRelative( x, y, textureColor );
      }
    }
  }
}
