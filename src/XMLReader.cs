/*
 * Builds an XML document tree from text in two stages: the lexer turns the text into a list of
 * events, then CreateDocument walks the events in order, tracking the current parent in node. A
 * start tag appends an element and makes it the parent, while end tags and the element-closing
 * start-tag token go back to its parent. Tokens inside a start tag are buffered until the tag
 * closes and then become attributes. On a lex error, the line is logged with a marker under the
 * error column and null is returned.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	public class XMLReader
	{
		public XMLLexer lexer { get { return _lexer;} }

		XMLLexer _lexer = new XMLLexer();
		
		List<LexerEvent> events;
		TextLinesMapper linesMapper = new TextLinesMapper();
		XMLDocument document;
		XMLNode node;
		string text;

		/// <summary>
		/// Holds the tokens between an element name and the end of its start tag. It is cleared at
		/// each start tag and again once the attributes have been set.
		/// </summary>
		List<LexerEvent> insideTagElements = new List<LexerEvent>();
		
		public XMLDocument Read( String text )
		{
			this.text = text;

			this.events = _lexer.LexToList( text, 0, "");	
			
			if( _lexer.hasError )
			{
				linesMapper.Map( text );
				var error = events.Find( e => e.isError );
				var errorLine = linesMapper.GetLine( error.offset);

				var eo = "";
				// Column of the error within its line. With error offset 25 and line start 20,
				// five spaces are written and then the "~" marker.
				var eoo = error.offset - errorLine.contentOffset;


				for( var i = 0; i < eoo; i++)
				{
					eo += " ";
				}
				eo += "~";

				RJLog.Error( errorLine.GetContent( text) + "\n" + eo);

				return null;
			}

			CreateDocument();

			return document;

			
		}

		private void CreateDocument()
		{
			document = new XMLDocument();
			// The document itself is the first parent, so top-level nodes are appended to it.
			node = document;

			_lexer.GrabMatches( events, text );

			events.ForEach( (e) =>
			{
				if( e.isDone )
				{
					return;
				}

				var type = e.type;

				if( XMLLexer.Inside_Start_Tag == e.mode )
				{
					// Both closing tokens apply the buffered attributes. Only
					// XMLStartTagClosingElement also moves back to the parent, so the element
					// receives no children.
					if( XMLLexer.XMLStartTagClosingElement.Matches( e ) || XMLLexer.XMLStartTagClosingTag.Matches( e ))
					{
						SetElementAttributes();

						if( XMLLexer.XMLStartTagClosingElement.Matches( e ))
						{
							node = node.parentNode;	
						}
					}
					else
					{
						this.insideTagElements.Add( e );
					}		

					return;
				}	
			
				if( XMLLexer.XMLProcessingInstruction.Matches( e ) )
				{
					var pi = new XMLProcessingInstructionNode( document, e.match );
					Add( pi );
					return;
				}
				
				if( XMLLexer.XMLInstruction.Matches( e ) )
				{
					var i = new XMLProcessingInstructionNode( document, e.match );
					Add( i );
					return;
				}

				if( XMLLexer.XMLComment.Matches( e ) )
				{
					var c = new XMLCommentNode( document, e.match );
					Add( c );
					return;
				}

				// Whitespace and line-break tokens become text nodes as well, unescaped the same
				// way as text.
				if( XMLLexer.XMLText.Matches( e ) || 
					LexerMatcherLibrary.WhiteSpaceMatcher.Matches( e ) ||
					LexerMatcherLibrary.BreakMatcher.Matches( e ))
				{
					var content = XMLSerializer.Unescape( e.match );
					var t = new XMLTextNode( document, content );
					Add( t );
					return;
				}

				if( XMLLexer.XMLStartTag.Matches( e ) )
				{
					insideTagElements.Clear();
					var matches = XMLLexer.XMLStartTag.GetRegexMatches( e );
					// Group 2 becomes the element name and group 1 the third constructor argument.
					// The element is appended to the current parent before it becomes the new
					// parent.
					var node = matches.Group( 1);
					var name = matches.Group( 2);

					var element = new XMLElementNode( document, name, node );
					Add( element );

					if( this.node != this.document)
					{
						var cnj = ((XMLElementNode)this.node).fullNodeName;
					}

					this.node = element;
				}

				if( XMLLexer.XMLEndTag.Matches( e ) )
				{
					// An end tag closes the current element without comparing names. At document
					// level it is ignored.
					if( this.node != this.document )
					{
						var endNode = (XMLElementNode) this.node;
						this.node = endNode.parentNode;
					}
				}
			});
		}

		/// <summary>
		/// For each attribute-name token, FindAttributeValue searches forward for its quoted value.
		/// The value has its first and last characters (the quotes) removed and is then unescaped,
		/// so 'x' becomes x. A name without a value gets an empty string.
		/// </summary>
		private void SetElementAttributes()
		{		
			var element = (XMLElementNode) this.node;
			
			var inside = Lists.Join( Lists.Map( insideTagElements, i => i.match ), "");

			var i2 = Lists.CollectIndices( insideTagElements, le => XMLLexer.XMLAttributeName.Matches( le ));

			i2.ForEach( attIndex => 
			{
				var valueIndex = FindAttributeValue( attIndex + 1 );

				var value = "";

				if( valueIndex != -1 )
				{
					var match = this.insideTagElements[valueIndex].match;
					
					value = match.Substring( 1, match.Length - 2 );
					value = XMLSerializer.Unescape( value );
				}
				
				var matches = XMLLexer.XMLAttributeName.GetRegexMatches( this.insideTagElements[ attIndex ] );
				var prefix = matches.Group(1);
				var name = matches.Group(2);
				
				

				element.SetAttribute( name, value, prefix );

			});

			insideTagElements.Clear();
		}


		/// <summary>
		/// Searches from just after an attribute name. It returns −1 if another attribute name
		/// appears first or if a second assignment is found. Otherwise it returns the index of the
		/// first quoted string after the assignment; for the tokens name, =, "v", that is the
		/// string's index.
		/// </summary>
		private int FindAttributeValue( int index )
		{
			var foundAssingment = false;

			for( var i = index; i < insideTagElements.Count; i++ )
			{
				var it = insideTagElements[ i ];

				if( XMLLexer.XMLAttributeName.Matches( it ) )
				{
					return -1;
				}

				if( XMLLexer.XMLAttributeAssignment.Matches( it ) )
				{
					if( foundAssingment )
					{
						return -1;
					}

					foundAssingment = true;
				}
				
				if( XMLLexer.XMLAttributeAssignment.Matches( it ) )
				{
					foundAssingment = true;					
				}

				if( foundAssingment )
				{
					if( XMLLexer.InsideStartTag_SingleQuotedStringMatcher.Matches( it ) ||
						XMLLexer.InsideStartTag_DoubleQuotedStringMatcher.Matches( it ) )
					{
						return i;
					}
				}
			}
			
			return -1;			
		}

 
		/// <summary>
		/// Appends the child to the document at top level, or to the current element. Any other
		/// parent kind only logs a message, and the child is not attached.
		/// </summary>
		private void Add( XMLNode childNode)
		{
			if( this.node == this.document)
			{
				this.document.AppendChild( childNode );
				return;
			}

			if( XMLNode.NodeType.Element == this.node.nodeType )
			{
				((XMLElementNode)this.node).AppendChild( childNode );
				return;
			}

			RJLog.Log( "Unexpected parent");
			
		}
	}
}
