/*
 * Reads and writes one named parameter on a material. For a ShaderMaterial the name is used
 * directly as a shader uniform. For any other material it is converted to a C# property name and
 * accessed by reflection. The reflected property is cached by material type and converted name,
 * and the converted name is kept in _cSharpName. Subclasses fix the value type and report their
 * global shader parameter type.
 */
using Godot;
using System;
using System.Reflection;
using Welnevio;

namespace Welnevio;



public abstract partial class ShaderPropertyName: Godot.Resource
{
  [Export]
  public string propertyName;

  string _cSharpName;

  public abstract RenderingServer.GlobalShaderParameterType GetParameterType();

  /// <summary>
  /// Reflected properties keyed first by the material's runtime type, then by converted name, so
  /// reflection runs once per pair.
  /// </summary>
  MultiMap<Type, string, PropertyInfo> _propertyInfoCache = new();
  
  public void _Set<[MustBeVariant] T>(Material m, T value)
  {
    var shaderMaterial = m as ShaderMaterial;

    if ( shaderMaterial != null )
    {
      var variant = Variant.From( value );     

      shaderMaterial.SetShaderParameter( propertyName, variant );

      return;
    }

    // Any material that is not a ShaderMaterial is handled by reflection.
    _SetStandardValue( m, value );
  }

  public T _Get <[MustBeVariant] T>(Material material, T fallback = default)
  {
    var shaderMaterial = material as ShaderMaterial;

    if ( shaderMaterial != null )
    {
      // A uniform the material never set reads as the shader's default value.
      return new UniformMember{ name = propertyName }.Get<T>( shaderMaterial );
    }

    return _GetStandardValue<T>( material, fallback );
  }

  protected void _SetStandardValue( Material material ,object value )
  {
    var propertyInfo = _GetProperty( material );     
    
    if ( propertyInfo == null )
    {
      // When no property matches, the write is dropped without an error.
      return;
    }

    propertyInfo.SetValue( material, value );
  }

  protected T _GetStandardValue < T >( Material material ,T fallback )
  {
    var propertyInfo = _GetProperty( material );

    if ( propertyInfo == null )
    {
      return fallback;
    }

    var oc = propertyInfo.GetValue( material );

    return (T) propertyInfo.GetValue( material );
  }

  protected PropertyInfo _GetProperty( Material material )
  {
    Type type = material.GetType();

    // The cache is checked only once a converted name exists, so the first call always computes
    // it.
    if ( _cSharpName != null && _cSharpName != "" )
    {
      if ( _propertyInfoCache.Has( type, _cSharpName ) )
      {
        return _propertyInfoCache[ type ][ _cSharpName ];
      }
    }
    
    if ( !RegexUtility.StartsWithUpperCase ( propertyName ) )
    {
      _cSharpName = GDScriptNames.ToCS( propertyName );

      if ( propertyName.StartsWith( "ao" ) )
      {
        // For names beginning with "ao", the second character of the converted name is also
        // uppercased.
        _cSharpName = _cSharpName[0] + _cSharpName[1].ToString().ToUpper() + _cSharpName.Substring( 2 );
      }
    }
    else
    {
      _cSharpName = propertyName;
    }

    // This is null when the material type has no public property of that name, and the callers
    // treat null as missing.
    var property = type.GetProperty( _cSharpName );
    
    _propertyInfoCache.Set( type, _cSharpName, property );
    
    return _propertyInfoCache[ type ][ _cSharpName ];
  }
  
}




public partial class GetSetShaderPropertyName:ShaderPropertyName
{
  public override RenderingServer.GlobalShaderParameterType GetParameterType()
  {
    return RenderingServer.GlobalShaderParameterType.Bool;
  }
}
