/*
 * Sets up the texture module base for a single-channel metallic input that writes to METALLIC and
 * reads the texture's B channel. The constructor fixes the names and channel layout. GrabValues
 * copies the exported inspector settings into the base class's underscore fields.
 */
using Godot;
using static Godot.Mathf;

namespace Welnevio;
[Tool, GlobalClass]
public partial class MetallicModule:TextureModule
{
    public MetallicModule():base()
    {
      _domainName = "metallic";
      _domainScaleName = "metallic";
      _domainOffsetName = "metallicOffset";
      _domainIntensityName = "metallicIntensity";
      _domainValueName = "metallic";
      
      _target = "METALLIC";
      _type = TextureModule.TextureChannelType.ONE;
      _channelSource = TextureModule.TextureChannelSource.B;
      domainScaleDefault = 0;
    }
    
    [Export]
    public TextureModule.TextureFilter filter = TextureFilter.Linear_MipMap_Anisotropic;

    [Export]
    public TextureModule.DomainMode domainMode = DomainMode.Texture_Scale_Offset;

    [Export]
    public bool repeat = true;

    [Export]
    public string uvChannel = "UV";

    [Export]
    public TextureModule.TextureDefault textureDefault;

    [Export]
    public TextureModule.AssignmentType assignmentType;

    /// <summary>
    /// Inspector edits reach the base only through this copy. Base fields not assigned here keep
    /// whatever value the base already holds.
    /// </summary>
    public override
    void
    GrabValues()
    {
      _domainMode = this.domainMode;         
      _textureFilter = this.filter;          
      _repeat = this.repeat;                 
      _textureDefault = this.textureDefault;
      _uvChannel = this.uvChannel;
      _assignmentType = assignmentType;      
    }
}
