/*
 * Reads a material's uniform names and types: for a ShaderMaterial from its shader's uniform list,
 * whose entries are dictionaries with "name" and "type" keys, and for any other material from its
 * property list. GetUniformMemberByName rebuilds that whole list on every call and searches it by
 * name.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  public static class Shaders
  {
    public static List<string> GetUniformNames( Shader shader )
    {
      var names = new List<string>();

      foreach ( var u in shader.GetShaderUniformList() )
      {
        names.Add( (string) u.AsGodotDictionary()[ "name" ] );
      }

      return names;
    }

    /// <summary>
    /// The uniforms of a ShaderMaterial's shader, or the stored editor properties of any other
    /// material, such as albedo_color of a StandardMaterial3D.
    /// </summary>
    public static List<UniformMember> GetUniformMembers( Material material )
    {
      var members = new List<UniformMember>();

      var shaderMaterial = material as ShaderMaterial;

      if ( shaderMaterial != null )
      {
        // A ShaderMaterial without a shader gives an empty list instead of falling back to its
        // properties.
        if ( shaderMaterial.Shader == null )
        {
          return members;
        }

        foreach ( var u in shaderMaterial.Shader.GetShaderUniformList() )
        {
          var d = u.AsGodotDictionary();
          members.Add( new UniformMember{ name = (string) d[ "name" ], type = (Variant.Type)(int) d[ "type" ] } );
        }

        return members;
      }

      var storedInEditor = PropertyUsageFlags.Storage | PropertyUsageFlags.Editor;

      foreach ( var p in material.GetPropertyList() )
      {
        var usage = (PropertyUsageFlags)(int) p[ "usage" ];

        // Both flags must be set; a property flagged with only one of them is skipped.
        if ( ( usage & storedInEditor ) != storedInEditor )
        {
          continue;
        }

        members.Add( new UniformMember{ name = (string) p[ "name" ], type = (Variant.Type)(int) p[ "type" ] } );
      }

      return members;
    }

    public static UniformMember GetUniformMemberByName( Material material, string name )
    {
      // No match gives UniformMember's default value.
      return GetUniformMembers( material ).Find( u => u.name == name );
    }
  }
}
