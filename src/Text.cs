/*
 * String extension helpers with no shared state. They cut text between markers, build camel-case
 * names, name single characters, quote paths for a command line, replace a fixed prefix or suffix
 * and find the common start of two strings.
 */
using System.Text.RegularExpressions;



namespace Welnevio
{
  public static class Text
  {
    /// <summary>
    /// Returns text from the start marker up to the first ending after it, and includes the start
    /// marker itself. "a[b]c" with "[" and "]" gives "[b", and a missing marker gives null.
    /// </summary>
    public static string GetInnerMatch( this string text, string start, string ending, int offset = 0 )
    {
      var startIndex = text.IndexOf( start, offset );

      if( startIndex == -1 )
        return null;

      var contentStartIndex = startIndex + start.Length;

      var endIndex = text.IndexOf( ending, contentStartIndex );

      if( endIndex == -1 )
        return null;

      return text.Substring( startIndex, endIndex - startIndex );     
    }

    /// <summary>
    /// Upper-cases only the first character, so ExtendVariableName("max", "speed") gives
    /// "maxSpeed".
    /// </summary>
    public static string CapitalizeVariable(this string name )
    {
      return ( name[0].ToString().ToUpper() ) + name.Substring(1);
    }

    public static string ExtendVariableName(this string before, string next )
    {
      return before + CapitalizeVariable( next );
    }


    /// <summary>
    /// Letters give their case and lower-case form, such as "uppercase letter a" for 'A', and
    /// digits give "number 5". Listed punctuation gets its name, and anything else becomes "u" plus
    /// four hex digits, such as "u0040" for '@'.
    /// </summary>
    public static string MapCharacterToName(this char c)
    {
      if( char.IsLetter( c ) )
      {
          if (char.IsUpper(c))
          {
            return "uppercase letter " + (c.ToString().ToLower()); 
          }
          else
          {
            return "lowercase letter " + c;
          }
      }
      else if( char.IsNumber( c ) )
      {
        return "number " + c;
      }

      return Regex.Replace( c.ToString(), @"[\s\S]", (m)=>
      {
        switch( m.Value )
        {
          case " ": return "space";
          case "!": return "exclamation mark";
          case "?": return "question mark";
          case ".": return "dot";
          case "-": return "minus";
          case "+": return "plus";
          case "#": return "hash";
          case "[": return "opening square bracket";
          case "]": return "closing square bracket";
          case "{": return "opening curly bracket";
          case "}": return "closing curly bracket";
          case "(": return "opening round bracket";
          case ")": return "closing round bracket";
          case ":": return "colon";
          case ",": return "comma";
          case ";": return "semicolon";
          case "_": return "underscore";
          case "/": return "slash";
        }
        return "u" + ( (int) m.Value[0] ).ToString("X4");
      });
    }

    public static string WithLeadingZeros( int value, int minDigits = 2 )
    {
      var s = value + "";

      while( s.Length < minDigits )
      {
        s = "0" + s;
      }

      return s;
    }

    /// <summary>
    /// Escapes each double quote with a backslash and wraps the path in quotes: a"b becomes "a\"b".
    /// </summary>
    public static string EscapeAsPathForCommandLine( this string path )
    {
      var escapedQuote = path.Replace("\"", "\\\"");

      return "\"" + escapedQuote + "\"";
    }

    public static string EnsureEndsWith(this string path, string ending)
    {
      if( !path.EndsWith( ending ) )
      {
        path += ending;
      }

      return path;
    }

    public static string Replace(this string source, Regex regex, string replacement)
    {
      return regex.Replace( source, replacement );
    }
    
    /// <summary>
    /// "key=value" with "=" gives "value"; without a match the whole source is returned.
    /// </summary>
    public static string SubstringAfterMatching(this string source, string match )
    {
      var index = source.IndexOf( match );

      if( index != -1 )
      {
        return source.Substring( index + match.Length );
      }

      return source;
    }

    public static long ToLong( this string source )
    {
      return long.Parse( source );
    }

    public static string ReplaceStart( this string source, string start, string replacement = "" )
    {
      if( source.StartsWith( start ) )
      {
        return replacement + source.Substring( start.Length );
      }

      return source;
    }

    public static string ReplaceEnd( this string source, string ending, string replacement = "" )
    {
      if( source.EndsWith( ending ) )
      {
        return source.Substring( 0, source.Length - ending.Length ) + replacement;
      }

      return source;
    }

    /// <summary>
    /// Cuts at the first differing position: "abcx" and "abd" give "ab". When one string is a
    /// prefix of the other, the shorter is returned.
    /// </summary>
    public static string ExtractCommonStart( this string source, string other )
    {
      for( var i = 0; i < (source.Length) && ( i < (other.Length) ) ; ++ i )
      {
        if( source[ i ] != other[ i ] )
        {
          return source.Substring( 0, i);
        }
      }

      if( source.Length < other.Length )
      {
        return source;
      }
      return other;
    }
  }
}
