/*
 * Finds element nodes below a starting node by testing each node the walker visits against a
 * selector, skipping nodes that are not elements. SelectElement returns the first match or null.
 * SelectAllElements collects every match in visit order and returns an empty list when nothing
 * matches.
 */
using System.Collections.Generic;

namespace Welnevio
{
	public class XMLQuery
	{
		public static XMLElementNode SelectElement( XMLNode node, XMLElementSelector selector )
		{
			var found = XMLWalker.instance.Find
			( 
				node, 
				n => 
				{ 
					var elementNode = n as XMLElementNode; 
					if( elementNode == null )
					{
						return false;
					}
					
					return selector.Selects( elementNode );
				},
				false
			);

			if( found != null )
			{
				return found as XMLElementNode;
			}

			return null;
		}

		public static List<XMLElementNode> SelectAllElements( XMLNode node, XMLElementSelector selector )
		{
			var nodes = new List<XMLElementNode>();
			 XMLWalker.instance.Iterate
			(
				node, 
				n => 
				{ 
					var elementNode = n as XMLElementNode; 
					if( elementNode == null )
					{
						return;
					}

					if( selector.Selects( elementNode ) )
					{
						nodes.Add( elementNode );
					}
				},
				false
			);

			 return nodes;
		}

		
	}
}
