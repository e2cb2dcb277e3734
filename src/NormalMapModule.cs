/*
 * Sets up the texture module base for an RGB normal map that writes to NORMAL_MAP, with a scalar
 * strength that writes to NORMAL_MAP_DEPTH. The constructor sets the names and the normal flag.
 * GrabValues turns the exported options into base fields and chooses both the domain mode and the
 * strength range.
 */
using Godot;
using static Godot.Mathf;

namespace Welnevio;
[Tool, GlobalClass]
public partial class NormalMapModule:TextureModule
{
    public NormalMapModule():base()
    {
      _type = TextureModule.TextureChannelType.RGB;
      _domainName = "normal";
      _domainScaleName = "normalStrength";
      _domainValueName = "normal";

      _target = "NORMAL_MAP";
      _scaleTarget = "NORMAL_MAP_DEPTH";
      _normal = true;
      _type = TextureModule.TextureChannelType.RGB;
      scaleType = TextureModule.TextureChannelType.SCALAR;
    }
    
    [Export]
    public TextureModule.TextureFilter filter = TextureFilter.Linear_MipMap_Anisotropic;

    [Export]
    public bool useStrength = true;

    [Export]
    public float maximumStrength = 5;
    
    [Export]
    public bool allowNegativeStrength = false;

    [Export]
    public bool repeat = true;

    [Export]
    public string uvChannel = "UV";

    [Export]
    public TextureModule.TextureDefault textureDefault;
    
    public override 
    void
    GrabValues()
    {
        // When useStrength is on, the mode adds a scale uniform (Texture_Scale); when it is off,
        // only the texture is used.
        _domainMode = useStrength ? DomainMode.Texture_Scale : DomainMode.Texture;
        _textureFilter = this.filter;          
        _repeat = this.repeat;  
        _textureDefault = this.textureDefault;  
        _uvChannel = this.uvChannel;
        // Abs makes the sign of maximumStrength irrelevant. For example, -5 gives a max of 5 and a
        // min of -5 when negatives are allowed, and a min of 0 when they are not.
        domainScaleMax = Abs( maximumStrength );
        domainScaleMin = allowNegativeStrength ? - Abs( maximumStrength ) : 0;
    }
}
