/*
 * Holds a vertex format id that is set once at construction and only read afterwards.
 */
namespace Welnevio;

public class RDVertexFormat
{
	long _id;
	public long id => _id;

	public RDVertexFormat( long id )
	{
		_id = id;
	}
}
