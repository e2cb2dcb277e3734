/*
 * Binds a hair-shadow material to the shader exposed by CCHairShadowShader and publishes one
 * typed, read-only property wrapper per shader parameter. The constructor first assigns the
 * material's Shader from CCHairShadowShader.shader, then builds 71 CustomMaterialProperty fields.
 * Each field is given this material and the CCHairShadowShader member of the same name, so every
 * wrapper shares one owner material. Callers reach parameters through these fields rather than by
 * string name. Adding a parameter means a new readonly field plus a matching constructor line.
 */
using Godot;
using Welnevio;

namespace Welnevio;

[Tool]
public partial class CCHairShadowMaterial:CustomMaterial
{
  /// <summary>
  /// Being readonly, each of these fields can be assigned only in the constructor; a field declared
  /// without a constructor line stays null, and any access through it throws a
  /// NullReferenceException.
  /// </summary>
  public readonly CustomMaterialProperty<bool> enabled;
  /// <summary>
  /// The generic argument of each field must equal the one used when it is constructed below, or
  /// the assignment will not compile; the compiler does not check that the right CCHairShadowShader
  /// member is passed.
  /// </summary>
  public readonly CustomMaterialProperty<Color> albedo;
  public readonly CustomMaterialProperty<Texture2D> textureAlbedo;
  /// <summary>
  /// Vector3 appears for only three parameters, this one and the two highlight range fields further
  /// down; the other fields use bool, float, Color or Texture2D.
  /// </summary>
  public readonly CustomMaterialProperty<Vector3> hslOffset;
  public readonly CustomMaterialProperty<Texture2D> textureBlend;
  public readonly CustomMaterialProperty<float> blendAmount;
  public readonly CustomMaterialProperty<float> naturalColors;
  /// <summary>
  /// The opacity group runs from textureOpacity through opacityFarPower: one Texture2D wrapper
  /// followed by eight floats, all constructed in the same order below.
  /// </summary>
  public readonly CustomMaterialProperty<Texture2D> textureOpacity;
  public readonly CustomMaterialProperty<float> opacity;
  public readonly CustomMaterialProperty<float> opacityGamma;
  public readonly CustomMaterialProperty<float> opacityFarScale;
  public readonly CustomMaterialProperty<float> opacityBlur;
  public readonly CustomMaterialProperty<float> opacityBlurFarScale;
  public readonly CustomMaterialProperty<float> opacityFarStart;
  public readonly CustomMaterialProperty<float> opacityFarRange;
  public readonly CustomMaterialProperty<float> opacityFarPower;
  public readonly CustomMaterialProperty<float> extending;
  public readonly CustomMaterialProperty<Texture2D> rootMap;
  public readonly CustomMaterialProperty<Texture2D> flowMap;
  public readonly CustomMaterialProperty<Texture2D> idMap;
  public readonly CustomMaterialProperty<float> diffuseStrength;
  public readonly CustomMaterialProperty<float> vertexColorStrength;
  public readonly CustomMaterialProperty<Color> vertexGreyToColor;
  /// <summary>
  /// The second of the two bool wrappers, alongside enabled; the constructor builds both exactly as
  /// it builds the float and Color wrappers.
  /// </summary>
  public readonly CustomMaterialProperty<bool> activateHairColor;
  public readonly CustomMaterialProperty<float> baseColorMapStrength;
  public readonly CustomMaterialProperty<Color> strandRootColor;
  public readonly CustomMaterialProperty<float> strandRootStrength;
  public readonly CustomMaterialProperty<Color> strandEndColor;
  public readonly CustomMaterialProperty<float> strandEndStrength;
  public readonly CustomMaterialProperty<float> strandGamma;
  public readonly CustomMaterialProperty<float> maximumHighlightAmount;
  public readonly CustomMaterialProperty<float> highlightFadeOutStart;
  public readonly CustomMaterialProperty<float> highlightFadeOutEnd;
  public readonly CustomMaterialProperty<float> highlightFadeOutPower;
  public readonly CustomMaterialProperty<float> highlightFadeOutAmount;
  /// <summary>
  /// The A and B highlight sets have the same shape and order: a Color, a float strength, a Vector3
  /// range, and two floats. A change to one set's fields usually needs the same change in the
  /// other, both here and in the constructor.
  /// </summary>
  public readonly CustomMaterialProperty<Color> highlightAColor;
  public readonly CustomMaterialProperty<float> highlightAStrength;
  public readonly CustomMaterialProperty<Vector3> highlightARange;
  public readonly CustomMaterialProperty<float> highlightAOverlapEnd;
  public readonly CustomMaterialProperty<float> highlightAInvert;
  public readonly CustomMaterialProperty<Color> highlightBColor;
  public readonly CustomMaterialProperty<float> highlightBStrength;
  public readonly CustomMaterialProperty<Vector3> highlightBRange;
  public readonly CustomMaterialProperty<float> highlightBOverlapEnd;
  public readonly CustomMaterialProperty<float> highlightBInvert;
  /// <summary>
  /// Roughness and metallic each appear as a float, a float offset and a Texture2D, in the same
  /// order, so the two groups line up field for field.
  /// </summary>
  public readonly CustomMaterialProperty<float> roughness;
  public readonly CustomMaterialProperty<float> roughnessOffset;
  public readonly CustomMaterialProperty<Texture2D> textureRoughness;
  public readonly CustomMaterialProperty<float> metallic;
  public readonly CustomMaterialProperty<float> metallicOffset;
  public readonly CustomMaterialProperty<Texture2D> textureMetallic;
  public readonly CustomMaterialProperty<float> specular;
  public readonly CustomMaterialProperty<float> specularOpacityAmount;
  public readonly CustomMaterialProperty<float> specularOpacityGamma;
  public readonly CustomMaterialProperty<float> anisotropyRatio;
  public readonly CustomMaterialProperty<Texture2D> textureEmission;
  public readonly CustomMaterialProperty<Color> emission;
  public readonly CustomMaterialProperty<float> emissionEnergy;
  public readonly CustomMaterialProperty<Color> backlight;
  public readonly CustomMaterialProperty<float> albedoToBacklightAmount;
  public readonly CustomMaterialProperty<Texture2D> textureBacklight;
  public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
  /// <summary>
  /// The occlusion group runs from textureAmbientOcclusion to rootBasedOcclusion, the last field;
  /// it is one Texture2D followed by eight floats.
  /// </summary>
  public readonly CustomMaterialProperty<Texture2D> textureAmbientOcclusion;
  public readonly CustomMaterialProperty<float> aoLightAffect;
  public readonly CustomMaterialProperty<float> ambientOcclusion;
  public readonly CustomMaterialProperty<float> aoGamma;
  public readonly CustomMaterialProperty<float> rootOcclusionAmount;
  public readonly CustomMaterialProperty<float> rootOcclusionRange;
  public readonly CustomMaterialProperty<float> endOcclusionAmount;
  public readonly CustomMaterialProperty<float> endOcclusionRange;
  public readonly CustomMaterialProperty<float> rootBasedOcclusion;

  /// <summary>
  /// Builds the complete set of wrappers in one pass; no wrapper is created lazily, so after
  /// construction every field shown is non-null.
  /// </summary>
  public CCHairShadowMaterial()
  {

    // The Shader is set before any wrapper is built, so each wrapper's owner already has its
    // shader when the wrapper receives this material. Each new material reads the shader from
    // CCHairShadowShader.shader again through Get.
    Shader = CCHairShadowShader.shader.Get();

    // Each line passes this material and one CCHairShadowShader member. Passing a different member
    // of the same type would still compile, and the field would then be bound to that other
    // member; for example, swapping highlightAStrength and highlightBStrength here would make each
    // field drive the other highlight's parameter.
    enabled = new CustomMaterialProperty<bool>( this, CCHairShadowShader.enabled );
    albedo = new CustomMaterialProperty<Color>( this, CCHairShadowShader.albedo );
    textureAlbedo = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureAlbedo );
    hslOffset = new CustomMaterialProperty<Vector3>( this, CCHairShadowShader.hslOffset );
    textureBlend = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureBlend );
    blendAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.blendAmount );
    naturalColors = new CustomMaterialProperty<float>( this, CCHairShadowShader.naturalColors );
    textureOpacity = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureOpacity );
    opacity = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacity );
    opacityGamma = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityGamma );
    opacityFarScale = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityFarScale );
    opacityBlur = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityBlur );
    opacityBlurFarScale = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityBlurFarScale );
    opacityFarStart = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityFarStart );
    opacityFarRange = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityFarRange );
    opacityFarPower = new CustomMaterialProperty<float>( this, CCHairShadowShader.opacityFarPower );
    // Line order here follows the field declarations one for one, which makes a missing or
    // duplicated parameter easy to spot; the order is not required by the language, since each
    // line assigns a separate field.
    extending = new CustomMaterialProperty<float>( this, CCHairShadowShader.extending );
    rootMap = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.rootMap );
    flowMap = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.flowMap );
    idMap = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.idMap );
    diffuseStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.diffuseStrength );
    vertexColorStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.vertexColorStrength );
    vertexGreyToColor = new CustomMaterialProperty<Color>( this, CCHairShadowShader.vertexGreyToColor );
    // Bool wrappers are built exactly like the others; only the generic argument differs, and it
    // must match the declared type of CCHairShadowShader.activateHairColor for the call to
    // compile.
    activateHairColor = new CustomMaterialProperty<bool>( this, CCHairShadowShader.activateHairColor );
    baseColorMapStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.baseColorMapStrength );
    strandRootColor = new CustomMaterialProperty<Color>( this, CCHairShadowShader.strandRootColor );
    strandRootStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.strandRootStrength );
    strandEndColor = new CustomMaterialProperty<Color>( this, CCHairShadowShader.strandEndColor );
    strandEndStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.strandEndStrength );
    strandGamma = new CustomMaterialProperty<float>( this, CCHairShadowShader.strandGamma );
    maximumHighlightAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.maximumHighlightAmount );
    highlightFadeOutStart = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightFadeOutStart );
    highlightFadeOutEnd = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightFadeOutEnd );
    highlightFadeOutPower = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightFadeOutPower );
    highlightFadeOutAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightFadeOutAmount );
    // The highlight A lines mirror the highlight B lines that follow; a new highlight parameter
    // needs one line in each block with matching generic types.
    highlightAColor = new CustomMaterialProperty<Color>( this, CCHairShadowShader.highlightAColor );
    highlightAStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightAStrength );
    highlightARange = new CustomMaterialProperty<Vector3>( this, CCHairShadowShader.highlightARange );
    highlightAOverlapEnd = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightAOverlapEnd );
    highlightAInvert = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightAInvert );
    highlightBColor = new CustomMaterialProperty<Color>( this, CCHairShadowShader.highlightBColor );
    highlightBStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightBStrength );
    highlightBRange = new CustomMaterialProperty<Vector3>( this, CCHairShadowShader.highlightBRange );
    highlightBOverlapEnd = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightBOverlapEnd );
    highlightBInvert = new CustomMaterialProperty<float>( this, CCHairShadowShader.highlightBInvert );
    roughness = new CustomMaterialProperty<float>( this, CCHairShadowShader.roughness );
    roughnessOffset = new CustomMaterialProperty<float>( this, CCHairShadowShader.roughnessOffset );
    textureRoughness = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureRoughness );
    metallic = new CustomMaterialProperty<float>( this, CCHairShadowShader.metallic );
    metallicOffset = new CustomMaterialProperty<float>( this, CCHairShadowShader.metallicOffset );
    textureMetallic = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureMetallic );
    specular = new CustomMaterialProperty<float>( this, CCHairShadowShader.specular );
    specularOpacityAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.specularOpacityAmount );
    specularOpacityGamma = new CustomMaterialProperty<float>( this, CCHairShadowShader.specularOpacityGamma );
    anisotropyRatio = new CustomMaterialProperty<float>( this, CCHairShadowShader.anisotropyRatio );
    textureEmission = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureEmission );
    emission = new CustomMaterialProperty<Color>( this, CCHairShadowShader.emission );
    emissionEnergy = new CustomMaterialProperty<float>( this, CCHairShadowShader.emissionEnergy );
    backlight = new CustomMaterialProperty<Color>( this, CCHairShadowShader.backlight );
    albedoToBacklightAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.albedoToBacklightAmount );
    textureBacklight = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureBacklight );
    subsurfaceScatteringStrength = new CustomMaterialProperty<float>( this, CCHairShadowShader.subsurfaceScatteringStrength );
    textureAmbientOcclusion = new CustomMaterialProperty<Texture2D>( this, CCHairShadowShader.textureAmbientOcclusion );
    aoLightAffect = new CustomMaterialProperty<float>( this, CCHairShadowShader.aoLightAffect );
    ambientOcclusion = new CustomMaterialProperty<float>( this, CCHairShadowShader.ambientOcclusion );
    aoGamma = new CustomMaterialProperty<float>( this, CCHairShadowShader.aoGamma );
    rootOcclusionAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.rootOcclusionAmount );
    rootOcclusionRange = new CustomMaterialProperty<float>( this, CCHairShadowShader.rootOcclusionRange );
    endOcclusionAmount = new CustomMaterialProperty<float>( this, CCHairShadowShader.endOcclusionAmount );
    endOcclusionRange = new CustomMaterialProperty<float>( this, CCHairShadowShader.endOcclusionRange );
    // This is the 71st and last assignment, matching the 71 declarations above. Any field added to
    // the declarations needs its line here, or it will remain null after construction.
    rootBasedOcclusion = new CustomMaterialProperty<float>( this, CCHairShadowShader.rootBasedOcclusion );

  }
}
