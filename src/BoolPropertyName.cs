/*
 * Bool-typed shader property name: Create records the property name, and Set and Get pass a
 * material and value to the base class's generic _Set and _Get with bool as the type.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class BoolPropertyName:ShaderPropertyName
{
     public override RenderingServer.GlobalShaderParameterType GetParameterType()
     {
        return RenderingServer.GlobalShaderParameterType.Bool;
     }

     public void Set( Material material, bool value )
     {
        _Set<bool>( material, value );
     }
     
      public bool Get( Material material )
     {
        return _Get<bool>( material, false );
     }
    
     public static BoolPropertyName Create( string name )
     {
        return new BoolPropertyName(){ propertyName = name };
     }



}
