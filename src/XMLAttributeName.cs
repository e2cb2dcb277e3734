/*
 * Names an XML attribute, with an optional namespace prefix, and reads, writes, removes or tests
 * it on element nodes. The element's attribute methods receive the local name and prefix
 * separately; fullName joins them with a colon only for the selector text.
 */
namespace Welnevio
{
	public class XMLAttributeName:XMLElementSelector
    {
        /// <summary>
        /// Shared selector for the id attribute, with no namespace.
        /// </summary>
        static public readonly XMLAttributeName id = Create( "id");

        private string _attributeName;
        private string _nameSpace;
        private string _fullName;
        /// <summary>
        /// Computed on first read and then cached. Both name fields are set only in Create, so the
        /// cached value stays valid.
        /// </summary>
        public string fullName
        {
            get 
            {
                if( _fullName != null )
                {
                    return _fullName;
                }
                
                _fullName = _attributeName;
                
                if( _nameSpace != null )
                {
                    _fullName = _nameSpace + ":" + _attributeName;
                }

                return _fullName;
            }
        }

        public string selector { get { return "[" +  fullName  + "]";}}

        /// <summary>
        /// When no namespace is given, the name is split at its first colon: "xlink:href" becomes
        /// namespace "xlink" and name "href". When a namespace is given, the name is kept whole.
        /// </summary>
        static public XMLAttributeName Create( string type, string nameSpace = null)
        {
            if( nameSpace == null && type.Contains( ":"))
            {
                nameSpace = type.Substring( 0, type.IndexOf(":") );
                type = type.Substring( type.IndexOf(":") + 1 );
            }

            return new XMLAttributeName(){ _attributeName = type, _nameSpace = nameSpace};
        }

        public XMLAttributeNode GetAttribute( XMLElementNode elementNode )
		{
			return elementNode.GetAttribute( _attributeName, _nameSpace );
		}

        /// <summary>
        /// Returns null when the attribute is absent, and otherwise its value, which may be empty.
        /// </summary>
        public string Get( XMLElementNode elementNode )
        {
            var attribute = GetAttribute( elementNode );
			
            if( attribute != null )		  
			{
				return attribute.nodeValue;
			}
			return null;
		}

		public void Set( XMLElementNode elementNode, string value )
		{
			elementNode.SetAttribute( _attributeName, value, _nameSpace );
            
		}

        public void RemoveFrom( XMLElementNode elementNode )
        {
            var attribute = GetAttribute( elementNode );
			
            elementNode.RemoveAttribute( attribute );
        }

        /// <summary>
        /// True whenever the attribute exists, whatever its value.
        /// </summary>
        public bool Selects(XMLElementNode elementNode)
        {
            return elementNode.GetAttribute( _attributeName, _nameSpace ) != null;
        }
    }
}
