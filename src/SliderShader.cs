/*
 * Binds a Godot slider shader to typed C# handles. SliderShader holds, as static fields, one
 * reference to the shader resource and one typed name handle per shader parameter; these are
 * created once and shared by every material. SliderMaterial assigns that shader in its constructor
 * and then wraps each handle in a CustomMaterialProperty bound to the new material. Callers then
 * read and write slider parameters through its fields instead of through strings. Adding a
 * parameter takes three matching edits: a handle here, a field below, and a line in the
 * constructor, all of the same kind.
 */
using Godot;

namespace Welnevio
{
  /// <summary>
  /// Only static members, so no instance is ever needed. A handle's kind fixes the C# type of the
  /// matching SliderMaterial property: Float maps to float and Bool to bool. Vector2, Vector4 and
  /// Color each map to the type of the same name, and Sampler2D maps to Texture2D.
  /// </summary>
  public class SliderShader
  {    
    /// <summary>
    /// The path string is the only link to the shader asset, so moving that asset means changing
    /// this path.
    /// </summary>
    static public readonly CachedResource<Shader> shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/UI/Shaders/Slider/Slider.gdshader" );

    /// <summary>
    /// Each handle is built from the string passed to Create, not from the field name, and the two
    /// do not always match character for character: fillUvTransform below is created from
    /// "fillUVTransform". Renaming a field leaves the string unchanged, and so does not change the
    /// parameter the handle addresses.
    /// </summary>
    static public readonly FloatPropertyName opacity = FloatPropertyName.Create( "opacity" );
    static public readonly BoolPropertyName blendLinear = BoolPropertyName.Create( "blendLinear" );
    static public readonly Vector2PropertyName size = Vector2PropertyName.Create( "size" );
    static public readonly FloatPropertyName sharpness = FloatPropertyName.Create( "sharpness" );
    static public readonly FloatPropertyName borderRadius = FloatPropertyName.Create( "borderRadius" );
    static public readonly FloatPropertyName offset = FloatPropertyName.Create( "offset" );
    static public readonly ColorPropertyName fillColor = ColorPropertyName.Create( "fillColor" );
    /// <summary>
    /// Sampler2D handles name the texture parameters; their UV transform handles sit next to them
    /// as Vector4 values.
    /// </summary>
    static public readonly Sampler2DPropertyName fill = Sampler2DPropertyName.Create( "fill" );
    static public readonly Vector4PropertyName fillUvTransform = Vector4PropertyName.Create( "fillUVTransform" );
    static public readonly Sampler2DPropertyName screenFillMultiply = Sampler2DPropertyName.Create( "screenFillMultiply" );
    static public readonly Vector4PropertyName screenfillMultiplyUvTransform = Vector4PropertyName.Create( "screenfillMultiplyUVTransform" );
    static public readonly Vector2PropertyName screenfillMultiplyUvMovement = Vector2PropertyName.Create( "screenfillMultiplyUVMovement" );
    static public readonly FloatPropertyName strokeSize = FloatPropertyName.Create( "strokeSize" );
    static public readonly ColorPropertyName strokeColor = ColorPropertyName.Create( "strokeColor" );
    static public readonly Sampler2DPropertyName stroke = Sampler2DPropertyName.Create( "stroke" );
    static public readonly Vector4PropertyName strokeUvTransform = Vector4PropertyName.Create( "strokeUVTransform" );
    static public readonly Sampler2DPropertyName screenStrokeMultiply = Sampler2DPropertyName.Create( "screenStrokeMultiply" );
    static public readonly Vector4PropertyName screenStrokeMultiplyUvTransform = Vector4PropertyName.Create( "screenStrokeMultiplyUVTransform" );
    /// <summary>
    /// The field and its string share the spelling "Movment"; changing the string changes which
    /// shader parameter this handle addresses.
    /// </summary>
    static public readonly Vector2PropertyName screenStrokeMultiplyUvMovment = Vector2PropertyName.Create( "screenStrokeMultiplyUVMovment" );
    static public readonly Vector2PropertyName sliderSize = Vector2PropertyName.Create( "sliderSize" );
    static public readonly Vector2PropertyName sliderSizeMargins = Vector2PropertyName.Create( "sliderSizeMargins" );
    static public readonly FloatPropertyName sliderBorders = FloatPropertyName.Create( "sliderBorders" );
    static public readonly Vector2PropertyName sliderValue = Vector2PropertyName.Create( "sliderValue" );
    static public readonly ColorPropertyName sliderFillColor = ColorPropertyName.Create( "sliderFillColor" );
    static public readonly ColorPropertyName sliderStrokeColor = ColorPropertyName.Create( "sliderStrokeColor" );
    static public readonly FloatPropertyName sliderStrokeSize = FloatPropertyName.Create( "sliderStrokeSize" );
  }

  [Tool,ScriptPath( "res://addons/welnevio_action_library/Runtime/UI/Shaders/Slider/SliderMaterial.cs")]
  public partial class SliderMaterial:CustomMaterial
  {
    /// <summary>
    /// Each field pairs with the SliderShader handle of the same name and has the C# type that
    /// handle's kind maps to. All of them are readonly and are set only in the constructor.
    /// </summary>
    public readonly CustomMaterialProperty<float> opacity;
    public readonly CustomMaterialProperty<bool> blendLinear;
    public readonly CustomMaterialProperty<Vector2> size;
    public readonly CustomMaterialProperty<float> sharpness;
    public readonly CustomMaterialProperty<float> borderRadius;
    public readonly CustomMaterialProperty<float> offset;
    public readonly CustomMaterialProperty<Color> fillColor;
    public readonly CustomMaterialProperty<Texture2D> fill;
    public readonly CustomMaterialProperty<Vector4> fillUvTransform;
    public readonly CustomMaterialProperty<Texture2D> screenFillMultiply;
    public readonly CustomMaterialProperty<Vector4> screenfillMultiplyUvTransform;
    public readonly CustomMaterialProperty<Vector2> screenfillMultiplyUvMovement;
    public readonly CustomMaterialProperty<float> strokeSize;
    public readonly CustomMaterialProperty<Color> strokeColor;
    public readonly CustomMaterialProperty<Texture2D> stroke;
    public readonly CustomMaterialProperty<Vector4> strokeUvTransform;
    public readonly CustomMaterialProperty<Texture2D> screenStrokeMultiply;
    public readonly CustomMaterialProperty<Vector4> screenStrokeMultiplyUvTransform;
    public readonly CustomMaterialProperty<Vector2> screenStrokeMultiplyUvMovment;
    public readonly CustomMaterialProperty<Vector2> sliderSize;
    public readonly CustomMaterialProperty<Vector2> sliderSizeMargins;
    public readonly CustomMaterialProperty<float> sliderBorders;
    public readonly CustomMaterialProperty<Vector2> sliderValue;
    public readonly CustomMaterialProperty<Color> sliderFillColor;
    public readonly CustomMaterialProperty<Color> sliderStrokeColor;
    public readonly CustomMaterialProperty<float> sliderStrokeSize;

    
    /// <summary>
    /// Godot creates the material through this parameterless constructor, in the editor as well,
    /// since the class is marked Tool. The constructor sets the shader first and then creates one
    /// property wrapper per handle.
    /// </summary>
    public SliderMaterial():base()
    {
      // Every SliderMaterial gets its shader through the single static CachedResource shared by
      // all instances.
      Shader = SliderShader.shader.Get();

      // Each wrapper is given only this material and its own handle, so it acts on this instance's
      // parameters alone.
      opacity = new CustomMaterialProperty<float>( this, SliderShader.opacity );
      blendLinear = new CustomMaterialProperty<bool>( this, SliderShader.blendLinear );
      size = new CustomMaterialProperty<Vector2>( this, SliderShader.size );
      sharpness = new CustomMaterialProperty<float>( this, SliderShader.sharpness );
      borderRadius = new CustomMaterialProperty<float>( this, SliderShader.borderRadius );
      offset = new CustomMaterialProperty<float>( this, SliderShader.offset );
      fillColor = new CustomMaterialProperty<Color>( this, SliderShader.fillColor );
      // Texture parameters use Texture2D on the C# side to match their Sampler2D handles.
      fill = new CustomMaterialProperty<Texture2D>( this, SliderShader.fill );
      fillUvTransform = new CustomMaterialProperty<Vector4>( this, SliderShader.fillUvTransform );
      screenFillMultiply = new CustomMaterialProperty<Texture2D>( this, SliderShader.screenFillMultiply );
      screenfillMultiplyUvTransform = new CustomMaterialProperty<Vector4>( this, SliderShader.screenfillMultiplyUvTransform );
      screenfillMultiplyUvMovement = new CustomMaterialProperty<Vector2>( this, SliderShader.screenfillMultiplyUvMovement );
      strokeSize = new CustomMaterialProperty<float>( this, SliderShader.strokeSize );
      strokeColor = new CustomMaterialProperty<Color>( this, SliderShader.strokeColor );
      stroke = new CustomMaterialProperty<Texture2D>( this, SliderShader.stroke );
      strokeUvTransform = new CustomMaterialProperty<Vector4>( this, SliderShader.strokeUvTransform );
      screenStrokeMultiply = new CustomMaterialProperty<Texture2D>( this, SliderShader.screenStrokeMultiply );
      screenStrokeMultiplyUvTransform = new CustomMaterialProperty<Vector4>( this, SliderShader.screenStrokeMultiplyUvTransform );
      screenStrokeMultiplyUvMovment = new CustomMaterialProperty<Vector2>( this, SliderShader.screenStrokeMultiplyUvMovment );
      sliderSize = new CustomMaterialProperty<Vector2>( this, SliderShader.sliderSize );
      sliderSizeMargins = new CustomMaterialProperty<Vector2>( this, SliderShader.sliderSizeMargins );
      sliderBorders = new CustomMaterialProperty<float>( this, SliderShader.sliderBorders );
      sliderValue = new CustomMaterialProperty<Vector2>( this, SliderShader.sliderValue );
      sliderFillColor = new CustomMaterialProperty<Color>( this, SliderShader.sliderFillColor );
      sliderStrokeColor = new CustomMaterialProperty<Color>( this, SliderShader.sliderStrokeColor );
      // Leaving out one of these assignments would leave that field null, because readonly fields
      // can be assigned only during construction.
      sliderStrokeSize = new CustomMaterialProperty<float>( this, SliderShader.sliderStrokeSize );
    }
  }
}
