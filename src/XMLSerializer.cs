/*
 * Turns an XML node tree into indented markup text, and escapes or unescapes the five XML
 * entities. SerializeXMLNode walks the tree depth-first with an XMLWalker. It writes each
 * element's open tag, with escaped attributes, on a new indented line and pushes the element on a
 * stack. Before each node it closes every open element at the same or a greater depth, and it
 * closes the rest at the end. Text inside style or script is written raw, and other text is
 * escaped.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Welnevio
{
/// <summary>
/// The builder and depth cache are cleared after each document, so every call returns only its own
/// output.
/// </summary>
public class XMLSerializer
{
  public static string Escape( string rawText )
  {
    // "&" must be escaped first. Otherwise the "&" in entities added later is escaped again, e.g.
    // "<" becomes "&amp;lt;".
    rawText = RegexUtility.Replace( rawText, "&", "&amp;" );
    rawText = RegexUtility.Replace( rawText, "<", "&lt;" );
    rawText = RegexUtility.Replace( rawText, ">", "&gt;" );
    rawText = RegexUtility.Replace( rawText, "'", "&apos;" );
    rawText = RegexUtility.Replace( rawText, "\"", "&quot;" );

    return rawText;
  }

  public static string Unescape( string escapedText )
  {
    // "&amp;" is unescaped last, so an entity it leaves, e.g. "&amp;lt;" becoming "&lt;", stays.
    escapedText = RegexUtility.Replace( escapedText, "&lt;", "<" );
    escapedText = RegexUtility.Replace( escapedText, "&gt;", ">" );
    escapedText = RegexUtility.Replace( escapedText, "&apos;", "'" );
    escapedText = RegexUtility.Replace( escapedText, "&quot;", "\"" );
    escapedText = RegexUtility.Replace( escapedText, "&amp;", "&" );
    
    return escapedText;
  }

  StringBuilder sb = new StringBuilder();

  XMLWalker walker = new XMLWalker();

  string indent = "  ";
  /// <summary>
  /// This caches node depths for the walker during one serialization.
  /// </summary>
  Dictionary<XMLNode,int> depthMap = new Dictionary<XMLNode,int>();
  /// <summary>
  /// Unlike depthMap, this is kept across calls, because the indent for a depth never changes.
  /// </summary>
  Dictionary<int, string> indentMap = new Dictionary<int, string>();

  /// <summary>
  /// This holds elements whose closing tags are still pending, from outermost to innermost.
  /// </summary>
  List<XMLElementNode> stack = new List<XMLElementNode>();

  public string SerializeXMLNode( XMLNode node )
  {
    walker.DepthIterate(
      node,
      (n, d)=>
      {
        int depth = GetDepth( n );

        // A sibling at depth 2 closes the open depth-2 element, while a child at depth 3 leaves
        // its parent open.
        ClosePreviousElements( depth );

        var elementNode = n as XMLElementNode;

        if( elementNode != null )
        {
          sb.Append( "\n" );
          sb.Append( GetIndent( depth ) );

          sb.Append( "<" + elementNode.fullNodeName );

          for( int i = 0; i < elementNode.numAttributes; i ++ )
          {
            var attribute = elementNode.GetAttributeAt( i );

            sb.Append( " " );
            sb.Append( attribute.fullName );
            sb.Append( "=\"" );
            sb.Append( Escape( attribute.value ) );
            sb.Append( "\"" );
          }

          sb.Append( ">" );
          stack.Add( elementNode );
          return;
        }

        if( n.parentElement != null )
        {
          if( HTMLElementName.style.Selects( n.parentElement ) || HTMLElementName.script.Selects( n.parentElement ) )
          {
            sb.Append( n.nodeValue );
            return;
          }
        }

        // Node values that are not text, such as comments, are written unescaped.
        if( n.nodeValue != null )
        {
          if( XMLNode.NodeType.Text == n.nodeType )
          {
            sb.Append( Escape( n.nodeValue ) );
            return;
          }

          sb.Append( n.nodeValue );
        }

      },
      false,
      depthMap
    );

    // -1 is below every depth, so every element still open gets closed.
    ClosePreviousElements( -1 );

    var xml = sb.ToString();
    sb.Clear();
    depthMap.Clear();

    return xml;
  }

  public string SerializeHtml( XMLNode node )
  {
    // The doctype goes into the shared builder first, so it leads the returned string.
    sb.Append( "<!DOCTYPE html>" );

    return SerializeXMLNode( node );
  }

  private string GetIndent( int depth )
  {
    if( indentMap.ContainsKey( depth ) )
    {
      return indentMap[ depth ];
    }

    if( depth == 0 )
    {
      indentMap[ 0 ] = "";
      return "";
    }

    // This extends the cached indent of the previous depth by one step, so depth 3 becomes "    "
    // plus "  ".
    if( indentMap.ContainsKey( depth - 1 ))
    {
      var string_ = indentMap[ depth - 1 ];
      indentMap[ depth ] = string_ + indent;

      return indentMap[ depth ];
    }

    var sb = new StringBuilder();

    for( int i = 0; i < depth; i ++)
    {
      sb.Append( indent );
    }

    indentMap[ depth ] = sb.ToString();
    return indentMap[ depth ];
  }

  private int GetDepth( XMLNode n )
  {
    return walker.GetDepth( n, depthMap );
  }

  private void ClosePreviousElements( int currentDepth )
  {
    for( int i = stack.Count - 1; i >= 0; i -- )
    {
      int depth = GetDepth( stack[ i ] );

      // Setting i to -1 stops the loop at the first shallower element, since the stack is ordered
      // by depth.
      if( depth >= currentDepth )
      {
        var node = stack[ i ];
        stack.RemoveAt( i );

        if( NeedsLineBreak( node ) )
        {
          sb.Append( "\n" );
          sb.Append( GetIndent( depth ) );
        }

        sb.Append( "</" + node.fullNodeName + ">" );
      }
      else
      {
        i = -1;
      }
    }
  }


  private bool NeedsLineBreak( XMLElementNode elementNode )
  {
    // Empty elements and text-only elements other than script or style close on the same line, as
    // in "<b>x</b>".
    if( elementNode.numChildren == 0 )
    {
      return false;
    }

    if( elementNode.HasOnlyTextNodes() && ! HTMLElementName.script.Selects( elementNode ) && ! HTMLElementName.style.Selects( elementNode ) )
    {
      return false;
    }

    return true;
  }
}

}
