/*
 * Members are looked up by walking from the runtime type up its base types, with each step seeing
 * only what that type declares. This is how private members of base classes are found, and why the
 * most derived declaration of a name wins. Fields are tried before properties, and indexers are
 * never matched. GetValue and SetValue pass values through ConvertTo, which turns numbers and
 * strings into the member's type. GetExportedMembersAsJSON and ToJSON call each other and share
 * one visited set, so an object already being written is not expanded again.
 */
using Godot;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Welnevio
{
  /// <summary>
  /// Reading and writing members by name, creating instances of runtime types, and listing
  /// members. Members are the instance fields and properties of the type and its base types,
  /// public or not.
  /// </summary>
  public static class ReflectionHelper
  {
    /// <summary>
    /// Static members are never found. Each lookup adds DeclaredOnly to these flags, so every step
    /// of the base walk sees only its own members.
    /// </summary>
    const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Create<T>( Type type, params object[] args )
    {
      // Non-public constructors are allowed, and the constructor is chosen by the runtime types of
      // args. The cast throws when the instance is not a T.
      return (T) Activator.CreateInstance( type, InstanceMembers, null, args, CultureInfo.InvariantCulture );
    }

    public static Type GetTypeByNameFromAssembly( string name, Assembly assembly )
    {
      // The false argument gives null instead of an exception when no type has that name.
      return assembly.GetType( name, false );
    }

    public static bool IsTypeOneOf( object obj, params Type[] types )
    {
      if ( obj == null )
      {
        return false;
      }

      foreach ( var type in types )
      {
        // IsInstanceOfType also matches subclasses and implemented interfaces, not only the exact
        // type.
        if ( type.IsInstanceOfType( obj ) )
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The first type in the chain that declares the name wins, so a field in a derived class hides
    /// a base field of the same name.
    /// </summary>
    static FieldInfo GetField( Type type, string name )
    {
      for ( var t = type; t != null; t = t.BaseType )
      {
        var field = t.GetField( name, InstanceMembers | BindingFlags.DeclaredOnly );

        if ( field != null )
        {
          return field;
        }
      }

      return null;
    }

    static PropertyInfo GetProperty( Type type, string name )
    {
      for ( var t = type; t != null; t = t.BaseType )
      {
        var property = t.GetProperty( name, InstanceMembers | BindingFlags.DeclaredOnly );

        // An indexer has the same name but needs index arguments, so it is passed over and the
        // walk goes on to the base types.
        if ( property != null && property.GetIndexParameters().Length == 0 )
        {
          return property;
        }
      }

      return null;
    }

    /// <summary>
    /// found tells a missing member apart from a member that holds null. A property without a
    /// getter counts as missing.
    /// </summary>
    static object GetMemberValue( object obj, string member, out bool found )
    {
      found = false;

      if ( obj == null )
      {
        return null;
      }

      var type = obj.GetType();
      var field = GetField( type, member );

      if ( field != null )
      {
        found = true;
        return field.GetValue( obj );
      }

      var property = GetProperty( type, member );

      if ( property != null && property.CanRead )
      {
        found = true;
        return property.GetValue( obj );
      }

      return null;
    }

    /// <summary>
    /// Null and values that already fit pass through unchanged. A value that can't be converted is
    /// returned as it is, so the caller's cast or SetValue receives the original.
    /// </summary>
    static object ConvertTo( object value, Type type )
    {
      if ( value == null || type.IsInstanceOfType( value ) )
      {
        return value;
      }

      // A nullable target such as int? is converted to its underlying int.
      var targetType = Nullable.GetUnderlyingType( type ) ?? type;

      if ( targetType.IsEnum )
      {
        // A number becomes the enum member with that value, e.g. 1 gives the second member of a
        // 0-based enum.
        return Enum.ToObject( targetType, value );
      }

      if ( value is IConvertible && typeof( IConvertible ).IsAssignableFrom( targetType ) )
      {
        // The invariant culture makes the string "1.5" become 1.5 on every machine, whatever its
        // decimal separator.
        return Convert.ChangeType( value, targetType, CultureInfo.InvariantCulture );
      }

      return value;
    }

    /// <summary>
    /// The value of the member, converted to T where it is another number type; default when
    /// there is no such member.
    /// </summary>
    public static T GetValue<T>( object obj, string member )
    {
      var value = GetMemberValue( obj, member, out var found );

      // A member that holds null also gives default, so a value-type T gets 0 instead of a failed
      // cast.
      if ( ! found || value == null )
      {
        return default( T );
      }

      return (T) ConvertTo( value, typeof( T ) );
    }

    /// <summary>
    /// Sets the field or property, converting numbers to the member's type. A missing member is
    /// reported as an error.
    /// </summary>
    public static void SetValue( object obj, string member, object value )
    {
      if ( obj == null )
      {
        return;
      }

      var type = obj.GetType();
      var field = GetField( type, member );

      if ( field != null )
      {
        field.SetValue( obj, ConvertTo( value, field.FieldType ) );
        return;
      }

      var property = GetProperty( type, member );

      if ( property != null && property.CanWrite )
      {
        property.SetValue( obj, ConvertTo( value, property.PropertyType ) );
        return;
      }

      // Only logged, not thrown, so the caller carries on with the object unchanged.
      RJLog.Error( "No writable member", member, "on", type.Name );
    }

    /// <summary>
    /// Follows the member names of the path from obj. With includeLast unset the last name is not
    /// followed, so the result is the object that holds the last member. Null when a step is
    /// missing.
    /// </summary>
    public static T GetMemberByPath<T>( object obj, string[] path, bool includeLast )
    {
      var current = obj;
      // With path { "a", "b", "c" } and includeLast unset, only a and b are followed, giving
      // obj.a.b. An empty path with includeLast unset gives end -1 and returns obj itself.
      var end = includeLast ? path.Length : path.Length - 1;

      for ( int i = 0; i < end; i++ )
      {
        current = GetMemberValue( current, path[ i ], out var found );

        if ( ! found || current == null )
        {
          return default( T );
        }
      }

      // A result of another type gives default rather than an exception.
      return current is T t ? t : default( T );
    }

    /// <summary>
    /// The values of all fields of obj that hold a T (null values left out).
    /// </summary>
    public static List<T> GetDataMemberValues<T>( object obj )
    {
      var list = new List<T>();

      if ( obj == null )
      {
        return list;
      }

      for ( var t = obj.GetType(); t != null; t = t.BaseType )
      {
        foreach ( var field in t.GetFields( InstanceMembers | BindingFlags.DeclaredOnly ) )
        {
          // This keeps fields declared as T, as a subtype of T, or as a base type of T such as
          // object. The runtime check below then keeps only values that really are T.
          if ( ! typeof( T ).IsAssignableFrom( field.FieldType ) && ! field.FieldType.IsAssignableFrom( typeof( T ) ) )
          {
            continue;
          }

          if ( field.GetValue( obj ) is T value )
          {
            list.Add( value );
          }
        }
      }

      return list;
    }

    /// <summary>
    /// The members with [Export] and their values in JSON, as (name, json) pairs.
    /// </summary>
    public static List<(string, string)> GetExportedMembersAsJSON( object obj )
    {
      return GetExportedMembersAsJSON( obj, new HashSet<object>() );
    }

    static List<(string, string)> GetExportedMembersAsJSON( object obj, HashSet<object> visited )
    {
      var list = new List<(string, string)>();
      // obj is marked before its members are written, so a reference cycle back to it is not
      // expanded again. obj must not be null, since GetType is called on it.
      visited.Add( obj );

      for ( var t = obj.GetType(); t != null; t = t.BaseType )
      {
        foreach ( var member in t.GetMembers( InstanceMembers | BindingFlags.DeclaredOnly ) )
        {
          if ( member.GetCustomAttribute<ExportAttribute>() == null )
          {
            continue;
          }

          object value = null;

          if ( member is FieldInfo field )
          {
            value = field.GetValue( obj );
          }
          else if ( member is PropertyInfo property && property.CanRead && property.GetIndexParameters().Length == 0 )
          {
            value = property.GetValue( obj );
          }
          else
          {
            // Only fields and readable, non-indexed properties are written.
            continue;
          }

          list.Add( ( member.Name, ToJSON( value, visited ) ) );
        }
      }

      return list;
    }

    static string ToJSON( object value, HashSet<object> visited )
    {
      if ( value == null )
      {
        return "null";
      }

      if ( value is bool b )
      {
        return b ? "true" : "false";
      }

      // Strings are handled here, before the enumerable case, so they are not written as arrays of
      // characters. Enums are written as their quoted names.
      if ( value is string || value is Enum || value is char )
      {
        return Quote( value.ToString() );
      }

      // Other primitives go through double with round-trip formatting, e.g. 0.1f becomes
      // 0.10000000149011612. DateTime is left out because it can't convert to double.
      if ( value is IConvertible && ! ( value is DateTime ) )
      {
        return Convert.ToDouble( value, CultureInfo.InvariantCulture ).ToString( "R", CultureInfo.InvariantCulture );
      }

      if ( value is IEnumerable list )
      {
        var entries = new List<string>();

        foreach ( var entry in list )
        {
          entries.Add( ToJSON( entry, visited ) );
        }

        return "[ " + string.Join( ", ", entries ) + " ]";
      }

      // Objects that are already visited, or that have no exported members, fall through to the
      // cases below.
      if ( value is GodotObject && ! visited.Contains( value ) )
      {
        var members = GetExportedMembersAsJSON( value, visited );

        if ( members.Count > 0 )
        {
          var pairs = members.Select( m => Quote( m.Item1 ) + ":" + m.Item2 );
          return "{ \"type\":" + Quote( value.GetType().FullName ) + ", " + string.Join( ", ", pairs ) + " }";
        }
      }

      // A saved resource is written as its path instead of its contents.
      if ( value is Resource resource && ! string.IsNullOrEmpty( resource.ResourcePath ) )
      {
        return Quote( resource.ResourcePath );
      }

      return Quote( value.ToString() );
    }

    static string Quote( string value )
    {
      var sb = new StringBuilder();
      JSONStringConverter.Write( sb, value );
      return sb.ToString();
    }
  }
}
