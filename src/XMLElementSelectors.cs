/*
 * Treats the whole selector string as an element name without a namespace.
 */
using System;

namespace Welnevio
{
    public class XMLElementSelectors
	{
		public static XMLElementSelector From( String selector )
		{
			return XMLElementNodeName.Create( selector );
		}
	}
}
