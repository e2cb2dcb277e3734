using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Godot;

namespace Welnevio;

public static class RegexUtility
{

    /// <summary>
    /// Runs pattern once and records positions rather than text. match holds the index and length
    /// of the whole match, and groups holds one entry per capturing group, so group n sits at list
    /// index n - 1. match and groups are assigned only when the match succeeds.
    /// </summary>
    public static MatchResult Exec(this string source, string pattern, RegexOptions options = RegexOptions.None)
    {
      var regex = new Regex(pattern, options);
      var match = regex.Match(source);

      var result = new MatchResult();
      result.source = source;
      result.matched = match.Success; 

      if(match.Success)
      {
        result.match = new MatchRange(match.Index, match.Length);
        
        result.groups = new List<MatchRange>();

        // we start at 1 because 0 is the complete match, we only want the groups
        for(var i = 1; i < match.Groups.Count; ++i)
        {
          var group = match.Groups[i];
          // A null placeholder keeps later groups at their positions: "(a)?(b)" on "b" gives null,
          // then index 0 with length 1.
          if(group.Success)
          {
            result.groups.Add(new MatchRange(group.Index, group.Length));
          }
          else
          {
            // null is treated as "not found"
            result.groups.Add(null);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Text of group index, or null when the group did not take part in the match.
    /// </summary>
    public static string Group(this Match match, int index)
    {
      var group = match.Groups[index];
      return group.Success ? group.Value : null;
    }

    /// <summary>
    /// True when the pattern occurs anywhere in source, not only when it spans the whole string.
    /// </summary>
    public static bool Matches(this string source, string regexPattern, RegexOptions options = RegexOptions.None)
    {
       var regex = new Regex(regexPattern, options);
       var match = regex.Match(source);

       return match != null && match.Success;
    }

    /// <summary>
    /// Rebuilds regex with the same options around the text from MakeSourceSticky, so the copy only
    /// matches where a search begins.
    /// </summary>
    public static Regex MakeSticky(Regex regex)
    {
      // regex has no property to indicate wether or not it has the sticky \G flag set
      // we have to check the source
      return new Regex(MakeSourceSticky(regex?.ToString() ?? ""), regex.Options);
    }

    public static string LineBreak(this string value )
    {
      return value + "\n";
    }

    public static string LineBreaks(this string value )
    {
      return value + "\n\n";
    }

    /// <summary>
    /// Splits into lines, strips their shared indentation, prefixes indentation and rejoins with
    /// "\n". With the defaults, "    a\n      b" becomes "  a\n    b", and "\r\n" endings come out
    /// as "\n".
    /// </summary>
    public static string Indent(this string value, string indentation = "  ", bool indentFirstLine = true )
    {
      var lines = SplitLines( value );

      // The lambda captures this flag and clears it on its first call, so only the first line can
      // stay unprefixed. Blank lines are kept and also receive the prefix.
      var ignoreFirstLine = !indentFirstLine;

      return Lists.Join( Lists.Map( RemoveIntendation( lines ), (l)=>
      {
        if( ignoreFirstLine )
        {
          ignoreFirstLine = false;
          return l;
        }
        return indentation + l;
      } ), "\n");
    }

    public static List<string> RemoveIntendation( string value )
    {
      return RemoveIntendation( SplitLines( value ) );
    }

    /// <summary>
    /// Finds the shortest leading whitespace run among lines with visible text and cuts that many
    /// characters from each. Tabs and spaces count as one character each, and whitespace-only lines
    /// become empty without affecting the minimum. Example: "    a", "  b", "" gives "  a", "b",
    /// "".
    /// </summary>
    public static List<string> RemoveIntendation( List<string> lines )
    {
      var max = 1000000;
      var numSpaces = max;
      
      for( var i = 0; i < lines.Count; ++ i )
      {
        if( !IsNullOrWhiteSpace( lines[i] ) )
        {
          numSpaces = Mathf.Min( numSpaces, MatchLength( lines[i], @"^\s+" ) );
        }
      }

      // max still set means no line had text, and 0 means some line is unindented; either way the
      // same list object comes back unchanged.
      if( numSpaces == max || numSpaces <= 0 )
      {
        return lines;
      }

      return Lists.Map( lines, l => !IsNullOrWhiteSpace(l) ? l.Substring( numSpaces ) : "" );
    }

    public static bool IsNullOrWhiteSpace( string s)
    {
      return string.IsNullOrWhiteSpace( s );
    }

    /// <summary>
    /// \G anchors the pattern where the search starts, so Match(text, start) fails instead of
    /// finding a later occurrence. The non-capturing group keeps an alternation whole and leaves
    /// group numbers unchanged: "a|b" becomes "\G(?:a|b)", while "\Ga|b" would anchor only the
    /// first branch.
    /// </summary>
    public static string MakeSourceSticky( string source )
    {
      // see https://javascript.info/regexp-sticky
      

      // the regex g flag can not be set dynamically (not in c# at least)
      // make sure we don't find a positive match somewhere in the middle if the regex is sticky
      if( !source.StartsWith(@"\G") )
      {
        source = @"\G(?:" + source + ")";
      }
      return source;
    }

    /// <summary>
    /// Compares the character with its upper-cased form in the current culture. Characters without
    /// case, such as digits or "_", therefore count as upper case, and StartsWithUpperCase("_x") is
    /// true.
    /// </summary>
    public static bool IsUpperCase( string value, int position )
    {
      if( value == null || value.Length == 0 || value.Length <= position )
      {
        return false;
      }
      return value[position].ToString().ToUpper() == value[position].ToString();
    }

    public static bool StartsWithUpperCase( string value )
    {
      return IsUpperCase( value, 0 );
    }

    /// <summary>
    /// Uses "G" with the invariant culture, so 1234.5 gives "1234.5" in every locale and 1e20 gives
    /// "1E+20". Any exception is logged and "0" returned.
    /// </summary>
    public static string NumberToString(double value)
    {
      try 
      {
        string format = "G";
        return value.ToString( format, CultureInfo.InvariantCulture );
      }
      catch(System.Exception e)
      {
        RJLog.Log(e);
      }
      return "0";
    }

    /// <summary>
    /// Floats are written from their own digits, so 0.1f gives "0.1" and not the digits of the
    /// widened double.
    /// </summary>
    public static string NumberToString(float value)
    {
      return value.ToString( "G", CultureInfo.InvariantCulture );
    }

    /// <summary>
    /// Appends ".0" when no decimal point appears, so 3f gives "3.0" while 2.5f stays "2.5".
    /// </summary>
    public static string _G(this float value)
    {
       string result = NumberToString(value);

       if( !result.Contains( "." ) )
       {
        result = result + ".0";
       }

       return result;
    }
    /// <summary>
    /// Rounds to fixed decimals with the invariant culture: 1.5f gives "1.5", and _FF and _FFF give
    /// "1.50" and "1.500".
    /// </summary>
    public static string _F(this float value)
    {
      return value.ToString("0.0", CultureInfo.InvariantCulture);
    }

    public static string _FF(this float value)
    {
      return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    public static string _FFF(this float value)
    {
      return value.ToString("0.000", CultureInfo.InvariantCulture);
    }

    public static string _DDD(this double value)
    {
      return value.ToString("0.000", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The input is in meters, and each unit helper scales it and shows two decimals. For 1500f, _M
    /// gives "1500.00m", _CM gives "150000.00cm" and _KM gives "1.50km".
    /// </summary>
    public static string _M( this float meters )
    {
      return meters._FF() + "m";
    }    

    public static string _CM( this float meters )
    {
      return (meters*100f)._FF() + "cm";
    }    

    public static string _KM( this float meters )
    {
      return (meters/1000f)._FF() + "km";
    }      

    /// <summary>
    /// The invariant culture makes "1.5" mean one and a half in every locale. Null, empty or
    /// non-numeric text throws inside and yields alternative.
    /// </summary>
    public static double ParseDouble( string source, double alternative = 0.0 )
    {
      try 
      {
        return double.Parse(source, CultureInfo.InvariantCulture);
      }
      catch(System.Exception)
      {
      }
      return alternative;      
    }

    public static float ParseFloat( string source, float alternative = 0f )
    {
      return (float)ParseDouble( source, alternative );
    }

    /// <summary>
    /// Reads from the last character to the first, adding each digit times its place value 1, 10,
    /// 100 and so on. '+' or '-' is accepted only as the first character, and any other non-digit,
    /// including a space, returns alternative. Example: "-42" adds 2, then 40, and the '-' gives
    /// -42; "4a2" returns alternative.
    /// </summary>
    public static int ParseInt( string source, int alternative = 0 )
    {
      var digit = 1;
      var result = 0;

      for( var i = source.Length - 1; i >= 0; -- i)
      {
        var c = source[i];
        
        // If number starts with a sign, it is only valid on the first character
        if( i == 0 )
        {
          if( c == '-' )
          {
            return -result;
          }
          else if ( c == '+' )
          {
            return result;
          }
        }

        var digitValue = ParseDigit( c );
        
        if( digitValue == -1 )
        {
          return alternative;
        }

        result += digitValue * digit;
        digit *= 10;
      }

      return result;
    }

    /// <summary>
    /// Only ASCII '0' to '9' are accepted; any other character gives -1, which ParseInt treats as
    /// invalid.
    /// </summary>
    public static int ParseDigit( char c )
    {
      switch( c )
      {
        case '0': return 0;
        case '1': return 1;
        case '2': return 2;
        case '3': return 3;
        case '4': return 4;
        case '5': return 5;
        case '6': return 6;
        case '7': return 7;
        case '8': return 8;
        case '9': return 9;
      }

      return -1;
    }

    /// <summary>
    /// Finds regex anywhere in source; a null source gives false before any Regex is built.
    /// </summary>
    public static bool Matching(string source, string regex, RegexOptions options = RegexOptions.None)
    {
      if( source == null )
        return false;
      
      var re = new Regex( regex, options );
      return re.Match(source).Success;
    }

    /// <summary>
    /// Length of the first match at or after start, or 0 when there is none, so a zero-length match
    /// looks the same as no match. RemoveIntendation relies on "^\s+" giving 0 for unindented
    /// lines.
    /// </summary>
    public static int MatchLength(string source, string regex, RegexOptions options = RegexOptions.None, int start = 0 )
    {
      var re = new Regex( regex, options );
      var match = re.Match( source, start );
      if( !match.Success )
      {
        return 0;
      }
      return match.Length;
    }

    public static bool MatchingIgnoreCase(string source, string regex)
    {
      return Matching( source, regex, RegexOptions.IgnoreCase );
    }

    /// <summary>
    /// Text of the first match, or "" when nothing matches, because a failed Match has an empty
    /// Value.
    /// </summary>
    public static string Substring(string source, string regex)
    {
      var re = new Regex( regex );
      return re.Match(source).Value;
    }

    /// <summary>
    /// Puts a backslash before each listed character, so "a.b" becomes "a\.b" and matches the dot
    /// literally.
    /// </summary>
    public static string EscapeForRegex( string source )
    {
      var result = new System.Text.StringBuilder();

      var escapeCharacters = "+*?^$\\.[]{}()|/";

      for( var i = 0; i < source.Length; ++i)
      {
        var c = source[i];

        if( escapeCharacters.IndexOf( c ) != -1 )
        {
          result.Append("\\");
        }

        result.Append( c );
      }

      return result.ToString();
    }

    /// <summary>
    /// 7 gives "07"; 123 stays "123".
    /// </summary>
    public static string LeadingZeros( int value, int minDigits = 2 )
    {
      var s = value + "";

      while( s.Length < minDigits )
      {
        s = "0" + s;
      }

      return s;
    }

    /// <summary>
    /// Drops the sign, appends digits from last to first with seperator before every third one,
    /// then reverses: 1234567 builds "765.432.1", which becomes "1.234.567".
    /// </summary>
    public static string NumberWithThousandsSeperator( int value, string seperator = "." )
    {
      if( value < 0 )
      {
        value = -value;
      }

      var valueString = value + "";

      var result = new System.Text.StringBuilder();

      for( var i = 0; i < valueString.Length; ++ i )
      {
        var index = valueString.Length - 1 - i;

        if( i != 0 && i % 3 == 0 )
        {
          result.Append( seperator );
        }

        result.Append( valueString[index] );
      }

      return Reverse( result.ToString() );
    }

    public static string Reverse( string source )
    {
      char[] charArray = source.ToCharArray();
      System.Array.Reverse(charArray);
      return new string(charArray);
    }


    /// <summary>
    /// Builds an alternation of literal texts. Branches are tried in order, so with "a" and "ab",
    /// matching "ab" yields "a".
    /// </summary>
    public static Regex EscapedOrRegex( string first, params string[] other )
    {
      var regex = EscapeForRegex( first );
      for( var i = 0; i < other.Length; ++i)
      {
        regex += "|" + EscapeForRegex( other[i] );
      }

      return new Regex(regex);
    }

    /// <summary>
    /// Tests formats in a fixed order. The hex test is first and looks anywhere in the text, then
    /// comes an "rgb" prefix, which also covers "rgba", then "hsl". Unrecognized text returns
    /// alternative.
    /// </summary>
    public static Color ParseColor(string source, Color alternative )
    {
      if( Matching( source, @"#[0-9a-fA-F]+" ) )
      {
        return ParseHexColor( source, alternative );
      }
      else if( Matching( source, @"^rgb" ) )
      {
        return ParseRGBColor( source, alternative );
      }
      else if( Matching( source, @"^hsl" ) )
      {
        return (Color) ParseHSLColor( source, (HSLColor) alternative );
      }

      return alternative;
    }

    /// <summary>
    /// Removes "%" and any whitespace before it, then divides by 100: "50 %" gives 0.5, and
    /// unparseable text gives 0.
    /// </summary>
    public static double ParsePercentage( string source )
    {
      source = Remove( source, @"\s*%" );
      return ParseDouble( source.Trim(), 0 ) / 100.0;
    }

    /// <summary>
    /// Non-hex characters count as 0.
    /// </summary>
    public static int ParseHexCharacter( char hexCharacter )
    {
      if( '0' <= hexCharacter && hexCharacter <= '9' )
        return hexCharacter - '0';
      if( 'a' <= hexCharacter && hexCharacter <= 'f' )
        return hexCharacter - 'a' + 10;
      if( 'A' <= hexCharacter && hexCharacter <= 'F' )
        return hexCharacter - 'A' + 10;
      
      return 0;
    }

    /// <summary>
    /// Works from the last character, shifting each value 4 bits further left and OR-ing it in:
    /// "80" gives 0, then 8 &lt;&lt; 4 = 128. Non-hex characters add 0, so "g1" gives 1.
    /// </summary>
    public static int ParseHex( string source )
    {
      var result = 0;
      var power = 0;

      for( var i = source.Length-1; i >= 0; -- i )
      {
        var value = ParseHexCharacter( source[i] );

        value = value << power;
        result |= value;

        power += 4;

      }

      return result;
    }


    /// <summary>
    /// Reads the first three character pairs after '#', and alpha is always 1. For example
    /// "#ff8000" gives 1, 128/255 (about 0.502) and 0. Characters after the sixth are ignored.
    /// The short form "#f80" stands for "#ff8800"; other text shorter than six gives the alternative.
    /// </summary>
    public static Color ParseHexColor( string source, Color alternative )
    {
      source = Remove( source, @"^#" );

      if( source.Length == 3 )
      {
        source = Replace( source, "(.)", "$1$1" );
      }

      if( source.Length < 6 )
      {
        return alternative;
      }

      var values = new List<float>();

      for( var i = 0; i < 3; ++ i )
      {
        var value = ParseHex( source.Substring(i*2,2) );

        var colorValue = value / 255f;

        values.Add( colorValue );
      }

      if( values.Count == 3 )
      {
        values.Add( 1 );
      }

      return new Color(values[0],values[1],values[2],values[3]);
    }

    /// <summary>
    /// Plain channel numbers map 255 to 1, and percentages map 50% to 0.5. Three components get
    /// alpha 1, and a fourth is kept as alpha, as given.
    /// </summary>
    public static Color ParseRGBColor( string source, Color alternative )
    {
      source = Remove( source, @"^rgba?\(" );
      source = Remove( source, @"\)$" );

      // The prefix and closing bracket are already stripped, and double.Parse tolerates the spaces
      // around each part. "rgb(255, 128, 0)" gives 1, about 0.502 and 0.
      var values = Lists.Map( Split( source, @"\," ), (string value, int index)=>
      {
        return value.Contains("%") ? (float)ParsePercentage( value ) : ParseFloat( value ) / ( index < 3 ? 255f : 1f );
      });

      if( values.Count == 3 )
      {
        values.Add( 1 );
      }

      return new Color(values[0],values[1],values[2],values[3]);
    }

    /// <summary>
    /// Plain numbers stay as written and percentages become fractions, so "hsl(120, 50%, 25%)"
    /// gives 120, 0.5, 0.25 and alpha 1. Fewer than three numbers are logged with the stripped
    /// text.
    /// </summary>
    public static HSLColor ParseHSLColor( string source, HSLColor alternative )
    {
      source = Remove( source, @"^hsl\(" );
      source = Remove( source, @"\)$" );

      var values = Lists.Map( Split( source, @"\," ), (string value, int index)=>
      {
        return !value.Contains("%") ? ParseFloat( value ) : (float)ParsePercentage( value );
      });

      if( values.Count < 3 )
      {
        RJLog.Log("Not enough numbers parsed: ", source, ">>", values.Count, Lists.Join( values, "," ) );
      }

      if( values.Count == 3 )
      {
        values.Add( 1 );
      }

      return new HSLColor(values[0],values[1],values[2],values[3]);
    }



    public static List<string> Split(string source, Regex regex)
    {
      var parts = regex.Split( source );

      var result = new List<string>();
      result.AddRange( parts );

      return result;
    }

    public static List<string> Split(string source, string regex)
    {
    return Split(source, new Regex( regex ));
    }

/// <summary>
/// "\r\n" is listed first so a Windows line ending counts as one break: "a\r\nb" gives "a" and "b".
/// A trailing break yields a final empty string.
/// </summary>
public static List<string> SplitLines(string source)
{
    return Regex.Split(source, "\r\n|\r|\n").ToList();
}

    public static string Remove( string source, string regex )
    {
      return Replace( source, regex, "" );
    }

    public static string Replace( string source, Regex regex, string replacement )
    {
      return regex.Replace( source, replacement );
    }

    public static string Remove( string source, Regex regex )
    {
      return Replace( source, regex, "" );
    }

    /// <summary>
    /// replacement uses .NET substitution syntax, so "$1" inserts group 1; ParseHexColor relies on
    /// this to double characters.
    /// </summary>
    public static string Replace( string source, string regex, string replacement )
    {
      var re = new Regex( regex );

      return re.Replace( source, replacement );
    }


    /// <summary>
    /// Each literal pair is applied to the result of the previous ones, so a later key can match
    /// text an earlier value inserted.
    /// </summary>
    public static string ReplaceMultiple( string source, Dictionary<string,string> replacements )
    {
      var target = source;

      foreach( var item in replacements )
      {
        target = target.Replace( item.Key, item.Value );
      }

      return target;
    }

    /// <summary>
    /// "abc" gives "A B C".
    /// </summary>
    public static string UpperCaseAndWide(string source)
    {
      var result = new System.Text.StringBuilder();

      for(var i = 0; i < source.Length; ++ i )
      {
        if( i != 0 )
        {
          result.Append( " " );
        }
        result.Append( source[i].ToString().ToUpper() );        
      }

      return result.ToString();
    }

    public static string TrimToLastPathFragment( string path )
    {
      var fragments = SplitPaths( path );
      return fragments[ fragments.Count - 1 ]; 
    }

    public static bool StartsWithPathProtocol( string path )
    {
      return Matching( path, @"^\w+://" );
    }  

    public static string ExtractPathProtocol( string path )
    {
      if( !StartsWithPathProtocol(path) )
      {
        return "";
      }
      var protocolEnding = path.IndexOf("://");
      return path.Substring( 0, protocolEnding + 3 );
    }


    public static string ParentPath( string path )
    {
      var protocol = ExtractPathProtocol( path );
      if( protocol.Length != 0 )
      {
        path = path.Substring( protocol.Length );
      }

      var fragments = SplitPaths( path );
      fragments.RemoveAt( fragments.Count - 1 );

      return protocol + Lists.Join( fragments, "/" );
    }

    public static List<string> SplitPaths(string path)
    {
        return Split( NormalizePath( path ), @"\/" );
    }  


    /// <summary>
    /// Every character that is not an ASCII letter or digit becomes "_", and so does a digit in
    /// first place, before ToCamelCase runs: "3d-model" becomes "_d_model" first.
    /// </summary>
    public static string ToValidCSName( string source )
    {
      var result = new System.Text.StringBuilder();

      for( var i = 0; i < source.Length; ++ i )
      {
        var c = source[i];

        var isDigit = char.IsDigit( c );
        var isLetter = char.IsLetter( c );
        var isAscii = char.IsAscii( c );

        var firstLetterIsDigit = (i == 0) && isDigit;        
        var valid = (isDigit || isLetter) && isAscii;
        if( firstLetterIsDigit || !valid )
        {
          result.Append("_");
        }
        else
        {
          result.Append( source[i] );
        }
      }

      source = result.ToString();
      return source.ToCamelCase();
    }

    /// <summary>
    /// Takes length items from startIndex, or all the rest when length is negative or reaches past
    /// the end. With five paths, startIndex 1 and length 2 joins items 1 and 2, each normalized so
    /// slashes do not double up.
    /// </summary>
    public static string JoinPaths( List<string> paths, int startIndex = 0, int length = -1 )
    {
      var pathPieces = new List<string>();
      
      var endIndex = length >= 0 && (length + startIndex < paths.Count) ? (startIndex + length) : paths.Count;

      for( var i = startIndex; i < endIndex; ++ i )
      {
        pathPieces.Add( _NormalizePath( paths[i] )  );
      }

      return Lists.Join( pathPieces, "/" );      
    }

    public static string Join( string pathA, string pathB, params string[] paths )
    {
      var pathPieces = new List<string>();
      pathPieces.Add( pathA );
      pathPieces.Add( pathB );
      pathPieces.AddRange( paths );

      for( var i = 0; i < pathPieces.Count; ++ i )
      {
        pathPieces[i] = _NormalizePath( pathPieces[i] )  ;
      }

      return Lists.Join( pathPieces, "/" );
    }


    /// <summary>
    /// Returns the input when it has no backslash; otherwise copies it with each backslash turned
    /// into '/'.
    /// </summary>
    private static string _EnsureForwardSlashes( string path )
    {
      if( path.IndexOf("\\") == -1 )
      {
        return path;
      }

      var changedPath = "";
      for( var i = 0; i < path.Length; ++ i )
      {
        if( path[i] == '\\')
        {
          changedPath += "/";
        }
        else
        {
          changedPath += path[i];
        }
      }

      return changedPath;
    }

    public static string NormalizePath( string path )
    {
      return _NormalizePath(path);
    }

    /// <summary>
    /// "a//b/" gives "a\b".
    /// </summary>
    public static string WindowsPath( string path )
    {
    
      path = _NormalizePath( path );

      var source  = @"\/";

      path = Regex.Replace(path, source, @"\");

      return path;
    }
    

    private static string _NormalizePath(string path)
    {
      path = _EnsureForwardSlashes( path );

      // A protocol ("res://") keeps its slashes; the rules apply to the path behind it.
      var protocol = ExtractPathProtocol( path );
      path = path.Substring( protocol.Length );

      var leading = @"^\/+";
      var trailing = @"\/+$";
      var multiple = @"\/\/+";

      path = Regex.Replace(path, leading, "");
      path = Regex.Replace(path, trailing, "");
      path = Regex.Replace(path, multiple, "/");

      return protocol + path;
    }
}
