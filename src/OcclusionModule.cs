/*
 * Sets up a texture module that feeds the AO output of a Godot spatial shader from one texture
 * channel. The constructor fixes the shader names and the target, and GrabValues copies the
 * inspector settings into the underscore fields the module works from.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class OcclusionModule : TextureModule
  {
    [Export]
    public TextureDefault textureDefault;

    [Export]
    public AssignmentType assignmentType;

    [Export]
    public TextureFilter filter = TextureFilter.Linear_MipMap_Anisotropic;

    [Export]
    public DomainMode domainMode = DomainMode.Texture_Scale_Offset;

    [Export] 
    public bool repeat = true;

    [Export]
    public string uvChannel = "UV";

    public OcclusionModule()
    {
      _domainName            = "occlusion";
      _domainScaleName       = "occlusion";
      _domainOffsetName      = "occlusionOffset";
      _domainIntensityName   = "occlusionIntensity";
      _domainValueName       = "occlusion";

      // This is a single-channel read taken from red, so only the R component of the texture
      // reaches AO.
      _target                = "AO";
      _type                  = TextureChannelType.ONE;
      _channelSource         = TextureChannelSource.R;
    }

    public override void GrabValues()
    {
      _domainMode             = domainMode;
      _textureFilter               = filter;
      _repeat                 = repeat;
      _textureDefault          = textureDefault;
      _uvChannel              = uvChannel;
      _assignmentType         = assignmentType;
    }

  }
}
