/*
 * Lets an AlbedoModule serve as an RGB overlay layer. GetLayerCode renames the module's domain to
 * the given name and points its target at the current value. It then clears the module's uniform
 * group and returns the shader code of the first variant, or null when there are no variants.
 */
using Godot;
using System;
using System.Collections.Generic;


namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class AlbedoOverlayLayer : SpatialOverlayLayer
  {
    [Export] public AlbedoModule layer = new AlbedoModule();

    public AlbedoOverlayLayer()
    {
      this.channelType = SpatialOverlayLayer.ChannelType.RGB;
    }

    public override List<ShaderCode> GetLayerCode(ShaderGenerationContext context, String name, String currentValueName )
    {
      layer.SetDomainNames( name, true, true, true, true );
      layer._target = currentValueName;

      layer.uniformGroup = "";

      List<ShaderVariant> variants = layer.GetVariants( context );

      if ( variants == null || variants.Count == 0 )
      {
        return null;
      }

      return variants[ 0 ].shaderCode;
    }
  }
}
