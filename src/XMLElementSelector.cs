/*
 * A test that picks elements; querySelectorAll hands one on to XMLQuery.SelectAllElements.
 */
namespace Welnevio
{
	public interface XMLElementSelector
	{
		bool Selects( XMLElementNode elementNode );
	}
}
