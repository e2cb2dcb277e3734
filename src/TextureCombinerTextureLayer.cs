/*
 * Layer that fills the processing rect with its texture, repeated by tiling and shifted by offset.
 * The texture is converted to a buffer on first use, and again on every call while updateTexture
 * is set. Each output pixel's rect-relative UV is transformed, wrapped and sampled bilinearly.
 */
using System;
using Godot;
using System.Threading.Tasks;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class TextureCombinerTextureLayer:TextureCombinerLayer
  {
    [Export] public Texture2D texture;
    [Export] public Vector2 tiling = Vector2.One;
    [Export] public Vector2 offset = Vector2.Zero;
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
        uv *= this.tiling;
        uv += offset;
        // Example: a relative u of 0.75 with tiling 2 and offset 0.1 becomes 1.6, which PosMod
        // wraps to 0.6, so the texture repeats twice across the rect.
        uv = uv.PosMod(1);

        var textureColor = textureBuffer.SampleBilinearUV( uv );
        processingRect.SetOutputRelative( x, y, textureColor );
      }
    }
  }
}
