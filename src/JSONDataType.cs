/*
 * The six kinds of value a JSONData reports through dataType.
 */
namespace Welnevio
{
	public enum JSONDataType
	{
		OBJECT,
		ARRAY,
		STRING,
		NUMBER,
		BOOLEAN,
		NULL
	}
}
