/*
 * Builds a new texture whose four channels are each computed from the whole input pixel by the
 * preset's per-channel setting. Each channel is then multiplied and offset by this node's
 * adjustments. On trigger it checks the preset and loads the input texture into a buffer. It fills
 * an equally sized write buffer pixel by pixel, then converts the buffer to an image and saves it
 * with outputFormat.
 */
using System;
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class TextureChannelMixer:Action
  {
    // Texture Settings
    [Export] public string inputTexturePath;
    [Export] public string outputTexturePath;
    [Export] public ImageSaveSettings outputFormat;

    // Channel processing
    [Export] public TextureChannelMixerPreset preset;

    // Channel adjustments
    [ExportGroup("Channel Adjustments")]
    [Export] public float redMultiply = 1;
    [Export] public float redOffset = 0;
    
    [Export] public float greenMultiply = 1;
    [Export] public float greenOffset = 0;
    
    [Export] public float blueMultiply = 1;
    [Export] public float blueOffset = 0;
    
    [Export] public float alphaMultiply = 1;
    [Export] public float alphaOffset = 0;
    
    protected override void _OnTrigger()
    {
      // Any missing channel setting stops the action before any texture is loaded or saved.
      if ( preset == null 
        || preset.red == null 
        || preset.green == null
        || preset.blue == null
        || preset.alpha == null
        )
      {
        Nodes.LogError( this, "The preset is not correctly setup for each channel. Add a preset and for each channel add a setting" );
        return;
      }
      
      var buffer = TextureCombinerBuffer.From
      (
        ResourceLoader.Load<Texture2D>( inputTexturePath ),                    
        0
      );

      // Same width and height as the input, so index i addresses the same pixel in both buffers.
      var writeBuffer = TextureCombinerBuffer.Create( buffer.width, buffer.height );   
      
      Nodes.LogInfo( this, new object[] { "Processing:", inputTexturePath, ">>", buffer.numPixels + " pixels" } );
      
      for ( var i = 0; i < buffer.numPixels; i ++ )
      {
        var originalCol = buffer.GetIndexed( i );

        // Each channel is GetValue times multiply plus offset, e.g. a value of 0.75 with multiply
        // 2 and offset -0.5 gives 1.0. No clamping happens here.
        Color newCol = new Color
        (
          preset.red.GetValue( originalCol ) * redMultiply + redOffset,
          preset.green.GetValue( originalCol ) * greenMultiply + greenOffset,
          preset.blue.GetValue( originalCol ) * blueMultiply + blueOffset,
          preset.alpha.GetValue( originalCol ) * alphaMultiply + alphaOffset
        );

        writeBuffer.SetIndexed( i, newCol );
      }
      
      // Save image
      Nodes.LogInfo( this, new object[] { "Saving:", outputTexturePath } );
      // Whether the preset's alpha setting is assigned is passed as the first flag.
      var img = ((Texture2D) writeBuffer.CreateImageTexture( preset.alpha.isAssigned, false )).GetImage();
      outputFormat.Save( img, outputTexturePath );
    }
  }
}
