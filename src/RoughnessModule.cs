/*
 * Sets up a texture module that feeds the ROUGHNESS output of a Godot spatial shader from one
 * texture channel. It has the same settings as the occlusion module, plus a clamp flag that
 * GrabValues also copies.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  [GlobalClass]
  public partial class RoughnessModule : TextureModule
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

    [Export] 
    public bool clamp = true;

    public RoughnessModule()
    {
      _domainName            = "roughness";
      _domainScaleName       = "roughness";
      _domainOffsetName      = "roughnessOffset";
      _domainIntensityName   = "roughnessIntensity";
      _domainValueName       = "roughness";

      _target                = "ROUGHNESS";
      _type                  = TextureChannelType.ONE;
      // This reads green where the occlusion module reads red, so the two modules can take
      // different channels of one texture.
      _channelSource         = TextureChannelSource.G;
    }

    public override void GrabValues()
    {
      _domainMode             = domainMode;
      _textureFilter               = filter;
      _repeat                 = repeat;
      _textureDefault          = textureDefault;
      _uvChannel              = uvChannel;
      _assignmentType         = assignmentType;
      // Unlike the occlusion module, this also copies clamp. Inspector edits reach the underscore
      // fields only through this copy.
      _clamp                  = clamp;
    }    
  }
}
