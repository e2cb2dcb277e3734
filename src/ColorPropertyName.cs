/*
 * Color-typed shader property name whose Set and Get pass Color values through the base class's
 * generic _Set and _Get.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ColorPropertyName:ShaderPropertyName
{
     /// <summary>
     /// Shared albedo instance, built once through Create when the type is first initialized.
     /// </summary>
     public static readonly ColorPropertyName albedo = Create( "albedo");
     public override RenderingServer.GlobalShaderParameterType GetParameterType()
     {
        return RenderingServer.GlobalShaderParameterType.Color;
     }

     public void Set( Material material, Color value )
     {
        _Set<Color>( material, value );
     }
     
      public Color Get( Material material )
     {
        return _Get<Color>( material, Godot.Colors.Black );
     }
    
     public static ColorPropertyName Create( string name )
     {
        return new ColorPropertyName(){ propertyName = name };
     }


}
