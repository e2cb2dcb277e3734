/*
 * Builds Godot shader source text for modules that are stored as resources. Subclasses override
 * GetVariants to return ShaderVariant objects, each holding a list of ShaderCode pieces. The
 * static helpers wrap plain strings into StringShaderCode lists and then into single-variant
 * lists. The helpers also format include lines, uniform groups, uniforms and varyings. Two cache
 * strings are derived by reflection from the exported members, so modules with equal settings
 * produce equal text.
 */
using System.Security;
using System.Collections.Generic;
using Godot;
using System.Linq;
using System;

namespace Welnevio
{
  [GlobalClass, Tool]
  public abstract partial class ShaderGenerationModule:Resource
  {
    /// <summary>
    /// Default for CodeIsSortable; ToUnsortableCode sets the same-named flag on code pieces
    /// instead.
    /// </summary>
    public bool sortableCode = true;
    
    public string uniformGroup;

    /// <summary>
    /// Ignores the phase unless a subclass overrides it, so one flag answers for every phase.
    /// </summary>
    public virtual bool CodeIsSortable( ShaderPhase phase )
    {
      return this.sortableCode;
    }


    public virtual List<string> GetVariantNames()
    {
      return new List<string>{""};
    }

    /// <summary>
    /// A module that does not override this contributes no variants.
    /// </summary>
    public virtual List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
      return new List<ShaderVariant>();
    }


    /// <summary>
    /// The params array is copied into a new list, so later changes to the array do not reach the
    /// variant.
    /// </summary>
    public static ShaderVariant ToVariant( params ShaderCode[] code )
    {
      return new ShaderVariant{ shaderCode = code.ToList() };
    }

    public static List<ShaderVariant> ToVariants( params ShaderCode[] code )
    {
      return Lists.From<ShaderVariant>( ToVariant( code ) );
    }

    /// <summary>
    /// Produces "[ FullTypeName ]  { "a":1, "b":2 } " from the exported members. Sort orders the
    /// name/JSON pairs by name first, so field declaration order does not change the text. Newlines
    /// are removed, so multi-line JSON values collapse onto one line.
    /// </summary>
    public string GetShaderCacheData()
    {
      string _type = "[ " + this.GetType().FullName + " ]";

      var members = ReflectionHelper.GetExportedMembersAsJSON( this );
      members.Sort();

      string data = Lists.Map( members, (t) => { return "\"" + t.Item1 + "\":" + t.Item2; } ).Join( ", " );

      return ( _type + " { " + data + " } " ).Replace( "\n", "" ); ;
    }

    /// <summary>
    /// Differs from GetShaderCacheData in three ways: it uses only the first three letters of the
    /// short type name, lowercased; it keeps newlines; and it hashes the member text. The type name
    /// must have at least three characters, or Substring throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetShaderCacheHash()
    {
      var t = this.GetType().Name.Substring( 0, 3 ).ToLower();

      var members = ReflectionHelper.GetExportedMembersAsJSON( this );
      members.Sort();

      string data = " { " + Lists.Map( members, (t) => { return "\"" + t.Item1 + "\":" + t.Item2; } ).Join( ", " ) + " } ";


      // The hash is the prefix plus a SHA-256 of the serialized settings, so settings with different
      // text give different values.
      return t + "." + data.Sha256Text();
    }

    public static List<ShaderCode> IncludeFromLibrary( string path )
    {
      return ToCode( @"#include ""res://addons/welnevio_action_library/Runtime/Shading/Library/" + path + ".gdshaderinc\"\n" );
    }

    public static List<ShaderCode> IncludeTransformLibrary()
    {
      return IncludeFromLibrary( "Transform" );
    }
    
    public static List<ShaderCode> IncludeDepthLibrary()
    {
      return IncludeFromLibrary( "Depth" );
    }

    public static List<ShaderCode> IncludeCamerasLibrary()
    {
      return IncludeFromLibrary( "Cameras" );
    }

    public static List<ShaderCode> IncludeNoiseLibrary()
    {
      return IncludeFromLibrary( "Noise" );
    }

    public static List<ShaderCode> IncludeDitheringLibrary()
    {
      return IncludeFromLibrary( "Dithering" );
    }

    public static List<ShaderCode> IncludeSDFLibrary()
    {
      return IncludeFromLibrary( "SDF" );
    }


    public static List<ShaderCode> IncludeMathLibrary()
    {
      return IncludeFromLibrary( "Math" );
    }

    public static List<ShaderCode> IncludeLightLibrary()
    {
      return IncludeFromLibrary( "Light" );
    }

    public static List<ShaderCode> IncludeUVLibrary()
    {
      return IncludeFromLibrary( "UV" );
    }

    public static List<ShaderCode> IncludeColorsLibrary()
    {
      return IncludeFromLibrary( "Colors" );
    }

    public static List<ShaderCode> IncludeBillboardLibrary()
    {
      return IncludeFromLibrary( "Billboard" );
    }

    public static ShaderVariant ToVariant( List<ShaderCode> code )
    {
      return new ShaderVariant{ shaderCode = code };
    }

    public static List<ShaderVariant> ToVariants( List<ShaderCode> code )
    {
      return Lists.From<ShaderVariant>( ToVariant( code ) );
    }

    public static List<ShaderVariant> ToVariants( params string[] values )
    {
      return ToVariants( ToCode( values ) );
    }

    /// <summary>
    /// All strings are concatenated with no separator into a single StringShaderCode, so callers
    /// must supply their own newlines.
    /// </summary>
    public static List<ShaderCode> ToCode( params string[] values )
    {
      return Lists.From<ShaderCode>( new StringShaderCode( Lists.From<string>( values ).Join("")) );
    }

    public static List<ShaderCode> ToCode( string value )
    {
      return Lists.From<ShaderCode>( new StringShaderCode( value ) );
    }

    /// <summary>
    /// Each piece from ToCode is flagged, and ToCode yields one piece. The whole string therefore
    /// keeps its position whenever the flag is honoured.
    /// </summary>
    public static List<ShaderCode> ToUnsortableCode( string value )
    {
      var code = ToCode( value );
      code.ForEach( (c) => c.sortableCode = false );
      return code;
    }

    /// <summary>
    /// Emits a header comment, a group_uniforms line, the indented value and a closing
    /// group_uniforms line, all as one code piece. Dots in the name are dropped first, so the only
    /// dot left is the one joining uniformGroup and name. For example, uniformGroup "Surface" with
    /// name "Noise.A" gives the group "Surface.NoiseA".
    /// </summary>
    public List<ShaderCode> AsUniformGroup( string name, string value )
    {
      name = name.Replace( ".", "" );

      // A null or empty uniformGroup leaves the name unprefixed.
      if ( uniformGroup != null && uniformGroup != "" )
      {
        name = this.uniformGroup + "." + name;
      }
      
      string _name = RegexUtility.UpperCaseAndWide( name );

      string indentedValue = RegexUtility.Indent( value, "      ", false );

      return ToCode( RegexUtility.Indent
      (
        "      \n      // [ " + _name + " ] \n      group_uniforms " + name + "; \n\n      " + 
        indentedValue + 
        "\n      \n      group_uniforms;      \n      "
        , "", true
      ) );
    }

    /// <summary>
    /// Unlike the string overload, the given pieces are not merged. Start and end become separate
    /// pieces around them, so each inner piece keeps its own sortability.
    /// </summary>
    public List<ShaderCode> AsUniformGroup( string name, List<ShaderCode> code )
    {
      name = name.Replace( ".", "" );

      if ( uniformGroup != null && uniformGroup != "" )
      {
        name = this.uniformGroup + "." + name;
      }  

      string _name = RegexUtility.UpperCaseAndWide( name );

      var start = 
        "      \n      // [ " + _name + " ] \n      group_uniforms " + name + "; \n     \n      ";
      
      var end = "      \n     \n      \n      group_uniforms;      \n      ";

      return Lists.FromLists( ToCode( RegexUtility.Indent( start, "", true ) ), code, ToCode( RegexUtility.Indent( end, "", true ) ) );
    }

    /// <summary>
    /// Neither the dot stripping nor the uniformGroup prefix is applied here. The caller must later
    /// add EndUniformGroup, whose bare group_uniforms line closes the group.
    /// </summary>
    public List<ShaderCode> StartUniformGroup( string name )
    {
      string _name = RegexUtility.UpperCaseAndWide( name );

      var start = 
        "      \n      // [ " + _name + " ] \n      group_uniforms " + name + "; \n     \n      ";

      return ToCode( RegexUtility.Indent( start, "", true ) );
    }

    public List<ShaderCode> EndUniformGroup()
    {
      var end = "      \n      group_uniforms;      \n      ";

      return ToCode( RegexUtility.Indent( end, "", true ) );
    }

    public static List<ShaderCode> ToInnerBlock( string name, string block )
    {
      string _name = RegexUtility.UpperCaseAndWide( name );

      string indentedBlock = RegexUtility.Indent( block, "      ", false );

      return ToCode( RegexUtility.Indent
      (
        "\n\n      // [ " + _name + " ]\n\n      " + indentedBlock + "\n\n      "

        , "  ", true
      ) );
    } 

    public static List<ShaderCode> ToCode( List<string> values )
    {
      return Lists.From<ShaderCode>( new StringShaderCode( Lists.From<string>( values ).Join("")) );
    }


    /// <summary>
    /// Only FloatProperty and Vector2Property are handled. Any other property type, including null,
    /// returns null, so callers must check the result before inserting it.
    /// </summary>
    public static string UniformFor( ShaderProperty property )
    {
      var x = property as FloatProperty;
      if ( x != null )
      {
        return Uniform( x );
      }

      var y = property as Vector2Property;
      if ( y != null )
      {
        return Uniform( y );
      }

      return null;
    }

    public static string Uniform( FloatProperty property )
    {
      // The uniform is declared under the property's own name, which shader code must use to read
      // it.
      string name = property.propertyName.propertyName;
      string value = property.value._G();

      return "uniform float " + name + " = " + value + ";";
    }

    public static string Uniform( Vector2Property property )
    {
      string name = property.propertyName.propertyName;
      var value = property.value;
      string vx = value.X._G();
      string vy = value.Y._G();

      return "uniform vec2 " + name + " = vec2( " + vx +", " + vy + ");";
    }


    public static string Uniform( string name, float value )
    {
      return "uniform float " + name + " = " + value._G() + ";";
    }

    /// <summary>
    /// Forwards to the range overload with min 0 and max 1. The result is a hint_range( 0, 1)
    /// declaration carrying the given default.
    /// </summary>
    public static string Uniform01( string name, float value )
    {
      return Uniform( name, value, 0, 1 );
    }

    public static string Uniform( string name, float value, float min, float max )
    {
      return "uniform float " + name + ":hint_range( " + min._G() + ", " + max._G() + ") = " + value._G() + ";";
    }
    
    public static string UniformSampler( string name, string hints )
    {
      return "uniform sampler2D " + name + ":" + hints + ";";
    }

    /// <summary>
    /// The source_color hint makes Godot treat the vec4 as a colour. All four channels, including
    /// alpha, become the default.
    /// </summary>
    public static string Uniform( string name, Color color )
    {
      return "uniform vec4 " + name + ":source_color = vec4( " + color.R._G() + ", " + color.G._G() + ", " + color.B._G() + ", " + color.A._G() + ");";
    }

    public static string Uniform( string name, Vector3 vec )
    {
      return "uniform vec3 " + name + " = vec3( " + vec.X._G() + ", " + vec.Y._G() + ", " + vec.Z._G() + ");";
    }

    public static string Varying( string type, string name )
    {
      return "varying " + type + " " + name +";";
    }

    public static string VaryingFloat( string name )
    {
      return Varying( "float", name );
    }

    public static string VaryingVec2( string name )
    {
      return Varying( "vec2", name );
    }

    public static string VaryingVec3( string name )
    {
      return Varying( "vec3", name );
    }

    public static string VaryingVec4( string name )
    {
      return Varying( "vec4", name );
    }

    public static string Uniform( string name, Vector4 vec )
    {
      return "uniform vec4 " + name + " = vec4( " + vec.X._G() + ", " + vec.Y._G() + ", " + vec.Z._G() + ", " + vec.W._G() + ");";
    }

    /// <summary>
    /// The sampler names are fixed, so shader code that samples the depth, screen or
    /// normal-roughness texture must use these exact identifiers. Emitting one of these uniforms
    /// twice in a shader declares the same name twice.
    /// </summary>
    public static string DepthTextureUniform()
    {
      return UniformSampler( "depthTexture", "hint_depth_texture, repeat_disable, filter_nearest" );
    }

    public static string ScreenTextureUniform()
    {
      return UniformSampler( "screenTexture", "hint_screen_texture, repeat_disable, filter_linear" );
    }

    public static string NormalRoughnessTextureUniform()
    {
      return UniformSampler( "normalRoughness", "hint_normal_roughness_texture, repeat_disable, filter_linear" );
    }
  }
}
