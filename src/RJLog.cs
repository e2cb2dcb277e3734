using Godot;
using System;
using System.Collections;
using System.Text;

namespace Welnevio
{
  public static class RJLog
  {
    /// <summary>
    /// Turns one value into its log form: null as "null", strings as they are, lists and arrays as
    /// "[ a, b ]" with each entry in log form, everything else through ToString.
    /// </summary>
    static void Append( StringBuilder sb, object value )
    {
      if ( value == null )
      {
        sb.Append( "null" );
        return;
      }

      if ( value is string s )
      {
        sb.Append( s );
        return;
      }

      if ( value is IEnumerable list )
      {
        sb.Append( "[ " );

        var first = true;

        foreach ( var entry in list )
        {
          if ( ! first )
          {
            sb.Append( ", " );
          }

          first = false;
          Append( sb, entry );
        }

        sb.Append( " ]" );
        return;
      }

      sb.Append( value.ToString() );
    }

    /// <summary>
    /// The values in log form, separated by single spaces.
    /// </summary>
    public static string Stringify( params object[] values )
    {
      var sb = new StringBuilder();

      if ( values == null )
      {
        return "null";
      }

      for ( int i = 0; i < values.Length; i++ )
      {
        if ( i != 0 )
        {
          sb.Append( " " );
        }

        Append( sb, values[ i ] );
      }

      return sb.ToString();
    }

    public static string GetLogString( params object[] messages )
    {
      return Stringify( messages );
    }

    /// <summary>
    /// Short description of an object for ToString overrides: its type name and the given values,
    /// e.g. "HoldSensor( a b )". The context itself is not stringified, so it is safe to call from
    /// the context's own ToString.
    /// </summary>
    public static string GetInfo( object context, params object[] values )
    {
      var typeName = context == null ? "null" : context.GetType().Name;
      return typeName + "( " + Stringify( values ) + " )";
    }

    public static void Log( params object[] messages )
    {
      GD.Print( GetLogString( messages ) );
    }

    public static void Error( params object[] messages )
    {
      var message = GetLogString( messages );
      GD.PrintErr( message );
      GD.PushError( message );
    }
  }
}
