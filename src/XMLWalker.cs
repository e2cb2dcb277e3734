/*
 * Adapts XML nodes to the generic TreeWalker. Documents expose their roots as children, elements
 * expose their child nodes, and any other node has none. Parents come from parentNode, and one
 * shared instance is offered.
 */
namespace Welnevio
{
public class XMLWalker:TreeWalker<XMLNode>
{
  static XMLWalker _instance = new XMLWalker();
  public static XMLWalker instance
  {
    get => _instance;
  }

  public override int NumChildren( XMLNode node )
  {
    if( node is XMLDocument )
    {
      return (node as XMLDocument).numRoots;
    }

    if( node is XMLElementNode )
    {
      var elementNode = node as XMLElementNode;

      return elementNode.numChildren;
    }
    
    return 0;
  }

  public override XMLNode ChildAt( XMLNode node, int index )
  {
    if( node is XMLDocument )
    {
      return (node as XMLDocument).GetChild( index );
    }

    if( node is XMLElementNode )
    {
      var elementNode = node as XMLElementNode;

      return elementNode.GetChildAt( index );
    }

    return null;
  }

  public override XMLNode Parent( XMLNode node )
  {
    return node.parentNode;
  }
}

}
