/*
 * Builds a Godot hair material that holds one typed property handle for each shader parameter. The
 * constructor first assigns the shader held by the static CachedResource on CCHairDiscardShader.
 * It then creates each handle from this material and the matching parameter name on that same
 * class, so fields and names pair up one to one. All handles are readonly and set only in the
 * constructor, so each stays bound to the instance that made it for its whole life. The [Tool]
 * attribute lets Godot run the script inside the editor as well as in a running game.
 */
using Godot;

namespace Welnevio
{
  [Tool]
  public partial class CCHairDiscardMaterial:CustomMaterial
  {
    /// <summary>
    /// Each field is a typed handle for one shader parameter, and its type argument is the C# value
    /// kind that parameter takes: Texture2D for textures, Vector3 for three-component values, Color
    /// for colors and bool for toggles. Because the fields are readonly, code outside the
    /// constructor can read a handle but cannot replace it with one bound to another material or
    /// name.
    /// </summary>
    public readonly CustomMaterialProperty<bool>        enabled;
    public readonly CustomMaterialProperty<Color>       albedo;
    public readonly CustomMaterialProperty<Texture2D>   textureAlbedo;
    public readonly CustomMaterialProperty<Vector3>     hslOffset;
    public readonly CustomMaterialProperty<Texture2D>   textureBlend;
    public readonly CustomMaterialProperty<float>       blendAmount;
    public readonly CustomMaterialProperty<float>       naturalColors;
    public readonly CustomMaterialProperty<Texture2D>   textureOpacity;
    public readonly CustomMaterialProperty<float>       opacity;
    public readonly CustomMaterialProperty<float>       opacityGamma;
    /// <summary>
    /// The spelling alphaDiscardTreshold is kept as is because the constructor reads a member with
    /// the same spelling on CCHairDiscardShader. Renaming that shader member without updating the
    /// reference stops the code from compiling.
    /// </summary>
    public readonly CustomMaterialProperty<float>       alphaDiscardTreshold;
    public readonly CustomMaterialProperty<Texture2D>   rootMap;
    public readonly CustomMaterialProperty<Texture2D>   flowMap;
    public readonly CustomMaterialProperty<Texture2D>   idMap;
    public readonly CustomMaterialProperty<float>       diffuseStrength;
    public readonly CustomMaterialProperty<float>       vertexColorStrength;
    public readonly CustomMaterialProperty<Color>       vertexGreyToColor;
    public readonly CustomMaterialProperty<bool>        activateHairColor;
    public readonly CustomMaterialProperty<float>       baseColorMapStrength;
    public readonly CustomMaterialProperty<Color>       strandRootColor;
    public readonly CustomMaterialProperty<float>       strandRootStrength;
    public readonly CustomMaterialProperty<Color>       strandEndColor;
    public readonly CustomMaterialProperty<float>       strandEndStrength;
    public readonly CustomMaterialProperty<float>       strandGamma;
    public readonly CustomMaterialProperty<float>       maximumHighlightAmount;
    public readonly CustomMaterialProperty<float>       highlightFadeOutStart;
    public readonly CustomMaterialProperty<float>       highlightFadeOutEnd;
    public readonly CustomMaterialProperty<float>       highlightFadeOutPower;
    public readonly CustomMaterialProperty<float>       highlightFadeOutAmount;
    /// <summary>
    /// The highlight A fields and the highlight B fields form two parallel sets of five with the
    /// same value kinds in the same order: a Color, a float strength, a Vector3 range and two more
    /// floats.
    /// </summary>
    public readonly CustomMaterialProperty<Color>       highlightAColor;
    public readonly CustomMaterialProperty<float>       highlightAStrength;
    public readonly CustomMaterialProperty<Vector3>     highlightARange;
    public readonly CustomMaterialProperty<float>       highlightAOverlapEnd;
    public readonly CustomMaterialProperty<float>       highlightAInvert;
    public readonly CustomMaterialProperty<Color>       highlightBColor;
    public readonly CustomMaterialProperty<float>       highlightBStrength;
    public readonly CustomMaterialProperty<Vector3>     highlightBRange;
    public readonly CustomMaterialProperty<float>       highlightBOverlapEnd;
    public readonly CustomMaterialProperty<float>       highlightBInvert;

    /// <summary>
    /// The fields below the blank line are assigned in the constructor in the same order, after a
    /// matching blank line, so the declaration list and the assignment list can be compared line by
    /// line.
    /// </summary>
    public readonly CustomMaterialProperty<float>       roughness;
    public readonly CustomMaterialProperty<float>       roughnessOffset;
    public readonly CustomMaterialProperty<Texture2D>   textureRoughness;
    public readonly CustomMaterialProperty<float>       metallic;
    public readonly CustomMaterialProperty<float>       metallicOffset;
    public readonly CustomMaterialProperty<Texture2D>   textureMetallic;
    public readonly CustomMaterialProperty<float>       specular;
    public readonly CustomMaterialProperty<float>       specularOpacityAmount;
    public readonly CustomMaterialProperty<float>       specularOpacityGamma;
    public readonly CustomMaterialProperty<float>       anisotropyRatio;
    public readonly CustomMaterialProperty<Texture2D>   textureEmission;
    public readonly CustomMaterialProperty<Color>       emission;
    public readonly CustomMaterialProperty<float>       emissionEnergy;
    public readonly CustomMaterialProperty<Color>       backlight;
    public readonly CustomMaterialProperty<float>       albedoToBacklightAmount;
    public readonly CustomMaterialProperty<Texture2D>   textureBacklight;
    public readonly CustomMaterialProperty<float>       subsurfaceScatteringStrength;
    public readonly CustomMaterialProperty<Texture2D>   textureAmbientOcclusion;
    public readonly CustomMaterialProperty<float>       aoLightAffect;
    public readonly CustomMaterialProperty<float>       ambientOcclusion;
    public readonly CustomMaterialProperty<float>       aoGamma;
    public readonly CustomMaterialProperty<float>       rootOcclusionAmount;
    public readonly CustomMaterialProperty<float>       rootOcclusionRange;
    public readonly CustomMaterialProperty<float>       endOcclusionAmount;
    public readonly CustomMaterialProperty<float>       endOcclusionRange;
    public readonly CustomMaterialProperty<float>       rootBasedOcclusion;

    /// <summary>
    /// Godot creates script instances through a parameterless constructor, for example when it
    /// loads a saved material or builds one in the editor. This constructor must therefore stay
    /// parameterless and do all of its setup itself.
    /// </summary>
    public CCHairDiscardMaterial():base()
    {
      // The shader is set before any handle exists, so the material already carries it by the time
      // each handle receives this. Get is called on a static field, so every instance asks the
      // same CachedResource object instead of loading the file by its own path.
      Shader = CCHairDiscardShader.shader.Get();
      // Target-typed new takes the type argument from the field, so enabled becomes a
      // CustomMaterialProperty<bool> built from this and CCHairDiscardShader.enabled. A new
      // parameter needs a field above, a line here and a name on the shader class. A readonly
      // field left out here stays null for the life of the object.
      enabled                       = new( this, CCHairDiscardShader.enabled);
      albedo                        = new( this, CCHairDiscardShader.albedo);
      textureAlbedo                 = new( this, CCHairDiscardShader.textureAlbedo);
      hslOffset                     = new( this, CCHairDiscardShader.hslOffset);
      textureBlend                  = new( this, CCHairDiscardShader.textureBlend);
      blendAmount                   = new( this, CCHairDiscardShader.blendAmount);
      naturalColors                 = new( this, CCHairDiscardShader.naturalColors);
      textureOpacity                = new( this, CCHairDiscardShader.textureOpacity);
      opacity                       = new( this, CCHairDiscardShader.opacity);
      opacityGamma                  = new( this, CCHairDiscardShader.opacityGamma);
      alphaDiscardTreshold          = new( this, CCHairDiscardShader.alphaDiscardTreshold);
      rootMap                       = new( this, CCHairDiscardShader.rootMap);
      flowMap                       = new( this, CCHairDiscardShader.flowMap);
      idMap                         = new( this, CCHairDiscardShader.idMap);
      diffuseStrength               = new( this, CCHairDiscardShader.diffuseStrength);
      vertexColorStrength           = new( this, CCHairDiscardShader.vertexColorStrength);
      vertexGreyToColor             = new( this, CCHairDiscardShader.vertexGreyToColor);
      activateHairColor             = new( this, CCHairDiscardShader.activateHairColor);
      baseColorMapStrength          = new( this, CCHairDiscardShader.baseColorMapStrength);
      strandRootColor               = new( this, CCHairDiscardShader.strandRootColor);
      strandRootStrength            = new( this, CCHairDiscardShader.strandRootStrength);
      strandEndColor                = new( this, CCHairDiscardShader.strandEndColor);
      strandEndStrength             = new( this, CCHairDiscardShader.strandEndStrength);
      strandGamma                   = new( this, CCHairDiscardShader.strandGamma);
      maximumHighlightAmount        = new( this, CCHairDiscardShader.maximumHighlightAmount);
      highlightFadeOutStart         = new( this, CCHairDiscardShader.highlightFadeOutStart);
      highlightFadeOutEnd           = new( this, CCHairDiscardShader.highlightFadeOutEnd);
      highlightFadeOutPower         = new( this, CCHairDiscardShader.highlightFadeOutPower);
      highlightFadeOutAmount        = new( this, CCHairDiscardShader.highlightFadeOutAmount);
      highlightAColor               = new( this, CCHairDiscardShader.highlightAColor);
      highlightAStrength            = new( this, CCHairDiscardShader.highlightAStrength);
      highlightARange               = new( this, CCHairDiscardShader.highlightARange);
      highlightAOverlapEnd          = new( this, CCHairDiscardShader.highlightAOverlapEnd);
      highlightAInvert              = new( this, CCHairDiscardShader.highlightAInvert);
      highlightBColor               = new( this, CCHairDiscardShader.highlightBColor);
      highlightBStrength            = new( this, CCHairDiscardShader.highlightBStrength);
      highlightBRange               = new( this, CCHairDiscardShader.highlightBRange);
      highlightBOverlapEnd          = new( this, CCHairDiscardShader.highlightBOverlapEnd);
      highlightBInvert              = new( this, CCHairDiscardShader.highlightBInvert);

      // The handles for the second block are created one line each, in the order the fields are
      // declared, just as in the block above.
      roughness                     = new( this, CCHairDiscardShader.roughness);
      roughnessOffset               = new( this, CCHairDiscardShader.roughnessOffset);
      textureRoughness              = new( this, CCHairDiscardShader.textureRoughness);
      metallic                      = new( this, CCHairDiscardShader.metallic);
      metallicOffset                = new( this, CCHairDiscardShader.metallicOffset);
      textureMetallic               = new( this, CCHairDiscardShader.textureMetallic);
      specular                      = new( this, CCHairDiscardShader.specular);
      specularOpacityAmount         = new( this, CCHairDiscardShader.specularOpacityAmount);
      specularOpacityGamma          = new( this, CCHairDiscardShader.specularOpacityGamma);
      anisotropyRatio               = new( this, CCHairDiscardShader.anisotropyRatio);
      textureEmission               = new( this, CCHairDiscardShader.textureEmission);
      emission                      = new( this, CCHairDiscardShader.emission);
      emissionEnergy                = new( this, CCHairDiscardShader.emissionEnergy);
      backlight                     = new( this, CCHairDiscardShader.backlight);
      albedoToBacklightAmount       = new( this, CCHairDiscardShader.albedoToBacklightAmount);
      textureBacklight              = new( this, CCHairDiscardShader.textureBacklight);
      subsurfaceScatteringStrength  = new( this, CCHairDiscardShader.subsurfaceScatteringStrength);
      textureAmbientOcclusion       = new( this, CCHairDiscardShader.textureAmbientOcclusion);
      aoLightAffect                 = new( this, CCHairDiscardShader.aoLightAffect);
      ambientOcclusion              = new( this, CCHairDiscardShader.ambientOcclusion);
      aoGamma                       = new( this, CCHairDiscardShader.aoGamma);
      rootOcclusionAmount           = new( this, CCHairDiscardShader.rootOcclusionAmount);
      rootOcclusionRange            = new( this, CCHairDiscardShader.rootOcclusionRange);
      endOcclusionAmount            = new( this, CCHairDiscardShader.endOcclusionAmount);
      endOcclusionRange             = new( this, CCHairDiscardShader.endOcclusionRange);
      // rootBasedOcclusion is the last handle created. After it, every declared field is non-null,
      // because each of the sixty-five fields has exactly one assignment in this constructor.
      rootBasedOcclusion            = new( this, CCHairDiscardShader.rootBasedOcclusion);
    }
  }
}
