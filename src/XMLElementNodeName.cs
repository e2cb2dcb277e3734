/*
 * Names an element by local name and optional namespace, for matching and creating elements.
 * Create does not split a prefixed name, so "svg:path" is stored whole as the local name with no
 * namespace.
 */
namespace Welnevio
{
    public class XMLElementNodeName: XMLElementSelector
    {
        private string _nodeName;
        private string _nameSpace;

        private string _fullName;
        public string fullName
        {
            get 
            {
                if( _fullName != null )
                {
                    return _fullName;
                }
                
                _fullName = _nodeName;
                
                if( _nameSpace != null )
                {
                    _fullName = _nameSpace + ":" + _nodeName;
                } 

                return _fullName;
            }
        }
        public string selector { get { return fullName;}}
        
        static public XMLElementNodeName Create(string type, string nameSpace = null )
        {
            return new XMLElementNodeName() { _nodeName = type, _nameSpace = nameSpace };
        }

        /// <summary>
        /// The new element gets the local name and a null third argument; the stored namespace is
        /// not passed on.
        /// </summary>
        public XMLElementNode Create( XMLDocument document )
        {
            return new XMLElementNode( document, _nodeName, null);
        }

        /// <summary>
        /// Both parts must be equal, so a selector with a null namespace matches only elements
        /// whose nameSpace is null.
        /// </summary>
        public bool Selects(XMLElementNode elementNode)
        {
            return elementNode.nodeName == _nodeName && elementNode.nameSpace == _nameSpace;
        }
    }
}
